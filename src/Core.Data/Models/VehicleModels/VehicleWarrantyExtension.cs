using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Zalrador.Core.Data.Models
{
    /// <summary>
    /// Vehicle warranty extensions json wrapper
    /// </summary>
    public class VehicleWarrantyExtensionsJSON
    {
        /// <summary>
        /// Gets or sets warranty extensions
        /// </summary>
        public List<VehicleWarrantyExtension> garanzie { get; set; }
        /// <summary>
        /// Gets or sets service
        /// </summary>
        public List<VehicleWarrantyExtension> service { get; set; }
    }

    /// <summary>
    /// Vehicle warranty extension
    /// </summary>
    public class VehicleWarrantyExtension
    {
        /// <summary>
        /// Gets or sets the description
        /// </summary>
        [JsonProperty("desc")]
        public string Description { get; set; }
        /// <summary>
        /// Gets or sets the price
        /// </summary>
        [JsonProperty("prezzo")]
        public int? Price { get; set; }
        /// <summary>
        /// Gets or sets the extension expiration date
        /// </summary>
        [JsonProperty("datascadenza")]
        public DateTime? ExpirationDate { get; set; }
    }
}
