/*
 * Stores one image as raw bytes plus a separate thumbnail, with order, MIME type and timestamp.
 */
using System;

namespace Zalrador.Core.Data.Models
{
    public class MotorCycleImageData
    {
        public Guid IDImage { get; set; }
        public int ImageOrder { get; set; }
        public byte[] Image { get; set; }
        public byte[] Thumb { get; set; }
        public DateTime LastUpdate { get; set; }
        public string MimeType { get; set; }

        /// <summary>
        /// Navigation back to the link row that connects this image to a vehicle.
        /// </summary>
        public MotorCycleImageLink ImageLink { get; set; }
    }
}
