using Zalrador.Core.Services.Images;

namespace Zalrador.Core.Data.Models
{
    /// <summary>
    /// Vehicle extension
    /// </summary>
    public static class VehicleExtensions
    {
        /// <summary>
        /// Gets if vehicle has young driver
        /// </summary>
        /// <param name="vehicle">Vehicle source</param>
        /// <returns>Bool</returns>
        public static bool IsYoungDriverEnabled(this Vehicle vehicle)
        {
            // A null flag counts as not enabled.
            return vehicle.IsYoungDriverFit.GetValueOrDefault();
        }

        /// <summary>
        /// Get vehicle Factory key
        /// </summary>
        /// <param name="vehicle">Source</param>
        /// <returns>Vehicle factory key</returns>
        public static VehicleFactoryKey GetFactoryKey(this Vehicle vehicle)
        {
            // Two keys built here compare equal only when neither vehicle is in promotion or has a
            // discount override.
            return new VehicleFactoryKey()
            {
                BrandCode = vehicle.BrandCode,
                ModelCode = vehicle.ModelCode,
                VersionCode = vehicle.VersionCode,
                Colour = vehicle.Colour,
                VAC = vehicle.VAC,
                SalePrice = vehicle.SalePrice,
                OnPromotion = (!string.IsNullOrEmpty(vehicle.IsPromo) && vehicle.IsPromo.ToLower() != "n"),
                HasDiscountOverride = vehicle.HasDiscountOverride
            };
        }

        /// <summary>
        /// Gets vehicle image size as string
        /// </summary>
        /// <param name="vehicle">Source</param>
        /// <param name="order">Image order</param>
        /// <param name="version">Image size</param>
        /// <returns>Dimensions</returns>
        public static string VehicleImageSizeAsString(this Vehicle vehicle, int order, ImageSizeVersions version)
        {
            return "1024x768";
        }
    }
}
