/*
 * Treats two InfocarFamilies as equal when their ModelGroup and BodyStyleCode match, for use in
 * hash-based collections and LINQ set operations such as Distinct.
 */
using System.Collections.Generic;

using Zalrador.Core.Data.Interfaces;
using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.Providers
{
    public class InfocarFamiliesComparer : IEqualityComparer<InfocarFamilies>
    {
        public bool Equals(InfocarFamilies x, InfocarFamilies y)
        {
            return x.ModelGroup == y.ModelGroup
                && x.BodyStyleCode == y.BodyStyleCode;
        }

        public int GetHashCode(InfocarFamilies obj)
        {
            // Combines the same two fields as Equals using the multipliers 17 and 23, so items
            // that compare equal hash alike.
            return ((17 * 23) + obj.ModelGroup.GetHashCode()) * 23 + obj.BodyStyleCode.GetHashCode();
        }
    }
}
