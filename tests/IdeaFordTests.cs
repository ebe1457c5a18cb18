/*
 * Tests the finance quote exchange built around a Vehicle. FillIdeaFordRequest or
 * FillIdeaFordRateRequest builds a request, ToEnvelope or ToEnvelopeRate wraps it, and ToXML
 * serializes it. Replies come back through ParseXML into Envelope or EnvelopeRate and are mapped
 * by ToIdeaFordResponse or ToIdeaFordRateResponse. The duration reply can also be converted to
 * JSON with ConvertXMLToJSON and read through EnvelopeRateJsonRoot, which must give the same
 * values. The tests also cover the fallbacks: missing fields become zeros or empty strings,
 * malformed XML parses to null, and absent data yields error code 1.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using Zalrador.Core.Data.IdeaFordModels;
using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.Tests
{
    public class IdeaFordTests
    {
        /// <summary>
        /// Holds three optionals: a package with a VAC code and a price, a priced item whose
        /// description has a trailing "°", and one with no price. Only the two priced ones reach
        /// the request, with the "°" removed.
        /// </summary>
        private const string Optionals = "{\"optionals\":[{\"desc\":\"Winter Pack\",\"codicevac\":\"WP1\",\"listprice\":500,\"pacchetto\":true},{\"desc\":\"Vernice°\",\"listprice\":800},{\"desc\":\"Gratis\"}]}";

        /// <summary>
        /// For a new car the request carries RetailPrice (25000), not SalePrice. Fuel "B" maps to
        /// "1", and a package optional is typed "P" while the other is typed "1".
        /// </summary>
        private static Vehicle NewCar()
        {
            return new Vehicle { MacroUsageCode = "nuova", CodDarts = "PUM", VAC = "VAC1", Description = "Puma", FuelCode = "B", RetailPrice = 25000, SalePrice = 23000, ListaAccessoriJSON = Optionals };
        }

        /// <summary>
        /// For a used car the request carries SalePrice (14000) and CodiceVACOriginale. Fuel "D"
        /// maps to "2", and the two-digit year 19 with month 4 become "2019" and "04".
        /// </summary>
        private static Vehicle UsedCar()
        {
            return new Vehicle { MacroUsageCode = "usata", CodDarts = "FOC", VAC = "VAC2", CodiceVACOriginale = "VACO", Description = "Focus", FuelCode = "D", RetailPrice = 30000, SalePrice = 14000, RegistrationYear = 19, RegistrationMonth = 4, Km = 56000 };
        }

        private static string[] Values(string xml, string name)
        {
            // Matching on LocalName ignores the namespace prefixes of the SOAP envelope. All
            // matches are returned in document order, so the assertions also check how many times
            // an element occurs.
            return XDocument.Parse(xml).Descendants().Where(e => e.Name.LocalName == name).Select(e => e.Value).ToArray();
        }

        [Fact]
        public void FinancingQuoteRequestCarriesTheCarAndItsPricedOptionals()
        {
            string xml = NewCar().FillIdeaFordRequest(48, 3000).ToEnvelope().ToXML();

            Assert.Equal(new[] { "N" }, Values(xml, "tipoVeicolo"));
            Assert.Equal(new[] { "PUM" }, Values(xml, "codiceModello"));
            // The car's VAC comes first, then one code per priced optional: "WP1" for the package
            // and an empty string for the optional without a code.
            Assert.Equal(new[] { "VAC1", "WP1", "" }, Values(xml, "codiceCasaMadre"));
            Assert.Equal(new[] { "25000" }, Values(xml, "prezzoVeicolo"));
            Assert.Equal(new[] { "1" }, Values(xml, "codiceAlimentazione"));
            Assert.Equal(new[] { "48" }, Values(xml, "numRate"));
            Assert.Equal(new[] { "3000" }, Values(xml, "importoAnticipo"));
            Assert.Equal(new[] { "Winter Pack", "Vernice" }, Values(xml, "descrizioneOptional"));
            Assert.Equal(new[] { "P", "1" }, Values(xml, "tipoOptional"));
            Assert.Empty(Values(xml, "annoUsato"));

            var bare = new Vehicle { MacroUsageCode = "nuova" };
            string bareXml = bare.FillIdeaFordRequest().ToEnvelope().ToXML();
            // A vehicle with no price and no fuel code still serializes, giving a price of "0" and
            // an empty fuel code.
            Assert.Equal(new[] { ("0", "") }, new[] { (Values(bareXml, "prezzoVeicolo")[0], Values(bareXml, "codiceAlimentazione")[0]) });
            Assert.Equal(0, bare.FillIdeaFordRateRequest().PrezzoVeicolo);
        }

        [Fact]
        public void FinancingQuoteRequestOfAUsedCarCarriesItsAgeAndKm()
        {
            // With no arguments the used car gets 36 instalments, and Optionals stays null rather
            // than becoming an empty list.
            IdeaFordRequest request = UsedCar().FillIdeaFordRequest();
            string xml = request.ToEnvelope().ToXML();

            Assert.Null(request.Optionals);
            Assert.Equal(new[] { "U" }, Values(xml, "tipoVeicolo"));
            Assert.Equal(new[] { "VACO" }, Values(xml, "codiceCasaMadre"));
            Assert.Equal(new[] { "14000" }, Values(xml, "prezzoVeicolo"));
            Assert.Equal(new[] { "2" }, Values(xml, "codiceAlimentazione"));
            Assert.Equal(new[] { "36" }, Values(xml, "numRate"));
            Assert.Equal(new[] { ("2019", "04", "56000") }, new[] { (Values(xml, "annoUsato")[0], Values(xml, "meseUsato")[0], Values(xml, "kmPercorsi")[0]) });
        }

        [Fact]
        public void FinancingAnswerIsReadFromTheSoapResponse()
        {
            // The reply nests the response element inside the SOAP Body and a namespaced wrapper.
            // The mapper reads error code, instalments, rate, TAN, TAEG, km and residual value
            // from there.
            const string xml = @"<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/""><soapenv:Body>
<ns:IdeafordstockRequestResponse xmlns:ns=""http://temp/namespace/object/ideafordstock""><IdeafordstockResponse><response>
<codiceErrore>0</codiceErrore><descrErrore>OK</descrErrore><anticipo>3000</anticipo><numRate>48</numRate><importoRata>289.5</importoRata>
<speseIncasso>3</speseIncasso><valoreResiduo>9000</valoreResiduo><importoDaFinanziare>22000</importoDaFinanziare><totaleDaRimborsare>24000</totaleDaRimborsare>
<speseGestionePratica>350</speseGestionePratica><tan>5.95</tan><taeg>7.1</taeg><kmTotali>60000</kmTotali><costoEsubero>0.1</costoEsubero>
<garanzieAssicurativeIncluse>Furto|Incendio||Kasko</garanzieAssicurativeIncluse></response></IdeafordstockResponse></ns:IdeafordstockRequestResponse>
</soapenv:Body></soapenv:Envelope>";

            IdeaFordResponse response = xml.ParseXML<Envelope>().ToIdeaFordResponse();

            Assert.Equal((0, "OK", 48, 289.5f, 5.95f, 7.1f, 60000, 9000f), (response.CodiceErrore, response.DescrizioneErrore, response.NumeroRate, response.ImportoRata, response.Tan, response.Taeg, response.KmTotali, response.ValoreResiduo));
            // The insurance list is split on "|" and the empty entry between "Incendio" and
            // "Kasko" is dropped, leaving three names.
            Assert.Equal(new[] { "Furto", "Incendio", "Kasko" }, response.GaranzieAssicurativeIncluse);
            // Malformed XML parses to null, and mapping a null envelope returns a response with
            // null fields instead of throwing.
            Assert.Null("<not xml".ParseXML<Envelope>());
            Assert.Null(((Envelope)null).ToIdeaFordResponse().GaranzieAssicurativeIncluse);
        }

        /// <summary>
        /// A durations reply template: {0} is replaced by item elements, and numRate sits in the
        /// SOAP encoding namespace rather than the default one.
        /// </summary>
        private const string Durations = @"<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/""><soapenv:Body>
<ns:IdeafordstockdurateRequestResponse xmlns:ns=""http://temp/namespace/object/ideafordstockdurate""><IdeafordstockdurateResponse><response>
<codiceErrore>0</codiceErrore><descrErrore>OK</descrErrore><numRate xmlns=""http://schemas.xmlsoap.org/soap/encoding/"">{0}</numRate></response></IdeafordstockdurateResponse></ns:IdeafordstockdurateRequestResponse>
</soapenv:Body></soapenv:Envelope>";

        /// <summary>
        /// Builds one duration with its minimum, default and maximum down payment. The default is a
        /// double so that decimal values can be tested.
        /// </summary>
        private static string Item(int months, int min, double def, int max)
        {
            return $"<item><durata>{months}</durata><importoAnticipoMin>{min}</importoAnticipoMin><importoAnticipoDef>{def}</importoAnticipoDef><importoAnticipoMax>{max}</importoAnticipoMax></item>";
        }

        [Fact]
        public void RateDurationsRequestAndAnswer()
        {
            // The rate request serializes with Envelope as its root. For a used car it carries
            // annoUsato and no optionals element, while a new car's rate request keeps the package
            // and plain optional types.
            string request = UsedCar().FillIdeaFordRateRequest().ToEnvelopeRate().ToXML();
            Assert.Equal("Envelope", XDocument.Parse(request).Root.Name.LocalName);
            Assert.Equal(new[] { "U" }, Values(request, "tipoVeicolo"));
            Assert.Equal(new[] { "2019" }, Values(request, "annoUsato"));
            Assert.Empty(Values(request, "optionals"));
            Assert.Equal(new[] { "P", "1" }, Values(NewCar().FillIdeaFordRateRequest().ToEnvelopeRate().ToXML(), "tipoOptional"));

            string xml = string.Format(Durations, Item(24, 0, 1000, 5000) + Item(36, 500, 2000, 8000));
            IdeaFordRateResponse fromXml = xml.ParseXML<EnvelopeRate>().ToIdeaFordRateResponse();
            Assert.Equal(0, fromXml.CodiceErrore);
            // Both items come back in document order, with durations 24 and 36 and their three
            // down-payment amounts.
            Assert.Equal(new[] { (24, 0d, 1000d, 5000d), (36, 500d, 2000d, 8000d) }, fromXml.InfoRate.Select(r => (r.Durata, r.ImportoAnticipoMin, r.ImportoAnticipoDefault, r.ImportoAnticipoMax)));

            // The same reply read the other way, converted to JSON and deserialized into the
            // JSON-shaped model, yields the same durations and default amounts.
            IdeaFordRateResponse fromJson = xml.ConvertXMLToJSON().ParseJSON<Zalrador.Core.Data.IdeaFordModels.JSON.EnvelopeRateJsonRoot>().ToIdeaFordRateResponse();
            Assert.Equal(new[] { 24, 36 }, fromJson.InfoRate.Select(r => r.Durata));
            Assert.Equal(2000d, fromJson.InfoRate[1].ImportoAnticipoDefault);
        }

        [Fact]
        public void RateDurationsAnswerWithOneItemOrNone()
        {
            // A reply with a single item still maps to a one-entry list through the JSON route.
            string single = string.Format(Durations, Item(60, 0, 1500, 9000));
            IdeaFordRateResponse fromJson = single.ConvertXMLToJSON().ParseJSON<Zalrador.Core.Data.IdeaFordModels.JSON.EnvelopeRateJsonRoot>().ToIdeaFordRateResponse();
            Assert.Equal(new[] { (60, 9000d) }, fromJson.InfoRate.Select(r => (r.Durata, r.ImportoAnticipoMax)));

            // A document with none of the expected elements maps to code 1 with "Dati mancanti"
            // and an empty, non-null rate list. An empty JSON object also gives code 1, and empty
            // XML converts to an empty string.
            IdeaFordRateResponse missing = "<x/>".ParseXML<EnvelopeRate>().ToIdeaFordRateResponse();
            Assert.Equal((1, "Dati mancanti"), (missing.CodiceErrore, missing.DescrizioneErrore));
            Assert.Empty(missing.InfoRate);
            Assert.Equal(1, "{}".ParseJSON<Zalrador.Core.Data.IdeaFordModels.JSON.EnvelopeRateJsonRoot>().ToIdeaFordRateResponse().CodiceErrore);
            Assert.Equal("", "".ConvertXMLToJSON());

            // The error code and description are set to 3 and "Non finanziabile", and numRate is
            // removed. The mapper passes the error through and returns zero rates.
            string refused = Durations.Replace("<codiceErrore>0</codiceErrore><descrErrore>OK</descrErrore>", "<codiceErrore>3</codiceErrore><descrErrore>Non finanziabile</descrErrore>").Replace("<numRate xmlns=\"http://schemas.xmlsoap.org/soap/encoding/\">{0}</numRate>", "");
            IdeaFordRateResponse refusedJson = refused.ConvertXMLToJSON().ParseJSON<Zalrador.Core.Data.IdeaFordModels.JSON.EnvelopeRateJsonRoot>().ToIdeaFordRateResponse();
            Assert.Equal((3, "Non finanziabile", 0), (refusedJson.CodiceErrore, refusedJson.DescrizioneErrore, refusedJson.InfoRate.Count));

            // The default of 1500.5 is read under it-IT, where the comma is the decimal separator,
            // and must still come out as 1500.5. The finally block restores the previous culture
            // for other tests on the thread.
            string decimals = string.Format(Durations, Item(48, 0, 1500.5, 9000)).ConvertXMLToJSON();
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("it-IT");
            try
            {
                Assert.Equal(1500.5, decimals.ParseJSON<Zalrador.Core.Data.IdeaFordModels.JSON.EnvelopeRateJsonRoot>().ToIdeaFordRateResponse().InfoRate.Single().ImportoAnticipoDefault);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
