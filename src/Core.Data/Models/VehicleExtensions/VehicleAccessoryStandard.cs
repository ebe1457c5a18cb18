namespace Zalrador.Core.Data.Models
{
    /// <summary>
    /// For BO to ERP syncing
    /// </summary>
    public class VehicleAccessoryStandard
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// Dealer ID
        /// </summary>
        public int DealerID { get; set; }
        /// <summary>
        /// CODQRT
        /// </summary>
        public float CODQRT { get; set; }
        /// <summary>
        /// ACCESSORY DESCRIPTION
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// ACCESSORY type
        /// </summary>
        public string Type { get; set; }
    }
}
