/*
 * Holds one vehicle version's specification record as a flat property bag with no behaviour.
 * Identifying codes and engine figures are floats, while most measurements, capacities, emissions
 * and consumption values are strings with a Str suffix. Because those are text, nothing here
 * parses them or checks their units, and any numeric use needs a conversion by the reader.
 * Descriptive fields such as Make, Model and Version sit alongside the codes, and nothing ties one
 * to the other.
 */
using System;

namespace Zalrador.Core.Data.Models
{
    public class InfocarSpecSheet
    {
        /// <summary>
        /// MakeCode is the only nullable float, so a missing make code stays null, while the
        /// non-nullable numeric properties read 0 when never set.
        /// </summary>
        public float? MakeCode { get; set; }
        public float ModelCode { get; set; }
        public float VersionCode { get; set; }
        public float YearXX { get; set; }
        public float MonthXX { get; set; }
        public float RegistrationStartN { get; set; }
        public int RegistrationEndN { get; set; }
        public float SaleStartN { get; set; }
        public float SaleEndN { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public string ModelGroup { get; set; }
        public string ModelFamily { get; set; }
        public string Version { get; set; }
        /// <summary>
        /// The Str properties from here on keep their values as raw text, so an empty or
        /// non-numeric value is stored as given.
        /// </summary>
        public string DoorsStr { get; set; }
        public string SeatsStr { get; set; }
        public string MinBaggageStr { get; set; }
        public string MaxBaggageStr { get; set; }
        public string MassStr { get; set; }
        public string LengthStr { get; set; }
        public string WidthStr { get; set; }
        public string HeightStr { get; set; }
        public string PaceStr { get; set; }
        public float CilynderCapacity { get; set; }
        public float KWPower { get; set; }
        public float HP { get; set; }
        public float TaxHP { get; set; }
        public string MinCarryingCapacityStr { get; set; }
        public string MaxCarryingCapacityStr { get; set; }
        public string TowableMassStr { get; set; }
        public string MaxSpeedStr { get; set; }
        public string Kmh100AccelerationTimeStr { get; set; }
        public string EmissionClass { get; set; }
        public string CO2UrbanEmissionsStr { get; set; }
        public string CO2ExtraurbanEmissionsStr { get; set; }
        public string CO2CombinedEmissionsStr { get; set; }
        public string UrbanConsumptionStr { get; set; }
        public string ExtraurbanConsumptionStr { get; set; }
        public string MixedConsumptionStr { get; set; }
        /// <summary>
        /// Each Code property is paired with a Description property, but the class does not keep
        /// the two in agreement.
        /// </summary>
        public string BodyStyleCode { get; set; }
        public string BodyStyleDescription { get; set; }
        public string TractionCode { get; set; }
        public string TractionDescription { get; set; }
        public string FuelCode { get; set; }
        public string FuelDescription { get; set; }
        public string GearboxCode { get; set; }
        public string GearboxDescription { get; set; }
        public string Gears { get; set; }
        public string CilyndersStr { get; set; }
        public string VehicleKind { get; set; }
        public string ModelNameFlag { get; set; }
    }
}
