/*
 * Pairs a vehicle UID with an image Guid and exposes that image's data.
 */
using System;

namespace Zalrador.Core.Data.Models
{
    public class MotorCycleImageLink
    {
        public long UIDVehicle { get; set; }
        public Guid IDImage { get; set; }

        public MotorCycleImageData ImageData { get; set; }
    }
}
