namespace Zalrador.Core.Data.Models
{
    /// <summary>
    /// Vehicle geometry
    /// </summary>
    public class VehicleGeometry
    {
        /// <summary>
        /// Gets or sets latitude
        /// </summary>
        public double? lat { get; set; }
        /// <summary>
        /// Gets or sets longitude
        /// </summary>
        public double? lng { get; set; }
    }
}
