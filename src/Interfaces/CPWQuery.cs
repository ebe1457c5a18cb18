/*
 * Holds vehicle search criteria: brand, model group, fuel and transmission codes, nullable ranges
 * for registration year, price and kilometres, a sort order, paging through Skip and Max, a
 * vehicle type, and a field name for distinct-value queries. The private static parsers turn raw
 * strings into these types.
 */
using System;

namespace Zalrador.Core.Data.Interfaces
{
    public class CPWQuery
    {
        public string Brand { get; set; }
        public string ModelGroup { get; set; }
        public string FuelCode { get; set; }
        public double? FromRegistrationYear { get; set; }
        public double? ToRegistrationYear { get; set; }
        public double? FromSalePrice { get; set; }
        public double? ToSalePrice { get; set; }
        public double? FromKm { get; set; }
        public double? ToKm { get; set; }
        public string MacroUsageCode { get; set; }
        public string TransmissionCode { get; set; }

        public VehiclesOrder Order { get; set; }
        public int? Skip { get; set; }
        public int? Max { get; set; }

        public string VehicleType { get; set; }

        public string DistinctField { get; set; }


        private static string _parseString(string key)
        {
            return key;
        }

        /// <summary>
        /// Double.TryParse uses the current culture, so the decimal separator it accepts depends on
        /// that culture; input it cannot parse gives null.
        /// </summary>
        private static double? _parseDouble(string key)
        {
            double n = 0;
            if (Double.TryParse(key, out n))
            {
                return n;
            }
            else
            {
                return null;
            }
        }

        private static int? _parseInt(string key)
        {
            int n = 0;
            if (Int32.TryParse(key, out n))
            {
                return n;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Non-numeric input falls back to SellingPriceAscending. Any integer is cast to
        /// VehiclesOrder as it is, whether or not it names a member.
        /// </summary>
        private static VehiclesOrder _parseOrder(string key)
        {
            int n = 0;
            var ret = VehiclesOrder.SellingPriceAscending;
            if (Int32.TryParse(key, out n))
            {
                ret = (VehiclesOrder)n;
            }
            return ret;

        }
    }
}
