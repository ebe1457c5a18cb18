/*
 * Models and helpers for a rate service's XML responses and its quote inputs and outputs.
 * XmlSerializer-annotated classes read a response whose numRate list lives in the SOAP encoding
 * namespace. Plain request and response classes carry quote parameters and results, and
 * TipoOptional is a closed two-value type. ParseHelpers moves text between streams, XML, JSON and
 * these types. ParseXML binds directly to the annotated classes, while ConvertXMLToJSON strips
 * namespaces, forces numRate's child into an array and hands the text to Json.NET for the
 * string-typed JSON models.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zalrador.Core.Data.IdeaFordModels
{
    /// <summary>
    /// Root type for XmlSerializer, so the document element must carry the namespace given in
    /// XmlRoot. Its IdeafordstockdurateResponse child is read with no namespace. A child qualified
    /// with the root's namespace would therefore not bind, and the property would stay null.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://temp/namespace/object/ideafordstockdurate")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://temp/namespace/object/ideafordstockdurate", IsNullable=false)]
    public class IdeafordstockdurateRequestResponse
    {
        
        private IdeafordstockdurateResponse ideafordstockdurateResponseField;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="")]
        public IdeafordstockdurateResponse IdeafordstockdurateResponse
        {
            get
            {
                return this.ideafordstockdurateResponseField;
            }
            set
            {
                this.ideafordstockdurateResponseField = value;
            }
        }
    }

    /// <summary>
    /// Wraps the single response element. XmlRoot with an empty namespace also lets this type be
    /// deserialized on its own when the document element is unqualified.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class IdeafordstockdurateResponse
    {
        
        private IdeafordstockdurateResponseResponse responseField;
        
        /// <summary>
        /// The lowercase member name is the XML element name, because XmlSerializer uses the member
        /// name when no attribute renames it.
        /// </summary>
        public IdeafordstockdurateResponseResponse response
        {
            get
            {
                return this.responseField;
            }
            set
            {
                this.responseField = value;
            }
        }
    }

    /// <summary>
    /// One response: an error code, its text, and the list of rate options.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class IdeafordstockdurateResponseResponse
    {
        
        /// <summary>
        /// Typed as byte, so the codiceErrore text must be an integer from 0 to 255. Anything else,
        /// for example "300" or "E1", makes deserialization throw, and ParseXML then returns null.
        /// </summary>
        private byte codiceErroreField;
        
        private string descrErroreField;
        
        private List<IdeafordstockdurateResponseResponseNumRateItem> numRateField;
        
        public byte codiceErrore
        {
            get
            {
                return this.codiceErroreField;
            }
            set
            {
                this.codiceErroreField = value;
            }
        }
        
        public string descrErrore
        {
            get
            {
                return this.descrErroreField;
            }
            set
            {
                this.descrErroreField = value;
            }
        }
        
        /// <summary>
        /// Maps the numRate wrapper element straight onto a list of items, so no separate wrapper
        /// object is built. Both the wrapper and each item child must be in the SOAP encoding
        /// namespace to be read.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false, Type = typeof(IdeafordstockdurateResponseResponseNumRateItem), Namespace = "http://schemas.xmlsoap.org/soap/encoding/")]
        [System.Xml.Serialization.XmlArray("numRate", IsNullable = true, Namespace = "http://schemas.xmlsoap.org/soap/encoding/")]
        public List<IdeafordstockdurateResponseResponseNumRateItem> numRate
        {
            get
            {
                return this.numRateField;
            }
            set
            {
                this.numRateField = value;
            }
        }
    }

    /// <summary>
    /// Wrapper form of the rate list, binding each repeated item element to one entry of the list.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class IdeafordstockdurateResponseResponseNumRate
    {
        
        private List<IdeafordstockdurateResponseResponseNumRateItem> itemField;
        
        [System.Xml.Serialization.XmlElementAttribute("item")]
        public List<IdeafordstockdurateResponseResponseNumRateItem> item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }

    /// <summary>
    /// One rate option: a duration plus minimum, default and maximum amounts. XmlSerializer parses
    /// numbers with invariant rules, so "1500.50" reads as 1500.5 while "1500,50" throws.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class IdeafordstockdurateResponseResponseNumRateItem
    {
        /// <summary>
        /// Must be whole-number text; "36" binds, but "36.0" throws during deserialization.
        /// </summary>
        private int durataField;
        
        private float importoAnticipoMinField;

        private float importoAnticipoDefField;

        private float importoAnticipoMaxField;

        public int durata
        {
            get
            {
                return this.durataField;
            }
            set
            {
                this.durataField = value;
            }
        }
        
        public float importoAnticipoMin
        {
            get
            {
                return this.importoAnticipoMinField;
            }
            set
            {
                this.importoAnticipoMinField = value;
            }
        }

        public float importoAnticipoDef
        {
            get
            {
                return this.importoAnticipoDefField;
            }
            set
            {
                this.importoAnticipoDefField = value;
            }
        }

        public float importoAnticipoMax
        {
            get
            {
                return this.importoAnticipoMaxField;
            }
            set
            {
                this.importoAnticipoMaxField = value;
            }
        }
    }

    /// <summary>
    /// Input for a full quote: vehicle identity, list date, price and discount, instalment count,
    /// down payment, used-vehicle details and optional extras.
    /// </summary>
    public class IdeaFordRequest {

        public string TipoVeicolo
        {
            get { return _tipoVeicolo; }
            set { _tipoVeicolo = value; }
        }

        /// <summary>
        /// TipoVeicolo, CodiceMarca and AliquotaIva start from these field initializers. A request
        /// built without setting them still carries values rather than null or zero.
        /// </summary>
        private string _tipoVeicolo = "N";

        public string CodiceMarca
        {
            get
            {
                return _codiceMarca;
            }
            set { _codiceMarca = value; }
        }

        private string _codiceMarca = "1";

        public byte AliquotaIva
        {
            get { return _aliquotaIva; }
            set { _aliquotaIva = value; }
        }

        private byte _aliquotaIva = 22;

        public string CodiceModelloDarts { get; set; }

        public string CodiceCasaMadre { get; set; }

        public DateTime DataListino { get; set; }

        public string DescrizioneVeicolo { get; set; }

        public string CodiceAlimentazione { get; set; }

        public double PrezzoVeicolo { get; set; }

        public IdeaFordTipoPrezzoEnum TipoPrezzo { get; set; }

        public double Sconto { get; set; }

        public int NumeroRate { get; set; }

        public double ImportoAnticipo { get; set; }

        /// <summary>
        /// Used-vehicle year, month and mileage are kept as free strings and are not checked here.
        /// </summary>
        public string annoUsato { get; set; }
        public string meseUsato { get; set; }
        public string kmPercorsi { get; set; }

        /// <summary>
        /// Nothing here creates the list, so it is null until a caller assigns one.
        /// </summary>
        public List<IdeaFordOptional> Optionals { get; set; }
    }

    /// <summary>
    /// Result of a full quote: error code and text, payment figures, rates, mileage allowance with
    /// excess cost, and included insurance guarantees. The guarantees list stays null unless set.
    /// </summary>
    public class IdeaFordResponse {

        public int CodiceErrore { get; set; }

        public string DescrizioneErrore { get; set; }

        public float Anticipo { get; set; }

        public int NumeroRate { get; set; }

        public float ImportoRata { get; set; }

        public float SpeseIncasso { get; set; }

        public float ValoreResiduo { get; set; }

        public float ImportoDaFinanziare { get; set; }

        public float TotaleDaRimborsare { get; set; }

        public float SpeseGestionePratica { get; set; }

        public float Tan { get; set; }

        public float Taeg { get; set; }

        public int KmTotali { get; set; }

        public float CostoEsubero { get; set; }


        public List<string> GaranzieAssicurativeIncluse { get; set; }

    }

    /// <summary>
    /// Carries the same vehicle and price fields as IdeaFordRequest, with the same defaults, but
    /// without NumeroRate and ImportoAnticipo. Its answer, IdeaFordRateResponse, lists durations
    /// with down-payment ranges rather than a single quote.
    /// </summary>
    public class IdeaFordRateRequest {

        public string TipoVeicolo
        {
            get { return _tipoVeicolo; }
            set { _tipoVeicolo = value; }
        }

        private string _tipoVeicolo = "N";

        public string CodiceMarca
        {
            get
            {
                return _codiceMarca;
            }
            set { _codiceMarca = value; }
        }

        private string _codiceMarca = "1";

        public byte AliquotaIva
        {
            get { return _aliquotaIva; }
            set { _aliquotaIva = value; }
        }

        private byte _aliquotaIva = 22;

        public string CodiceModelloDarts { get; set; }

        public string CodiceCasaMadre { get; set; }

        public DateTime DataListino { get; set; }

        public string DescrizioneVeicolo { get; set; }

        public string CodiceAlimentazione { get; set; }

        public double PrezzoVeicolo { get; set; }

        public IdeaFordTipoPrezzoEnum TipoPrezzo { get; set; }

        public double Sconto { get; set; }

        public string annoUsato { get; set; }
        public string meseUsato { get; set; }
        public string kmPercorsi { get; set; }

        public List<IdeaFordOptional> Optionals { get; set; }

    }

    /// <summary>
    /// Error fields plus a list of InfoRate entries, which is null unless assigned.
    /// </summary>
    public class IdeaFordRateResponse {

        public int CodiceErrore { get; set; }

        public string DescrizioneErrore { get; set; }

        public List<InfoRate> InfoRate { get; set; }
    }

    /// <summary>
    /// Uses double where the XML item uses float, so copying amounts from
    /// IdeafordstockdurateResponseResponseNumRateItem widens them without loss.
    /// </summary>
    public class InfoRate {

        public int Durata { get; set; }

        public double ImportoAnticipoMin { get; set; }

        public double ImportoAnticipoDefault { get; set; }

        public double ImportoAnticipoMax { get; set; }
    }

    /// <summary>
    /// One extra on the vehicle: code, description, price, price type, and a TipoOptional marking
    /// it as Pagamento or Pacchetto.
    /// </summary>
    public class IdeaFordOptional
    {

        public string CodiceCasaMadre { get; set; }

        public string DescrizioneOptional { get; set; }

        public double PrezzoOptional { get; set; }

        public IdeaFordTipoPrezzoEnum TipoPrezzo { get; set; }

        public TipoOptional TipoOptional { get; set; }
    }

    /// <summary>
    /// Closed set of two values. The private constructor makes Pagamento and Pacchetto the only
    /// instances, so reference comparison is enough to tell them apart.
    /// </summary>
    public class TipoOptional
    {
        private TipoOptional(string value)
        {
            Value = value;
        }

        private string Value { get; set; }

        private static readonly TipoOptional _pagamento = new TipoOptional("1");

        private static readonly TipoOptional _pacchetto = new TipoOptional("P");

        public static TipoOptional Pagamento
        {
            get { return _pagamento; }
        }

        public static TipoOptional Pacchetto
        {
            get { return _pacchetto; }
        }
    }

    /// <summary>
    /// String extension helpers. ParseXML swallows every exception and returns null, whereas
    /// ParseJSON and ToXML let exceptions from their libraries propagate.
    /// </summary>
    public static class ParseHelpers
    {
        /// <summary>
        /// Writes the text into a new MemoryStream using StreamWriter's default UTF-8 encoding,
        /// then rewinds to 0 so a reader starts at the first byte. The writer is not disposed,
        /// because disposing it would also close the stream the caller receives.
        /// </summary>
        public static Stream ToStream(this string @this) {
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream);
            writer.Write(@this);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        public static T ParseXML<T>(this string @this) where T : class {
            try {
                // Leading whitespace is trimmed first because an XML declaration must be the very
                // first thing in a document. ConformanceLevel.Auto lets the reader accept either a
                // whole document or a fragment.
                var reader = XmlReader.Create(@this.Trim().ToStream(), new XmlReaderSettings() { ConformanceLevel = ConformanceLevel.Auto });
                return new XmlSerializer(typeof(T)).Deserialize(reader) as T;
            }
            catch (Exception) {
                // Any failure yields null: malformed XML, a root that does not match T's XmlRoot,
                // or a value that will not convert. Callers cannot tell these causes apart.
                return null;
            }
        }

        /// <summary>
        /// Serializes with XmlSerializer into a MemoryStream, rewinds it, and reads back as text
        /// whatever the serializer wrote.
        /// </summary>
        public static string ToXML<T>(this T @this) where T : class {
            var ms = new MemoryStream();
            var writer = XmlWriter.Create(ms);
            new XmlSerializer(typeof(T)).Serialize(writer, @this);
            ms.Position = 0;
            return (new StreamReader(ms)).ReadToEnd();
        }

        /// <summary>
        /// Trims, then deserializes with Json.NET. Unlike ParseXML, malformed JSON throws instead
        /// of returning null, and a null string throws at Trim.
        /// </summary>
        public static T ParseJSON<T>(this string @this) where T : class {

            return JsonConvert.DeserializeObject<T>(@this.Trim());
        }

        /// <summary>
        /// Turns XML text into compact JSON; null or empty input returns an empty string.
        /// Namespaces are stripped first so the numRate lookup in XmlToJsonWithJsonArrayFlag can
        /// match unqualified names.
        /// </summary>
        public static string ConvertXMLToJSON(this string @this)
        {
            if (string.IsNullOrEmpty(@this))
            {
                return "";
            }
            return XmlToJsonWithJsonArrayFlag(RemoveAllNamespaces(@this)).Trim();
        }
        

        /// <summary>
        /// Parses the namespace-free XML and collects the children of every element named numRate
        /// or NumRate before converting to JSON.
        /// </summary>
        private static string XmlToJsonWithJsonArrayFlag(string xml)
        {

            var doc = System.Xml.Linq.XDocument.Parse(xml);

            var arrayElements = doc.Descendants()
                .Where(el
                    => el.Name == "numRate" ||
                    el.Name == "NumRate")
                .Elements();
            
            if (arrayElements != null)
            {
                // Only a single child is flagged, because Json.NET already emits an array for
                // repeated sibling names but turns a lone element into an object. For example,
                // numRate holding one item gives "item": {…} unflagged and "item": [{…}] flagged,
                // which matches the List in the JSON models. If two numRate elements each hold one
                // item, the count is 2 and neither gets the flag.
                if (arrayElements.Count() == 1)
                {
                    var jsonNamespace = @"http://james.newtonking.com/projects/json";
                    // Declares Json.NET's json prefix on the root so the Array attribute added
                    // next sits in the namespace Json.NET reads as an array marker.
                    doc.Root.Add(new System.Xml.Linq.XAttribute(System.Xml.Linq.XNamespace.Xmlns + "json", jsonNamespace));
                    arrayElements.Single().Add(new System.Xml.Linq.XAttribute(System.Xml.Linq.XNamespace.Get(jsonNamespace) + "Array", true));

                    // Writes the modified document without declaration or indentation and parses
                    // it again, so SerializeXNode receives a freshly parsed copy that carries the
                    // added attributes.
                    using (var ms = new MemoryStream())
                    {
                        XmlWriterSettings settings = new XmlWriterSettings();
                        settings.OmitXmlDeclaration = true;
                        settings.Indent = false;
                        using (var writer = XmlWriter.Create(ms, settings)) {
                            doc.WriteTo(writer);
                        }
                        ms.Seek(0, SeekOrigin.Begin);
                        doc = System.Xml.Linq.XDocument.Parse(new StreamReader(ms).ReadToEnd());
                    }

                }
            }

            // SerializeXNode uses the root element name as the top-level key and writes every text
            // value as a JSON string.
            return JsonConvert.SerializeXNode(doc);
        }

        private static string RemoveAllNamespaces(string xmlDocument)    
        {
            // Parses the text as a single element, rebuilds it without namespaces, and returns the
            // indented string form. Any XML declaration in the input is not carried over.
            return RemoveAllNamespaces(System.Xml.Linq.XElement.Parse(xmlDocument)).ToString();
        }

        /// <summary>
        /// Rebuilds the tree recursively using local names only, so soap:Envelope becomes Envelope.
        /// Leaves keep their text, but every attribute is dropped, including xsi:type and xsi:nil,
        /// and text mixed in beside child elements is lost.
        /// </summary>
        private static System.Xml.Linq.XElement RemoveAllNamespaces(System.Xml.Linq.XElement xmlDocument)
        {
            if (!xmlDocument.HasElements)
            {
                System.Xml.Linq.XElement xElement = new System.Xml.Linq.XElement(xmlDocument.Name.LocalName);
                xElement.Value = xmlDocument.Value;

                return xElement;
            }
            return new System.Xml.Linq.XElement(xmlDocument.Name.LocalName, xmlDocument
                        .Elements().Select(el => RemoveAllNamespaces(el)));
        }

    }

}
