namespace Zalrador.Core.Data.Models
{
    /// <summary>
    /// VehicleAccessoryAS24
    /// </summary>
    public class VehicleAccessoryAS24
    {
        /// <summary>
        /// Id
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// Dealer ID
        /// </summary>
        public int DealerID { get; set; }
        /// <summary>
        /// ERP&#39;s Code
        /// </summary>
        public string CODAS24 { get; set; }
    }
}
