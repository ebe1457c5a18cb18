using Newtonsoft.Json;
using System;

namespace Zalrador.Core.Data.Models
{
    /// <summary>
    /// Vehicle image data
    /// </summary>
    public class VehicleImageData
    {
        /// <summary>
        /// Id image
        /// </summary>
        public long IDImage { get; set; }
        /// <summary>
        /// ID vehicle
        /// </summary>
        public long IDVehicle { get; set; }
        /// <summary>
        /// ID dealer
        /// </summary>
        public int IDDealer { get; set; }
        /// <summary>
        /// Img hash
        /// </summary>
        public string ImageHash { get; set; }
        /// <summary>
        /// Image hash algorithm
        /// </summary>
        public string ImageHashAlg { get; set; }
        /// <summary>
        /// Mime type
        /// </summary>
        public string MimeType { get; set; }
        /// <summary>
        /// Image size version
        /// </summary>
        public short ImageSizeVersion { get; set; }
        /// <summary>
        /// Last update
        /// </summary>
        public DateTime LastUpdate { get; set; }
        /// <summary>
        /// Order
        /// </summary>
        public int ImageOrder { get; set; }
        /// <summary>
        /// Name
        /// </summary>
        public string ImageName { get; set; }
        /// <summary>
        /// Width
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// Height
        /// </summary>
        public int Height { get; set; }
        /// <summary>
        /// SizeKB
        /// </summary>
        public int SizeKB { get; set; }

        /// <summary>
        /// Gets or sets Imageblob
        /// </summary>
        public VehicleImageBlob ImageBlob { get; set; }
    }
}
