/*
 * Builds the Entity Framework Core mapping for the Vehicle entity. ConfigureBase takes the
 * EntityTypeBuilder<Vehicle> that the caller supplies while the model is being built. It makes UID
 * the primary key and binds each listed property to an explicitly named column. It also fixes the
 * column type of the WLTP values, stores a few properties through a string conversion, and leaves
 * computed or object-valued members out of the model with Ignore. By EF Core convention, a public
 * read/write property of Vehicle that is neither listed nor ignored is still mapped, to a column
 * named after the property itself.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.Mapping
{
    /// <summary>
    /// Holds no state. All of its behaviour is the one method below, which any code holding an
    /// EntityTypeBuilder&lt;Vehicle&gt; can call.
    /// </summary>
    public class VehicleMapBase
    {
        /// <summary>
        /// Each statement registers configuration on the builder passed in. Repeating a fluent
        /// setting for the same property replaces the earlier value rather than adding a second
        /// one, so calling this more than once on a builder gives the same model.
        /// </summary>
        public void ConfigureBase(EntityTypeBuilder<Vehicle> builder)
        {
            // UID, not ID, is the key EF uses for identity tracking. Two Vehicle instances with
            // the same UID cannot be tracked by one context at the same time.
            builder.HasKey(car => car.UID);
            // The key lives in UIDVettura. The separate ID property on the next line is an
            // ordinary column with no key or uniqueness configured here.
            builder.Property(car => car.UID).HasColumnName("UIDVettura");
            builder.Property(car => car.ID).HasColumnName("IDVettura");
            // The property name and the column name differ here (VAC to CodiceCasa). Raw SQL or
            // views must use the column name, not the property name.
            builder.Property(car => car.VAC).HasColumnName("CodiceCasa");
            builder.Property(car => car.CodiceEurotax).HasColumnName("CodiceEurotax");
            builder.Property(car => car.ExternalID).HasColumnName("IDVeicoloEsterno");
            builder.Property(car => car.DossierID).HasColumnName("Pratica");
            builder.Property(car => car.BodyStyle).HasColumnName("Carrozzeria");
            builder.Property(car => car.BodyStyleCode).HasColumnName("CodiceCarrozzeria");
            builder.Property(car => car.Brand).HasColumnName("Marca");
            builder.Property(car => car.VehicleType).HasColumnName("TipoVettura");
            builder.Property(car => car.CilynderCapacity).HasColumnName("Cilindrata");
            builder.Property(car => car.Cilynders).HasColumnName("NumeroCilindri");
            builder.Property(car => car.CodConc).HasColumnName("CodConc");
            builder.Property(car => car.Colour).HasColumnName("COLORE");
            builder.Property(car => car.ColourBase).HasColumnName("COLOREBASE");
            builder.Property(car => car.Description).HasColumnName("NomeCompleto");
            builder.Property(car => car.Version).HasColumnName("Allestimento");
            builder.Property(car => car.Fuel).HasColumnName("Combustibile");
            builder.Property(car => car.FuelCode).HasColumnName("CodiceCombustibile");
            builder.Property(car => car.HasPhoto).HasColumnName("HasFoto");
            // Column names are passed verbatim into generated SQL, mixed case included. Whether
            // "promo" matches a column spelled differently depends on the database collation, so
            // keep the exact spelling.
            builder.Property(car => car.IsPromo).HasColumnName("promo");
            builder.Property(car => car.PromoLabel).HasColumnName("promolabel");
            builder.Property(car => car.IsPromoVetrina).HasColumnName("PromoVetrina");
            builder.Property(car => car.Sottotitolo).HasColumnName("Sottotitolo");
            builder.Property(car => car.Km).HasColumnName("Km");
            builder.Property(car => car.RetailPrice).HasColumnName("PrezzoListino");
            // The names cross over: Location reads NomeUbicazione, while LocationName reads
            // RagioneSocialeUbicazione. Check which column you need before using either property.
            builder.Property(car => car.Location).HasColumnName("NomeUbicazione");
            builder.Property(car => car.LocationName).HasColumnName("RagioneSocialeUbicazione");
            builder.Property(car => car.LocationID).HasColumnName("IDUbicazione");
            builder.Property(car => car.LocationAddress).HasColumnName("IndirizzoUbicazione");
            builder.Property(car => car.LocationCity).HasColumnName("CittaUbicazione");
            builder.Property(car => car.LocationFax).HasColumnName("FaxUbicazione");
            builder.Property(car => car.LocationPhone).HasColumnName("TelefonoUbicazione");
            builder.Property(car => car.LocationProvince).HasColumnName("ProvinciaUbicazione");
            builder.Property(car => car.LocationZIPCode).HasColumnName("CAPUbicazione");
            builder.Property(car => car.MacroUsageCode).HasColumnName("CodiceMacrotipoUsato");
            builder.Property(car => car.Model).HasColumnName("Modello");
            builder.Property(car => car.ModelFamily).HasColumnName("FamigliaModello");
            builder.Property(car => car.ModelGroup).HasColumnName("GruppoModello");
            builder.Property(car => car.RegistrationMonth).HasColumnName("MeseImmatricolazione");
            // RegistrationYear and RegistrationMonth are independent columns. AnnoXX and MeseXX
            // further down map to the separate ANNOXX and MESEXX columns.
            builder.Property(car => car.RegistrationYear).HasColumnName("AnnoImmatricolazione");
            builder.Property(car => car.SalePrice).HasColumnName("Prezzo");
            builder.Property(car => car.Transmission).HasColumnName("Cambio");
            builder.Property(car => car.TransmissionCode).HasColumnName("CodiceCambio");
            builder.Property(car => car.Warranty).HasColumnName("Garanzia");
            builder.Property(car => car.WarrantyCode).HasColumnName("CodiceGaranzia");
            builder.Property(car => car.WarrantyMonths).HasColumnName("MesiGaranzia");
            // UsageTypeCode and UsageType come from two different columns, IDTipoUsatoS and
            // TipoUsato. Nothing here keeps them consistent.
            builder.Property(car => car.UsageTypeCode).HasColumnName("IDTipoUsatoS");
            builder.Property(car => car.UsageType).HasColumnName("TipoUsato");
            builder.Property(car => car.BrandCode).HasColumnName("CODMAR");
            builder.Property(car => car.ModelCode).HasColumnName("CODMOD");
            builder.Property(car => car.VersionCode).HasColumnName("CODALL");
            builder.Property(car => car.AnnoXX).HasColumnName("ANNOXX");
            builder.Property(car => car.MeseXX).HasColumnName("MESEXX");
            builder.Property(car => car.ClaimableVAT).HasColumnName("IVADeducibile");
            builder.Property(car => car.IsVATExcluded).HasColumnName("IvaEsclusa");
            builder.Property(car => car.Doors).HasColumnName("Porte");
            builder.Property(car => car.InteriorsColour).HasColumnName("ColoreInterni");
            builder.Property(car => car.KWPower).HasColumnName("PotenzaKW");
            builder.Property(car => car.HP).HasColumnName("PotenzaCV");
            builder.Property(car => car.EmissionClass).HasColumnName("ClasseEmissioni");
            builder.Property(car => car.CityFuelEconomy).HasColumnName("ConsumoUrbano");
            builder.Property(car => car.HighWayFuelEconomy).HasColumnName("ConsumoExtraurbano");
            builder.Property(car => car.MixedFuelEconomy).HasColumnName("ConsumoMisto");
            builder.Property(car => car.Owners).HasColumnName("NumeroProprietari");
            builder.Property(car => car.Length).HasColumnName("Lunghezza");
            builder.Property(car => car.Notes).HasColumnName("Note");
            builder.Property(car => car.InsertionDate).HasColumnName("DataInserimento");
            builder.Property(car => car.LastUpdate).HasColumnName("DataModifica");
            builder.Property(car => car.Seats).HasColumnName("Posti");
            builder.Property(car => car.Mass).HasColumnName("Massa");
            builder.Property(car => car.CO2EmissionCombined).HasColumnName("EmissioniCO2Comb");
            builder.Property(car => car.IsEnabledForTraders).HasColumnName("VetturaCommercianti");
            builder.Property(car => car.VideoUrl).HasColumnName("Video");
            builder.Property(car => car.IsYoungDriverFit).HasColumnName("Neopatentati");
            builder.Property(car => car.IsRaceCar).HasColumnName("racecar");
            builder.Property(car => car.LicensePlate).HasColumnName("Targa");
            builder.Property(car => car.Traction).HasColumnName("Trazione");
            builder.Property(car => car.TractionCode).HasColumnName("CodiceTrazione");
            builder.Property(car => car.ChassisID).HasColumnName("Telaio");
            builder.Property(car => car.PricePermuta).HasColumnName("PrezzoPermuta");
            builder.Property(car => car.PriceFinanziamento).HasColumnName("PrezzoFinanziamento");
            builder.Property(car => car.PriceFinanziamentoLabel).HasColumnName("EtichettaPrezzoFinanziamento");
            builder.Property(car => car.PricePermutaFinanziamento).HasColumnName("PrezzoPermutaFinanziamento");
            builder.Property(car => car.Latitude).HasColumnName("Latitudine");
            builder.Property(car => car.Longitude).HasColumnName("Longitudine");
            builder.Property(car => car.AlternativeCodConc).HasColumnName("AlternativeCodConc");
            builder.Property(car => car.DaysOfStorage).HasColumnName("GiorniGiacenza");
            builder.Property(car => car.OptionalPrice).HasColumnName("PrezzoOptional");
            // The four discount amounts and their labels pair by number:
            // RetailPricePrimaryDiscount to Extrasconto1 up to RetailPriceFourthDiscount to
            // Extrasconto4, each with its EtichettaExtrasconto column. A new pair must follow the
            // same numbering.
            builder.Property(car => car.RetailPricePrimaryDiscount).HasColumnName("Extrasconto1");
            builder.Property(car => car.RetailPricePrimaryDiscountLabel).HasColumnName("EtichettaExtrasconto1");
            builder.Property(car => car.RetailPriceSecondaryDiscount).HasColumnName("Extrasconto2");
            builder.Property(car => car.RetailPriceSecondaryDiscountLabel).HasColumnName("EtichettaExtrasconto2");
            builder.Property(car => car.RetailPriceThirdDiscount).HasColumnName("Extrasconto3");
            builder.Property(car => car.RetailPriceThirdDiscountLabel).HasColumnName("EtichettaExtrasconto3");
            builder.Property(car => car.RetailPriceFourthDiscount).HasColumnName("Extrasconto4");
            builder.Property(car => car.RetailPriceFourthDiscountLabel).HasColumnName("EtichettaExtrasconto4");
            builder.Property(car => car.MonthlyPayment).HasColumnName("RataMensile");
            builder.Property(car => car.LoanTerm).HasColumnName("DurataRata");
            builder.Property(car => car.Advance).HasColumnName("Anticipo");
            builder.Property(car => car.VFG).HasColumnName("ValoreFuturoGarantito");
            builder.Property(car => car.TAN).HasColumnName("tan");
            builder.Property(car => car.TAEG).HasColumnName("taeg");
            builder.Property(car => car.TermsOfSale).HasColumnName("CondizioniDiVendita");
            builder.Property(car => car.UrlMainImage).HasColumnName("UrlMainImage");
            builder.Property(car => car.Carline).HasColumnName("Carline");
            builder.Property(car => car.WebPrice).HasColumnName("PrezzoWeb");
            builder.Property(car => car.Price2).HasColumnName("prezzo2");
            builder.Property(car => car.Price3).HasColumnName("prezzo3");
            // From here, the PF_, SF_ and TF_ groups use the same text for property and column.
            // Each group carries its own rate count, rate value, TAN and TAEG columns, and
            // PF_Anticipo and SF_Maxirata sit apart from the rest of their groups.
            builder.Property(car => car.PF_NumeroRate).HasColumnName("PF_NumeroRate");
            builder.Property(car => car.PF_ValoreRata).HasColumnName("PF_ValoreRata");
            builder.Property(car => car.PF_TAN).HasColumnName("PF_TAN");
            builder.Property(car => car.PF_TAEG).HasColumnName("PF_TAEG");
            builder.Property(car => car.SF_Maxirata).HasColumnName("SF_Maxirata");
            builder.Property(car => car.SF_NumeroRate).HasColumnName("SF_NumeroRate");
            builder.Property(car => car.SF_ValoreRata).HasColumnName("SF_ValoreRata");
            builder.Property(car => car.SF_TAN).HasColumnName("SF_TAN");
            builder.Property(car => car.SF_TAEG).HasColumnName("SF_TAEG");
            builder.Property(car => car.PF_Anticipo).HasColumnName("PF_Anticipo");
            builder.Property(car => car.TF_NumeroRate).HasColumnName("TF_NumeroRate");
            builder.Property(car => car.TF_ValoreRata).HasColumnName("TF_ValoreRata");
            builder.Property(car => car.TF_TAN).HasColumnName("TF_TAN");
            builder.Property(car => car.TF_TAEG).HasColumnName("TF_TAEG");
            builder.Property(car => car.Maxirata_Legal).HasColumnName("Maxirata_Legal");
            builder.Property(car => car.EstensioneGaranzia).HasColumnName("EstensioneGaranzia");
            builder.Property(car => car.ImportoFinanziabile).HasColumnName("ImportoFinanziabile");
            builder.Property(car => car.ImportoTotaleFinanziato).HasColumnName("ImportoTotaleFinanziato");
            builder.Property(car => car.SpeseIstruttoria).HasColumnName("SpeseIstruttoria");
            builder.Property(car => car.Width).HasColumnName("Larghezza");
            builder.Property(car => car.Height).HasColumnName("Altezza");
            // HasConversion<string>() makes EF write the value as text and parse it back on read.
            // If the property is numeric, any comparison or ORDER BY done in the database works on
            // strings, so "100" sorts before "90". These five converted columns need client-side
            // handling when numeric order matters.
            builder.Property(car => car.CarTrunkMin).HasColumnName("BagagliaioMin").HasConversion<string>();
            builder.Property(car => car.CarTrunkMax).HasColumnName("BagagliaioMax").HasConversion<string>();
            builder.Property(car => car.CarTrunkMiddle).HasColumnName("BagagliaioMed").HasConversion<string>();
            builder.Property(car => car.FullSpeed).HasColumnName("VelocitaMax").HasConversion<string>();
            builder.Property(car => car.AccelerationTime).HasColumnName("TempoAccelerazione100").HasConversion<string>();
            builder.Property(car => car.ListaAccessoriJSON).HasColumnName("listaaccessoriJSON");
            builder.Property(car => car.OtherServices).HasColumnName("ServiziAggiuntivi");
            // ScarcityInfered is the persisted value in Numerosita. The similarly named Scarcity
            // is ignored at the end, so it is never loaded or saved.
            builder.Property(car => car.ScarcityInfered).HasColumnName("Numerosita");
            builder.Property(car => car.CodDarts).HasColumnName("CodDarts");
            builder.Property(car => car.Car360).HasColumnName("Car360");
            builder.Property(car => car.Car360Interior).HasColumnName("Car360Interior");
            builder.Property(car => car.StatusCode).HasColumnName("CodiceStato");
            builder.Property(car => car.StatusDescription).HasColumnName("DescrizioneStato");
            // ImagesCount (numfoto) is stored independently of HasPhoto, HasFotoCortesia and
            // HasLESAPhotos. Updating one does not change the others.
            builder.Property(car => car.ImagesCount).HasColumnName("numfoto");
            builder.Property(car => car.HasFotoCortesia).HasColumnName("HasFotoCortesia");
            builder.Property(car => car.HasLESAPhotos).HasColumnName("PhotoFromLes");
            builder.Property(car => car.HasLESAVideos).HasColumnName("HasVideoLesa");
            // decimal(7,2) allows seven digits in total, two of them after the point. The largest
            // magnitude is therefore 99999.99, so 100000 does not fit and 123.456 loses its third
            // decimal. The same type is set for all six WLTP columns.
            builder.Property(car => car.WLTP_CO2_OVERALL_g_km)
                .HasColumnName("WLTP_CO2_OVERALL_g_km")
                .HasColumnType("decimal(7,2)");
            builder.Property(car => car.WLTP_FC_EX_HIGH_l_100km)
                .HasColumnName("WLTP_FC_EX_HIGH_l_100km")
                .HasColumnType("decimal(7,2)");
            builder.Property(car => car.WLTP_FC_HIGH_l_100km)
                .HasColumnName("WLTP_FC_HIGH_l_100km")
                .HasColumnType("decimal(7,2)");
            builder.Property(car => car.WLTP_FC_LOW_l_100km)
                .HasColumnName("WLTP_FC_LOW_l_100km")
                .HasColumnType("decimal(7,2)");
            builder.Property(car => car.WLTP_FC_MED_l_100km)
                .HasColumnName("WLTP_FC_MED_l_100km")
                .HasColumnType("decimal(7,2)");
            builder.Property(car => car.WLTP_FC_OVERALL_l_100km)
                .HasColumnName("WLTP_FC_OVERALL_l_100km")
                .HasColumnType("decimal(7,2)");
            // The hybrid code and description are stored, but HasHybridFuel is excluded. Because
            // it has no column, a LINQ query that filters on HasHybridFuel cannot be translated to
            // SQL.
            builder.Property(car => car.HybridCode).HasColumnName("codicemotoreibrido");
            builder.Property(car => car.HybridDescription).HasColumnName("descrizionemotoreibrido");
            builder.Ignore(car => car.HasHybridFuel);
            // Only the JSON text in estensionegaranziajson reaches the database.
            // EstensioniGaranzie and EstensioniService are outside the model, so EF neither loads
            // nor saves changes made to them.
            builder.Property(car => car.ListaEstensioniGaranzieJSON).HasColumnName("estensionegaranziajson");
            builder.Ignore(car => car.EstensioniGaranzie);
            builder.Ignore(car => car.EstensioniService);
            builder.Property(car => car.PortataMin).HasColumnName("PortataMin");
            builder.Property(car => car.PortataMax).HasColumnName("PortataMax");
            builder.Property(car => car.PesoTotaleVeicolo).HasColumnName("PesoTotaleVeicolo");
            builder.Property(car => car.VolumeCarico).HasColumnName("volumecarico");
            // Only the date itself is stored. The InDays and InWeeks members are left out of the
            // model, so they cannot be filtered or sorted on in the database.
            builder.Property(car => car.ExpectedArrivalDate).HasColumnName("DataArrivoPrevista");
            builder.Ignore(car => car.ExpectedArrivalDateInDays);
            builder.Ignore(car => car.ExpectedArrivalDateInWeeks);
            // The property is mapped to the suffixed column CampoLibero_1.
            builder.Property(car => car.CampoLibero).HasColumnName("CampoLibero_1");
            builder.Property(car => car.InstaVidSpinCode).HasColumnName("InstaVidSpinCode");
            builder.Property(car => car.InstaVidVideoUrl).HasColumnName("InstaVidVideoUrl");
            builder.Property(car => car.FinanziamentiJSON).HasColumnName("FinanziamentiJSON");
            builder.Property(car => car.CodiceVACOriginale).HasColumnName("CodiceVACOriginale");
            builder.Property(car => car.CodiceWERSOriginale).HasColumnName("CodiceWERSOriginale");
            builder.Property(car => car.GrossSalePrice).HasColumnName("PrezzoVenditaLordo");
            builder.Property(car => car.ModelYear).HasColumnName("ModelYear");
            // The same pattern is used for bids, rent and financing: the *JSON string property is
            // the mapped column, and the matching object property is ignored. Only edits to the
            // string are persisted.
            builder.Property(car => car.BidsDataJSON).HasColumnName("BidsDataJson");
            builder.Ignore(car => car.BidsData);
            builder.Property(car => car.RentDataJSON).HasColumnName("RentDataJson");
            builder.Ignore(car => car.RentData);
            builder.Property(car => car.FinancingDataJson).HasColumnName("FinancingDataJson");
            builder.Ignore(car => car.FinancingData);
            builder.Property(car => car.Url).HasColumnName("url");
            // The remaining members are excluded entirely, lowercase visible included. After a
            // query they hold whatever the Vehicle type gives them by default, and writing to them
            // never produces an UPDATE.
            builder.Ignore(car => car.Optional);
            builder.Ignore(car => car.Accessories);
            builder.Ignore(car => car.OptionalQualifying);
            // DateSold is not mapped, so a sale date set on this property is not stored by EF.
            builder.Ignore(car => car.DateSold);
            builder.Ignore(car => car.visible);
            builder.Ignore(car => car.Scarcity);
        }
    }
}
