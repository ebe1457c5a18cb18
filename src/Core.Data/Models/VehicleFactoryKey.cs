using System;

namespace Zalrador.Core.Data.Models
{
    /// <summary>
    /// Vehicle factory key
    /// </summary>
    public class VehicleFactoryKey
    {
        /// <summary>
        /// VAC
        /// </summary>
        public string VAC { get; set; }
        /// <summary>
        /// Brand Code
        /// </summary>
        public float? BrandCode { get; set; }
        /// <summary>
        /// Model Code
        /// </summary>
        public float? ModelCode { get; set; }
        /// <summary>
        /// Version Code
        /// </summary>
        public float? VersionCode { get; set; }
        /// <summary>
        /// Colour
        /// </summary>
        public string Colour { get; set; }
        /// <summary>
        /// Sale price
        /// </summary>
        public double? SalePrice { get; set; }
        /// <summary>
        /// Gets or sets HasDiscountOverride
        /// </summary>
        public bool HasDiscountOverride { get; set; }
        /// <summary>
        /// Gets or sets OnPromotion
        /// </summary>
        public bool OnPromotion { get; set; }

        /// <summary>
        /// Get hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // The hash uses only a subset of the fields Equals compares, so keys that are equal
            // always share a hash.
            int hash = 17;

            // An empty colour hashes like a null one.
            hash = hash * 23 + 
                (this.VersionCode.HasValue ? this.VersionCode.Value.GetHashCode() : 0);
            hash = hash * 23 + 
                (!string.IsNullOrEmpty(this.Colour) ? this.Colour.GetHashCode() : 0);
            hash = hash * 23 +
                (this.SalePrice.HasValue ? this.SalePrice.Value.GetHashCode() : 0);
            return hash;
        }

        /// <summary>
        /// Equal method overload
        /// </summary>
        /// <param name="obj">Param to check equals with - VehicleFactrory key</param>
        /// <returns>Bool</returns>
        public override bool Equals(object obj)
        {
            VehicleFactoryKey other = obj as VehicleFactoryKey;
            if (other == null)
                return false;
            // A key with a discount override or a promotion never matches any key. Each such
            // vehicle stays in its own group.
            if (this.HasDiscountOverride || other.HasDiscountOverride)
                return false;
            if (this.OnPromotion || other.OnPromotion)
                return false;

            // Nullable fields compare with lifted equality, so null equals only null.
            if (this.BrandCode == other.BrandCode && this.ModelCode == other.ModelCode && this.VersionCode == other.VersionCode && this.Colour == other.Colour && this.SalePrice == other.SalePrice)
                return true;

            return false;
        }
    }
}
