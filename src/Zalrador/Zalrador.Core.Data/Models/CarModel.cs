/*
 * Carries one car model row: make text, two model group codes, an ordering number, an optional
 * model code and an optional decimal OnTheRoad amount.
 */
namespace Zalrador.Core.Data.Models
{
    public class CarModel
    {
        public string MakeDescription { get; set; }

        public string ModelGroupCode { get; set; }

        public int Order { get; set; }

        public float? ModelCode { get; set; }

        public string OriginalHomeCode { get; set; }

        public decimal? OnTheRoad { get; set; }

        public string RealModelGroupCode { get; set; }
    }
}
