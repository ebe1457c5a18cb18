using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace Zalrador.Core.Data.Models
{
    /// <summary>
    /// For BO to ERP syncing
    /// </summary>
    public class VehicleAccessory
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
        public int CODQRT { get; set; }
        /// <summary>
        /// ACCESSORY DESCRIPTION
        /// </summary>
        [JsonProperty("desc")]
        public string Description { get; set; }
        /// <summary>
        /// ACCESSORY type
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// Import JSON price extra field
        /// </summary>
        [JsonProperty("prezzo")]
        public int? Price { get; set; }
        /// <summary>
        /// Import JSON category extra field
        /// </summary>
        [NotMapped]
        [JsonProperty("categoria")]
        public string Category { get; set; }
        /// <summary>
        /// Import JSON CODICE VAC extra field
        /// </summary>
        [NotMapped]
        public string codicevac { get; set; }
        /// <summary>
        /// Import JSON listprice extra field
        /// </summary>
        [NotMapped]
        public double? listprice { get; set; }
        /// <summary>
        /// Import JSON pacchetto extra field
        /// </summary>
        [NotMapped]
        public bool pacchetto { get; set; }
    }
}
