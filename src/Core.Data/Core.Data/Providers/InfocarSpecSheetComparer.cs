/*
 * Treats two InfocarSpecSheet items as equal when their VersionCode, YearXX and MonthXX all match,
 * for use in hash-based collections and LINQ set operations.
 */
using System.Collections.Generic;

using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.Providers
{
    public class InfocarSpecSheetComparer : IEqualityComparer<InfocarSpecSheet>
    {
        public bool Equals(InfocarSpecSheet x, InfocarSpecSheet y)
        {
            return x.VersionCode == y.VersionCode
                && x.YearXX == y.YearXX
                && x.MonthXX == y.MonthXX;
        }

        public int GetHashCode(InfocarSpecSheet obj)
        {
            // Folds the three fields used by Equals together with 17 and 23, so items that compare
            // equal get the same hash.
            return (((17 * 23) + obj.VersionCode.GetHashCode()) * 23 + obj.YearXX.GetHashCode()) * 23 + obj.MonthXX.GetHashCode();
        }
    }
}
