using System.Collections.Generic;
using System;

namespace Zalrador.Core.Data.Models
{
    /// <summary>
    /// Models.Vehicle Equality Comparer
    /// </summary>
    public class VehicleEqualityComparer : IEqualityComparer<Vehicle>
    {
        /// <summary>
        /// Equals checker
        /// </summary>
        /// <param name="x">X value object</param>
        /// <param name="y">Y value object</param>
        /// <returns>Boolean</returns>
        public bool Equals(Vehicle x, Vehicle y)
        {
            // A null on either side never counts as equal, even when both are null.
            if (x == null || y == null)
                return false;

            // Brand, model, version, colour and sale price must all match. Nulls are equal only to
            // nulls.
            if (x.BrandCode == y.BrandCode && x.ModelCode == y.ModelCode && x.VersionCode == y.VersionCode && x.Colour == y.Colour && x.SalePrice == y.SalePrice)
                return true;

            return false;
        }

        /// <summary>
        /// Get hash code
        /// </summary>
        /// <param name="obj">Models.Vehicle object</param>
        /// <returns>Hash code</returns>
        public int GetHashCode(Vehicle obj)
        {
            // The hash uses only version, colour and price, a subset of what Equals compares.
            // Equal vehicles therefore still hash alike, while ones differing only in brand or
            // model collide.
            int hash = 17;

            hash = hash * 23 + 
                (obj.VersionCode.HasValue ? obj.VersionCode.Value.GetHashCode() : 0);
            hash = hash * 23 +
                (!string.IsNullOrEmpty(obj.Colour) ? obj.Colour.GetHashCode() : 0);
            hash = hash * 23 +
                (obj.SalePrice.HasValue ? obj.SalePrice.Value.GetHashCode() : 0);
            return hash;
        }
    }
}
