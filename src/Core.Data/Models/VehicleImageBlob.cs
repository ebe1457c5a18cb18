namespace Zalrador.Core.Data.Models
{
    /// <summary>
    /// Vehicle image blob
    /// </summary>
    public class VehicleImageBlob
    {
        /// <summary>
        /// ImageID
        /// </summary>
        public long IDImage { get; set; }
        /// <summary>
        /// Image blob
        /// </summary>
        public byte[] Image { get; set; }

        /// <summary>
        /// Gets or sets ImageData
        /// </summary>
        public VehicleImageData ImageData { get; set; }
    }
}
