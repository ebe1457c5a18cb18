/*
 * Vehicle is a flat record of a vehicle: identity, description, prices, location, technical data,
 * warranty and financing figures, plus several raw JSON text columns. Getter-only properties parse
 * those JSON columns again on every read with Newtonsoft.Json and fall back to an empty list, a
 * default object or null when the text is empty or fails to parse. FillIdeaFordRateRequest and
 * FillIdeaFordRequest build IdeaFord request objects from the current field values, the
 * not-persisted TotalDiscount and the Optional list. DeterminaCodiceAlimentazione maps FuelCode
 * and HybridCode onto a fuel code that both request builders use. VehicleAccessoryJSON is the
 * shape that ListaAccessoriJSON is parsed into.
 */
using Zalrador.Core.Data.IdeaFordModels;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Newtonsoft.Json;

namespace Zalrador.Core.Data.Models
{
    /// <summary>
    /// Properties marked [NotMapped] are excluded from the Entity Framework mapping, so their
    /// values exist only on the in-memory instance and must be filled in before any code that reads
    /// them.
    /// </summary>
    public class Vehicle
    {
        public long UID { get; set; }
        public int ID { get; set; }
        public string ExternalID { get; set; }
        public string DossierID { get; set; }

        public string VAC { get; set; }

        public string CodiceEurotax { get; set; }

        public int CodConc { get; set; }

        public string Description { get; set; }

        public double? RegistrationYear { get; set; }

        public double? RegistrationMonth { get; set; }

        public string Colour { get; set; }

        public string ColourBase { get; set; }

        public double? Km { get; set; }

        public double? SalePrice { get; set; }

        /// <summary>
        /// Read-only alias of SalePrice. It has no setter and is not mapped, so it always mirrors
        /// SalePrice and cannot change it.
        /// </summary>
        [NotMapped]
        public double? SalePriceDb { get { return SalePrice; } }

        public double? PricePermuta { get; set; }

        public double? PricePermutaFinanziamento { get; set; }
        public double? WebPrice { get; set; }

        public double? Price2 { get; set; }

        public double? Price3 { get; set; }

        public string IsPromo { get; set; }

        public string PromoLabel { get; set; }

        public bool? IsPromoVetrina { get; set; }

        public string Brand { get; set; }

        public string Model { get; set; }

        public string Version { get; set; }

        public string ModelGroup { get; set; }

        public string ModelFamily { get; set; }

        public float? CilynderCapacity { get; set; }

        public string Cilynders { get; set; }

        public string BodyStyleCode { get; set; }

        public string BodyStyle { get; set; }

        public string FuelCode { get; set; }

        public string Fuel { get; set; }

        public int? LocationID { get; set; }

        public string Location { get; set; }

        public string LocationName { get; set; }

        public string LocationAddress { get; set; }

        public string LocationZIPCode { get; set; }

        public string LocationCity { get; set; }

        public string LocationProvince { get; set; }

        public string LocationPhone { get; set; }

        public string LocationFax { get; set; }

        public string TransmissionCode { get; set; }

        public string Transmission { get; set; }

        public string MacroUsageCode { get; set; }

        public string VehicleType { get; set; }

        public bool HasPhoto { get; set; }

        /// <summary>
        /// Read-only alias of ImagesCount. It is null when ImagesCount is null.
        /// </summary>
        [NotMapped]
        public int? NumPhoto { get { return this.ImagesCount; } }

        public int? WarrantyCode { get; set; }

        public string Warranty { get; set; }

        public int? WarrantyMonths { get; set; }

        public string UsageTypeCode { get; set; }

        public string UsageType { get; set; }

        public float? BrandCode { get; set; }

        public float? ModelCode { get; set; }

        public float? VersionCode { get; set; }

        public float? AnnoXX { get; set; }

        public float? MeseXX { get; set; }

        public int? ClaimableVAT { get; set; }

        public bool? IsVATExcluded { get; set; }

        public int? Doors { get; set; }

        public string InteriorsColour { get; set; }
        public int? KWPower { get; set; }

        public int? HP { get; set; }

        public int? Owners { get; set; }

        public string EmissionClass { get; set; }

        public string CityFuelEconomy { get; set; }
        public string HighWayFuelEconomy { get; set; }
        public string MixedFuelEconomy { get; set; }

        public string Length { get; set; }

        public string Notes { get; set; }

        public DateTime? InsertionDate { get; set; }

        public DateTime? LastUpdate { get; set; }

        public int? Seats { get; set; }

        public string Mass { get; set; }

        public string CO2EmissionCombined { get; set; }

        public bool? IsEnabledForTraders { get; set; }

        public string VideoUrl { get; set; }

        public bool? IsYoungDriverFit { get; set; }

        public bool? IsRaceCar { get; set; }

        public string LicensePlate { get; set; }

        public string Traction { get; set; }

        public string TractionCode { get; set; }

        public string ChassisID { get; set; }

        public int Scarcity { get; set; }

        public int? ScarcityInfered { get; set; }

        public DateTime? DateSold { get; set; }

        public bool visible { get; set; }

        public int? ImagesCount { get; set; }

        public bool? HasLESAPhotos { get; set; }

        public bool? HasLESAVideos { get; set; }

        public bool? HasFotoCortesia { get; set; }

        public string FinanziamentiJSON { get; set; }
        public string Url { get; set; }

        [NotMapped]
        public IEnumerable<string> StandardAccessories { get; set; }

        [NotMapped]
        public IEnumerable<VehicleAccessory> StandardAccessoriesEx { get; set; }

        [NotMapped]
        public IEnumerable<string> OptionalAccessories { get; set; }

        [NotMapped]
        public IEnumerable<VehicleAccessory> OptionalAccessoriesEx { get; set; }

        [NotMapped]
        public IEnumerable<string> FreeAccessories { get; set; }

        [NotMapped]
        public IEnumerable<VehicleAccessory> FreeAccessoriesEx { get; set; }

        public double? RetailPrice { get; set; }

        public double? OptionalPrice { get; set; }

        public string TermsOfSale { get; set; }

        public double? RetailPricePrimaryDiscount { get; set; }

        public double? RetailPriceSecondaryDiscount { get; set; }

        public string RetailPricePrimaryDiscountLabel { get; set; }

        public string RetailPriceSecondaryDiscountLabel { get; set; }

        public double? PriceFinanziamento { get; set; }

        public string PriceFinanziamentoLabel { get; set; }

        public string OtherServices { get; set; }

        public double? RetailPriceThirdDiscount { get; set; }

        public string RetailPriceThirdDiscountLabel { get; set; }

        public double? RetailPriceFourthDiscount { get; set; }

        public string RetailPriceFourthDiscountLabel { get; set; }

        public double? Advance { get; set; }

        public double? TAN { get; set; }

        public double? TAEG { get; set; }

        public double? VFG { get; set; }

        public double? MonthlyPayment { get; set; }

        public int? LoanTerm { get; set; }

        /// <summary>
        /// Not persisted. A freshly loaded instance has false here.
        /// </summary>
        [NotMapped]
        public bool HasIdeaFordFinancing { get; set; }

        /// <summary>
        /// Not persisted and 0 unless assigned. Both IdeaFord request builders copy it into Sconto,
        /// so assign it before calling them.
        /// </summary>
        [NotMapped]
        public double TotalDiscount { get; set; }

        [NotMapped]
        public IdeaFordRateResponse IdeaFordRateResponse { get; set; }

        [NotMapped]
        public IdeaFordResponse IdeaFordResponse { get; set; }

        [NotMapped]
        public IdeaFordRateResponse IdeaFordRateResponseVDP { get; set; }

        [NotMapped]
        public IdeaFordResponse IdeaFordResponseVDP { get; set; }

        [NotMapped]
        public bool HasDiscountOverride { get; set; }

        [NotMapped]
        public bool HasFinancingOverride { get; set; }

        [NotMapped]
        public string FinancingDescription { get; set; }

        [NotMapped]
        public string DiscountDescription { get; set; }

        [NotMapped]
        public double DistanceFromATarget { get; set; }

        public double? Latitude { get; set; }
        public double? Longitude { get; set; }

        public int? AlternativeCodConc { get; set; }
        public int? DaysOfStorage { get; set; }

        [NotMapped]
        public double? anticipo { get; set; }
        [NotMapped]
        public double? rata { get; set; }

        public string Sottotitolo { get; set; }

        public string UrlMainImage { get; set; }

        public string Width { get; set; }
        public int? CarTrunkMin { get; set; }
        public int? CarTrunkMax { get; set; }
        public int? CarTrunkMiddle { get; set; }
        public string Height { get; set; }
        public double? FullSpeed { get; set; }
        public double? AccelerationTime { get; set; }

        public int? PF_NumeroRate { get; set; }
        public float? PF_ValoreRata { get; set; }
        public float? PF_TAN { get; set; }
        public float? PF_TAEG { get; set; }
        public float? SF_Maxirata { get; set; }
        public int? SF_NumeroRate { get; set; }
        public float? SF_ValoreRata { get; set; }
        public float? SF_TAN { get; set; }
        public float? SF_TAEG { get; set; }
        public float? PF_Anticipo { get; set; }
        public int? TF_NumeroRate { get; set; }
        public float? TF_ValoreRata { get; set; }
        public float? TF_TAN { get; set; }
        public float? TF_TAEG { get; set; }
        public string Maxirata_Legal { get; set; }

        public int? EstensioneGaranzia { get; set; }

        public double? ImportoFinanziabile { get; set; }
        public double? ImportoTotaleFinanziato { get; set; }
        public double? SpeseIstruttoria { get; set; }
        public string CodDarts { get; set; }

        public string Car360 { get; set; }
        public string Car360Interior { get; set; }

        public int? StatusCode { get; set; }

        public string StatusDescription { get; set; }

        public decimal? WLTP_CO2_OVERALL_g_km { get; set; }
        public decimal? WLTP_FC_EX_HIGH_l_100km { get; set; }
        public decimal? WLTP_FC_HIGH_l_100km { get; set; }
        public decimal? WLTP_FC_LOW_l_100km { get; set; }
        public decimal? WLTP_FC_MED_l_100km { get; set; }
        public decimal? WLTP_FC_OVERALL_l_100km { get; set; }
        public double? GrossSalePrice { get; set; }

        public string ModelYear { get; set; }

        public DateTime? ExpectedArrivalDate { get; set; }

        /// <summary>
        /// Whole days from now until ExpectedArrivalDate. It is null without a date and 0 once the
        /// date has passed. Example: an arrival 10.5 days ahead gives 11, because midpoints round
        /// away from zero.
        /// </summary>
        public double? ExpectedArrivalDateInDays
        {
            get
            {
                if (ExpectedArrivalDate.HasValue)
                {
                    // Local time is read once, so the comparison and the subtraction use the same
                    // instant.
                    var now = DateTime.Now;
                    // A past date yields 0 rather than a negative count.
                    return ExpectedArrivalDate.Value >= now ? Math.Round((ExpectedArrivalDate.Value - now).TotalDays, MidpointRounding.AwayFromZero) : 0;                    
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Derived from the already rounded day count, so rounding happens twice. Example: 11 days
        /// gives 11 / 7 = 1.57, which rounds to 2 weeks; 3 days gives 0.43, which rounds to 0.
        /// </summary>
        public double? ExpectedArrivalDateInWeeks
        {
            get
            {
                var days = ExpectedArrivalDateInDays;
                // days is a double, so the division by 7 keeps its fraction before rounding. Null
                // days stays null.
                return days == null ? null : Math.Round(days.Value / 7, MidpointRounding.AwayFromZero);
            }
        }

        public string HybridCode { get; set; }

        public string HybridDescription { get; set; }

        /// <summary>
        /// The same non-empty HybridCode test that sends DeterminaCodiceAlimentazione into its
        /// hybrid tables.
        /// </summary>
        public bool HasHybridFuel => !string.IsNullOrEmpty(this.HybridCode);

        public string PortataMin { get; set; }

        public string PortataMax { get; set; }

        public double? PesoTotaleVeicolo { get; set; }
        public double? VolumeCarico { get; set; }

        public string CampoLibero { get; set; }

        public string InstaVidSpinCode { get; set; }

        public string InstaVidVideoUrl { get; set; }

        /// <summary>
        /// The "optionals" array of ListaAccessoriJSON, parsed again on every read. Empty or
        /// unparsable text gives an empty list. Valid JSON without an "optionals" key gives null,
        /// which is why callers test for null as well as for count.
        /// </summary>
        public IEnumerable<VehicleAccessory> Optional
        {
            get
            {
                IEnumerable<VehicleAccessory> deserializedResult = null;
                if (!string.IsNullOrEmpty(ListaAccessoriJSON))
                {
                    try
                    {
                        // If the JSON text is the literal null, deserialization returns null and
                        // reading .optionals throws. The catch below then turns that into an empty
                        // list.
                        deserializedResult = JsonConvert.DeserializeObject<VehicleAccessoryJSON>(ListaAccessoriJSON).optionals;
                    }
                    catch
                    {
                        deserializedResult = new List<VehicleAccessory>();
                    }
                }
                else
                {
                    // Empty text returns immediately, before the deserialize step.
                    return new List<VehicleAccessory>();
                }
                return deserializedResult;
            }
        }

        /// <summary>
        /// Same parsing as Optional, but it returns the "standard" array. It can therefore also be
        /// null when that key is missing.
        /// </summary>
        public IEnumerable<VehicleAccessory> Accessories
        {
            get
            {
                IEnumerable<VehicleAccessory> deserializedResult = null;
                if (!string.IsNullOrEmpty(ListaAccessoriJSON))
                {
                    try
                    {
                        deserializedResult = JsonConvert.DeserializeObject<VehicleAccessoryJSON>(ListaAccessoriJSON).standard;
                    }
                    catch
                    {
                        deserializedResult = new List<VehicleAccessory>();
                    }
                }
                else
                {
                    return new List<VehicleAccessory>();
                }
                return deserializedResult;
            }
        }

        /// <summary>
        /// Optional entries whose Category is exactly "qualificante" (case-sensitive). The result
        /// is materialized with ToList.
        /// </summary>
        public IEnumerable<VehicleAccessory> OptionalQualifying
        {
            get
            {
                IEnumerable<VehicleAccessory> deserializedResult = null;
                if (!string.IsNullOrEmpty(ListaAccessoriJSON))
                {
                    try
                    {
                        // Unlike Optional, a missing "optionals" key ends in an empty list: Where
                        // throws on a null source, and the catch supplies the fallback.
                        deserializedResult = JsonConvert.DeserializeObject<VehicleAccessoryJSON>(ListaAccessoriJSON).optionals.Where(o => o.Category == "qualificante").ToList();
                    }
                    catch
                    {
                        deserializedResult = new List<VehicleAccessory>();
                    }
                }
                else
                {
                    return new List<VehicleAccessory>();
                }
                return deserializedResult;
            }
        }

        /// <summary>
        /// Source text for Optional, Accessories and OptionalQualifying. Each of those getters
        /// deserializes it anew, so repeated reads each pay for a full parse.
        /// </summary>
        public string ListaAccessoriJSON { get; set; }

        public string Carline { get; set; }
        public string ListaEstensioniGaranzieJSON { get; set; }

        /// <summary>
        /// The "garanzie" array of ListaEstensioniGaranzieJSON. Every failure path here, including
        /// a missing key, yields an empty list and never null.
        /// </summary>
        public IEnumerable<VehicleWarrantyExtension> EstensioniGaranzie
        {
            get
            {
                IEnumerable<VehicleWarrantyExtension> result;
                if (!string.IsNullOrEmpty(ListaEstensioniGaranzieJSON))
                {
                    try
                    {
                        var data = JsonConvert.DeserializeObject<VehicleWarrantyExtensionsJSON>(ListaEstensioniGaranzieJSON).garanzie;
                        // A null array from a missing key is replaced with an empty list here.
                        result = data != null ? data : new List<VehicleWarrantyExtension>();
                    }
                    catch
                    {
                        result = new List<VehicleWarrantyExtension>();
                    }
                }
                else
                {
                    return new List<VehicleWarrantyExtension>();
                }
                return result;
            }
        }

        /// <summary>
        /// The "service" array of the same JSON text, with the same fallbacks as
        /// EstensioniGaranzie.
        /// </summary>
        public IEnumerable<VehicleWarrantyExtension> EstensioniService
        {
            get
            {
                IEnumerable<VehicleWarrantyExtension> result;
                if (!string.IsNullOrEmpty(ListaEstensioniGaranzieJSON))
                {
                    try
                    {
                        var data = JsonConvert.DeserializeObject<VehicleWarrantyExtensionsJSON>(ListaEstensioniGaranzieJSON).service;
                        result = data != null ? data : new List<VehicleWarrantyExtension>();
                    }
                    catch
                    {
                        result = new List<VehicleWarrantyExtension>();
                    }
                }
                else
                {
                    return new List<VehicleWarrantyExtension>();
                }
                return result;
            }
        }

        public string CodiceVACOriginale { get; set; }

        public string CodiceWERSOriginale { get; set; }

        public string BidsDataJSON { get; set; }

        /// <summary>
        /// Parsed from BidsDataJSON on every read. Empty or unparsable text gives a new default
        /// BidsData instead of null.
        /// </summary>
        public BidsData BidsData
        {
            get {
                if (!string.IsNullOrEmpty(BidsDataJSON))
                {
                    try
                    {
                        return JsonConvert.DeserializeObject<BidsData>(BidsDataJSON);
                    }
                    catch
                    {
                        // A parse error is hidden behind a default object. Use HasBidsData to tell
                        // real data apart from the fallback.
                        return new BidsData();
                    }
                } else
                {
                    return new BidsData();
                }
            }
        }

        /// <summary>
        /// True whenever BidsDataJSON is non-empty and deserializes without throwing. The parsed
        /// object is discarded, so this costs a full parse and says nothing about the content.
        /// </summary>
        [NotMapped]
        public bool HasBidsData {
            get
            {
                 if (!string.IsNullOrEmpty(BidsDataJSON))
                {
                    try
                    {
                        JsonConvert.DeserializeObject<BidsData>(BidsDataJSON);
                        return true;
                    }
                    catch
                    {
                        return false;
                    }
                } else
                {
                    return false;
                }
            }
        }

        public string RentDataJSON { get; set; }

        /// <summary>
        /// Unlike BidsData, both an empty value and a parse failure yield null here, so callers
        /// must null-check.
        /// </summary>
        public RentData RentData
        {
            get
            {
                if (!string.IsNullOrEmpty(RentDataJSON))
                {
                    try
                    {
                        return JsonConvert.DeserializeObject<RentData>(RentDataJSON);
                    }
                    catch
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// True when RentDataJSON is non-empty and parses without an exception; the result of the
        /// parse itself is not inspected.
        /// </summary>
        [NotMapped]
        public bool HasRentData
        {
            get
            {
                if (!string.IsNullOrEmpty(RentDataJSON))
                {
                    try
                    {
                        JsonConvert.DeserializeObject<RentData>(RentDataJSON);
                        return true;
                    }
                    catch
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
        }

        public string FinancingDataJson { get; set; }

        /// <summary>
        /// Parsed from FinancingDataJson on each read. It is null when the text is empty or fails
        /// to parse.
        /// </summary>
        public FinancingData FinancingData
        {
            get
            {
                if (!string.IsNullOrEmpty(FinancingDataJson))
                {
                    try
                    {
                        return JsonConvert.DeserializeObject<FinancingData>(FinancingDataJson);
                    }
                    catch
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Same test as HasRentData, applied to FinancingDataJson.
        /// </summary>
        [NotMapped]
        public bool HasFinancingData
        {
            get
            {
                if (!string.IsNullOrEmpty(FinancingDataJson))
                {
                    try
                    {
                        JsonConvert.DeserializeObject<FinancingData>(FinancingDataJson);
                        return true;
                    }
                    catch
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
        }

        [NotMapped]
        public string[] ImagesDataSize { get; set; }

        /// <summary>
        /// Concatenates year, two-digit month and six-digit version code. It needs a VersionCode
        /// above 0, a non-null AnnoXX and a MeseXX above 0; otherwise it returns an empty string.
        /// Example: AnnoXX 23, MeseXX 4 and VersionCode 123 give "2023" + "04" + "000123" =
        /// "202304000123".
        /// </summary>
        [NotMapped]
        public string CodiceInfocar
        {
            get
            {
                if (VersionCode.HasValue)
                {
                    if (VersionCode.Value > 0)
                    {
                        if (AnnoXX.HasValue)
                        {
                            if (MeseXX.HasValue)
                            {
                                if (MeseXX.Value > 0)
                                {
                                    try
                                    {
                                        // A year with fewer than three characters is formatted
                                        // with the custom pattern "2000": a literal 2 followed by
                                        // three zero placeholders, so 23 becomes "2023" and 5
                                        // becomes "2005". Longer values such as 2023 are printed
                                        // as they are.
                                        var format = AnnoXX.Value.ToString().Length >= 3 ? string.Empty : "2000";
                                        return AnnoXX.Value.ToString(format) + MeseXX.Value.ToString("00") + VersionCode.Value.ToString("000000");
                                    }
                                    catch
                                    {
                                        return string.Empty;
                                    }

                                }
                            }
                        }
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds the rate request from the current field values. Optional is read up to three
        /// times, and each read parses ListaAccessoriJSON again.
        /// </summary>
        public IdeaFordRateRequest FillIdeaFordRateRequest()
        {
            var result = new IdeaFordRateRequest();
            // Only the exact value "nuova" gives "N". Every other value, including null and "km
            // 0", gives "U".
            result.TipoVeicolo = MacroUsageCode == "nuova" ? "N" : "U";
            result.CodiceModelloDarts = CodDarts;
            // The manufacturer code is taken from the first non-empty source: CodiceWERSOriginale,
            // then CodiceVACOriginale, then VAC (which is used even if it is empty).
            if (!string.IsNullOrEmpty(CodiceWERSOriginale))
            {
                result.CodiceCasaMadre = CodiceWERSOriginale;
            }
            else if (!string.IsNullOrEmpty(CodiceVACOriginale))
            {
                result.CodiceCasaMadre = CodiceVACOriginale;
            }
            else
            {
                result.CodiceCasaMadre = VAC;
            }
            // The list date is always the first day of the current local month.
            result.DataListino = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            result.DescrizioneVeicolo = Description;
            result.CodiceAlimentazione = DeterminaCodiceAlimentazione();
            // A "nuova" vehicle is priced from RetailPrice, any other from SalePrice. A missing
            // price is sent as 0.
            result.PrezzoVeicolo = MacroUsageCode == "nuova" ? RetailPrice.GetValueOrDefault() : SalePrice.GetValueOrDefault();
            result.TipoPrezzo = IdeaFordTipoPrezzoEnum.IvaInclusa;
            // TotalDiscount is not persisted, so the discount sent is whatever was assigned in
            // memory before this call.
            result.Sconto = TotalDiscount;
            // Year, month and mileage are filled only for exactly "usata". A "km 0" vehicle is
            // typed "U" but carries none of them.
            if (MacroUsageCode == "usata")
            {
                if (RegistrationYear.HasValue)
                {
                    int year = (int)RegistrationYear.Value;
                    // Two-digit years are moved into the 2000s: 19 becomes 2019, while 2019 stays
                    // as it is.
                    if (year < 100) year += 2000;
                    result.annoUsato = year.ToString();
                }
                if (RegistrationMonth.HasValue)
                {
                    result.meseUsato = ((int)RegistrationMonth.Value).ToString("00");
                }
                result.kmPercorsi = Km.HasValue ? Km.Value.ToString() : "";
            }
            // Optionals stays null when the parsed list is null or empty.
            if (Optional != null && Optional.Count() > 0)
            {
                result.Optionals = new List<IdeaFordOptional>();
                foreach (var opt in Optional)
                {
                    // Only optionals with a list price above zero are sent. Null and zero prices
                    // are skipped.
                    if (opt.listprice.HasValue)
                        if (opt.listprice.Value > 0)
                        {
                            var idea_opt = new IdeaFordOptional();
                            idea_opt.CodiceCasaMadre = opt.codicevac == null ? "" : opt.codicevac;
                            // The degree sign is stripped from descriptions, and a null or empty
                            // description becomes "".
                            idea_opt.DescrizioneOptional = string.IsNullOrEmpty(opt.Description) ? "" : opt.Description.Replace("°", "");
                            idea_opt.PrezzoOptional = opt.listprice.Value;
                            idea_opt.TipoPrezzo = IdeaFordTipoPrezzoEnum.IvaInclusa;
                            idea_opt.TipoOptional = opt.pacchetto ? TipoOptional.Pacchetto : TipoOptional.Pagamento;
                            result.Optionals.Add(idea_opt);
                        }
                }
                // If no optional had a positive price, the list is replaced by null rather than
                // sent empty.
                if (result.Optionals.Count == 0)
                    result.Optionals = null;
            }
            return result;
        }

        /// <summary>
        /// Builds the same payload as FillIdeaFordRateRequest and adds the instalment count
        /// (default 36) and the down payment (default 0). The field rules, including how the
        /// manufacturer code, price and optionals are chosen, are identical.
        /// </summary>
        public IdeaFordRequest FillIdeaFordRequest(int numeroRate = 36, double importoAnticipo = 0)
        {
            var result = new IdeaFordRequest();
            result.TipoVeicolo = MacroUsageCode == "nuova" ? "N" : "U";
            result.CodiceModelloDarts = CodDarts;
            if (!string.IsNullOrEmpty(CodiceWERSOriginale))
            {
                result.CodiceCasaMadre = CodiceWERSOriginale;
            }
            else if (!string.IsNullOrEmpty(CodiceVACOriginale))
            {
                result.CodiceCasaMadre = CodiceVACOriginale;
            }
            else
            {
                result.CodiceCasaMadre = VAC;
            }
            result.DataListino = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            result.DescrizioneVeicolo = Description;
            result.CodiceAlimentazione = DeterminaCodiceAlimentazione();
            result.PrezzoVeicolo = MacroUsageCode == "nuova" ? RetailPrice.GetValueOrDefault() : SalePrice.GetValueOrDefault();
            result.TipoPrezzo = IdeaFordTipoPrezzoEnum.IvaInclusa;
            result.Sconto = TotalDiscount;
            // The arguments are copied as given, with no range check.
            result.NumeroRate = numeroRate;
            result.ImportoAnticipo = importoAnticipo;
            if (MacroUsageCode == "usata")
            {
                if (RegistrationYear.HasValue)
                {
                    int year = (int)RegistrationYear.Value;
                    if (year < 100) year += 2000;
                    result.annoUsato = year.ToString();
                }
                if (RegistrationMonth.HasValue)
                {
                    result.meseUsato = ((int)RegistrationMonth.Value).ToString("00");
                }
                result.kmPercorsi = Km.HasValue ? Km.Value.ToString() : "";
            }
            if (Optional != null && Optional.Count() > 0)
            {
                result.Optionals = new List<IdeaFordOptional>();
                foreach (var opt in Optional)
                {
                    if (opt.listprice.HasValue)
                        if (opt.listprice.Value > 0)
                        {
                            var idea_opt = new IdeaFordOptional();
                            idea_opt.CodiceCasaMadre = opt.codicevac == null ? "" : opt.codicevac;
                            idea_opt.DescrizioneOptional = string.IsNullOrEmpty(opt.Description) ? "" : opt.Description.Replace("°", "");
                            idea_opt.PrezzoOptional = opt.listprice.Value;
                            idea_opt.TipoPrezzo = IdeaFordTipoPrezzoEnum.IvaInclusa;
                            idea_opt.TipoOptional = opt.pacchetto ? TipoOptional.Pacchetto : TipoOptional.Pagamento;
                            result.Optionals.Add(idea_opt);
                        }
                }
                if (result.Optionals.Count == 0)
                    result.Optionals = null;
            }
            return result;
        }

        /// <summary>
        /// Returns a one-character fuel code, or an empty string when no rule matches. Each line
        /// may overwrite the previous result, so the last matching rule wins. Example: HybridCode
        /// "phev", FuelCode "b" and a "nuova" vehicle give "Z".
        /// </summary>
        public string DeterminaCodiceAlimentazione()
        {
            var codAlimentazione = String.Empty;
            // A null FuelCode becomes "". Both codes are upper-cased, so matching ignores case.
            var alimentazione = (this.FuelCode ?? "").ToUpper();
            // A non-empty HybridCode always selects the hybrid tables, even when FuelCode would
            // match a plain-fuel rule.
            if (!string.IsNullOrEmpty(HybridCode))
            {
                var tipoAlimentazione = HybridCode.ToUpper();
                // "usata" and "km 0" share one table; every other MacroUsageCode, including null,
                // uses the second table.
                if (MacroUsageCode == "usata" || MacroUsageCode == "km 0")
                {
                    // "BEV" gives "7" only with FuelCode "E". "PHEV", "FHEV" and "MHEV" all give
                    // "5" whatever the fuel code is.
                    codAlimentazione = tipoAlimentazione == "BEV" && alimentazione == "E" ? "7" : codAlimentazione;
                    codAlimentazione = tipoAlimentazione == "PHEV" || tipoAlimentazione == "FHEV" || tipoAlimentazione == "MHEV" ? "5" : codAlimentazione;
                }
                else
                {
                    // For this table the result depends on both codes. "BEV" needs "E"; each
                    // hybrid type has one result for fuel "W" or "D" and another for "X" or "B".
                    // Any other pairing leaves the result empty.
                    codAlimentazione = tipoAlimentazione == "BEV" && alimentazione == "E" ? "X" : codAlimentazione;
                    codAlimentazione = tipoAlimentazione == "FHEV" && (alimentazione == "W" || alimentazione == "D") ? "R" : codAlimentazione;
                    codAlimentazione = tipoAlimentazione == "FHEV" && (alimentazione == "X" || alimentazione == "B") ? "F" : codAlimentazione;
                    codAlimentazione = tipoAlimentazione == "MHEV" && (alimentazione == "W" || alimentazione == "D") ? "N" : codAlimentazione;
                    codAlimentazione = tipoAlimentazione == "MHEV" && (alimentazione == "X" || alimentazione == "B") ? "M" : codAlimentazione;
                    codAlimentazione = tipoAlimentazione == "PHEV" && (alimentazione == "W" || alimentazione == "D") ? "Y" : codAlimentazione;
                    codAlimentazione = tipoAlimentazione == "PHEV" && (alimentazione == "X" || alimentazione == "B") ? "Z" : codAlimentazione;
                }
            }
            else
            {
                // Non-hybrid "usata" or "km 0" vehicles use a numeric table. For example, "B"
                // gives "1" and "I" gives "5".
                if (MacroUsageCode == "usata" || MacroUsageCode == "km 0")
                {
                    codAlimentazione = alimentazione == "B" ? "1" : codAlimentazione;
                    codAlimentazione = alimentazione == "D" ? "2" : codAlimentazione;
                    codAlimentazione = alimentazione == "E" ? "7" : codAlimentazione;
                    codAlimentazione = alimentazione == "G" ? "4" : codAlimentazione;
                    codAlimentazione = alimentazione == "I" ? "5" : codAlimentazione;
                    codAlimentazione = alimentazione == "M" ? "3" : codAlimentazione;
                }
                else
                {
                    // In this table "B" and "D" give the same codes as the table above, while "E",
                    // "H", "G" and "M" give letter codes.
                    codAlimentazione = alimentazione == "E" ? "X" : codAlimentazione;
                    codAlimentazione = alimentazione == "H" ? "H" : codAlimentazione;
                    codAlimentazione = alimentazione == "G" ? "K" : codAlimentazione;
                    codAlimentazione = alimentazione == "M" ? "S" : codAlimentazione;
                    codAlimentazione = alimentazione == "B" ? "1" : codAlimentazione;
                    codAlimentazione = alimentazione == "D" ? "2" : codAlimentazione;
                }
            }
            // An unrecognised fuel code returns an empty string rather than an error.
            return codAlimentazione;
        }
    }

    /// <summary>
    /// Target shape for parsing ListaAccessoriJSON. Either list is null when its key is absent from
    /// the JSON.
    /// </summary>
    public class VehicleAccessoryJSON
    {
        public List<VehicleAccessory> standard { get; set; }
        public List<VehicleAccessory> optionals { get; set; }
    }
}
