/*
 * Holds one motorcycle listing as plain settable properties: identity, dealer codes, make and
 * model, prices, mileage, registration, technical data, location and accessory lists. The
 * read-only properties at the end add no data of their own. They expose Model, BodyStyle, Fuel,
 * Transmission and the registration year under the names that VehiclesProvider's filters read from
 * Vehicle, such as ModelGroup, FuelCode and RegistrationYear.
 */
using System;
using System.Collections.Generic;

namespace Zalrador.Core.Data.Models
{
    public class MotorCycle
    {
        public long UID { get; set; }

        public int CodConc { get; set; }

        public int? GroupedCodConc { get; set; }

        public int? AlternativeCodConc { get; set; }

        public string Brand { get; set; }

        public string Model { get; set; }

        public string Version { get; set; }

        public string Description { get; set; }

        public string DossierID { get; set; }

        public decimal? SalePrice { get; set; }

        public decimal? RetailPrice { get; set; }

        public double? Km { get; set; }

        public string Colour { get; set; }

        public string ColourClass { get; set; }

        public int? KWPower { get; set; }

        public int? HP { get; set; }

        public DateTime? RegistrationDate { get; set; }

        public string Fuel { get; set; }

        public string LicensePlate { get; set; }

        public string LicenseCode { get; set; }

        public string License { get; set; }

        public string ChassisID { get; set; }

        public int? ClaimableVAT { get; set; }

        public float? BrandCode { get; set; }

        public float? ModelCode { get; set; }

        public float? VersionCode { get; set; }

        public string Transmission { get; set; }

        public string BodyStyle { get; set; }

        public string EmissionClass { get; set; }

        public string EmissionClassCode { get; set; }

        public string MacroUsageCode { get; set; }

        public int? UsageTypeCode { get; set; }

        public float? CilynderCapacity { get; set; }

        public string Notes { get; set; }

        public string Mass { get; set; }

        public int? Owners { get; set; }

        public DateTime? InsertionDate { get; set; }

        public DateTime? LastUpdate { get; set; }

        public string IsPromo { get; set; }

        public int? WarrantyCode { get; set; }

        public string Warranty { get; set; }

        public string CodiceEurotax { get; set; }

        public string VehicleType { get; set; }

        public string CoppiaNm { get; set; }

        public string CoppiaGiri { get; set; }

        public string PotenzaGiri { get; set; }

        public string AltezzaSella { get; set; }

        public string Larghezza { get; set; }

        public string Lunghezza { get; set; }

        public string CapacitaSerbatoio { get; set; }

        public string Motore { get; set; }

        public string Location { get; set; }

        public string LocationAddress { get; set; }

        public string LocationCity { get; set; }

        public string LocationFax { get; set; }

        public string LocationEMail { get; set; }

        public string LocationPhone { get; set; }

        public string LocationProvince { get; set; }

        public string LocationZIPCode { get; set; }

        public double? Latitude { get; set; }

        public double? Longitude { get; set; }

        public State State { get; set; }

        public bool? CanBeOrdered { get; set; }

        public bool HasPhoto { get; set; }

        /// <summary>
        /// Nothing in this class fills these lists, so they stay null until a caller sets them.
        /// </summary>
        public IEnumerable<string> OptionalAccessories { get; set; }

        public IEnumerable<string> FreeAccessories { get; set; }

        /// <summary>
        /// Has no setter and no storage and always returns Model; for example, the example's bike
        /// gives "Trident".
        /// </summary>
        public string ModelGroup => Model;

        /// <summary>
        /// Like ModelGroup, this property and the next two only mirror BodyStyle, Fuel and
        /// Transmission, so setting the base property changes them as well.
        /// </summary>
        public string BodyStyleCode => BodyStyle;

        public string FuelCode => Fuel;

        public string TransmissionCode => Transmission;

        /// <summary>
        /// Takes the year from RegistrationDate and widens it to double. A null date gives null,
        /// and any date in 2019 gives 2019.0.
        /// </summary>
        public double? RegistrationYear => RegistrationDate?.Year;
    }
}
