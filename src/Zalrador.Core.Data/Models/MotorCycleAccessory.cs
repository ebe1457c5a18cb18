/*
 * Describes one accessory with a long UID, an int ID, description text and type.
 */
using System;

namespace Zalrador.Core.Data.Models
{
    public class MotorCycleAccessory 
    {
        public long UID { get; set; }
        public int ID { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
    }
}
