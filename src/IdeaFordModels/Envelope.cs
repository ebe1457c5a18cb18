/*
 * Defines the XML shapes that XmlSerializer maps to and from a SOAP envelope for the ideafordstock
 * call. One Envelope type carries both directions. On the way out its Body holds an
 * IdeafordstockRequest that wraps vehicle, price, instalment and optional-equipment data. On the
 * way back the Body holds an IdeafordstockRequestResponse, whose nested response object carries an
 * error code and financing figures. Element names come from the property names and are matched
 * case-sensitively, and namespaces come from the attributes, so renaming a property or changing a
 * namespace changes the wire format; the DataModelsHelpers extension methods fill and read these
 * objects.
 */
using System;
using System.Xml.Serialization;

namespace Zalrador.Core.Data.IdeaFordModels
{
    /// <summary>
    /// The root element is Envelope in the SOAP 1.1 envelope namespace and holds only a Body, with
    /// no Header member, so XmlSerializer passes over any Header in an incoming message without
    /// filling anything from it.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.xmlsoap.org/soap/envelope/", AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.xmlsoap.org/soap/envelope/", IsNullable=false)]
    public class Envelope {
        
        private EnvelopeBody bodyField;
        
        public EnvelopeBody Body {
            get {
                return this.bodyField;
            }
            set {
                this.bodyField = value;
            }
        }
    }

    /// <summary>
    /// Both children are optional. XmlSerializer leaves out a null reference member when writing,
    /// so an outgoing body built with only the request set contains just that element, and reading
    /// a reply fills only the response property.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.xmlsoap.org/soap/envelope/", AnonymousType=true)]
    public class EnvelopeBody {
        
        private IdeafordstockRequest ideafordstockRequestField;
        
        private IdeafordstockRequestResponse ideafordstockRequestResponseField;

        /// <summary>
        /// The request element is qualified with the ideafordstock namespace rather than the SOAP
        /// one. On reading, an element with the same name in another namespace does not match, and
        /// the property stays null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://temp/namespace/object/ideafordstock")]
        public IdeafordstockRequest IdeafordstockRequest {
            get {
                return this.ideafordstockRequestField;
            }
            set {
                this.ideafordstockRequestField = value;
            }
        }

        /// <summary>
        /// The reply wrapper is read from the same ideafordstock namespace. If it is absent or does
        /// not match, this stays null and ToIdeaFordResponse reports error code 1.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://temp/namespace/object/ideafordstock")]
        public IdeafordstockRequestResponse IdeafordstockRequestResponse {
            get {
                return this.ideafordstockRequestResponseField;
            }
            set {
                this.ideafordstockRequestResponseField = value;
            }
        }
    }

    /// <summary>
    /// This wrapper's single child is the actual response payload.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://temp/namespace/object/ideafordstock", AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://temp/namespace/object/ideafordstock", IsNullable=false)]
    public class IdeafordstockRequestResponse {
        
        private IdeafordstockResponse ideafordstockResponseField;

        /// <summary>
        /// The namespace is empty, so the IdeafordstockResponse child is expected unqualified even
        /// though its parent sits in the ideafordstock namespace; a child qualified with that
        /// namespace would not be matched.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="")]
        public IdeafordstockResponse IdeafordstockResponse {
            get {
                return this.ideafordstockResponseField;
            }
            set {
                this.ideafordstockResponseField = value;
            }
        }
    }

    /// <summary>
    /// Its root namespace is empty so that it agrees with the unqualified child element declared on
    /// the wrapper above.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class IdeafordstockResponse {
        
        private IdeafordstockResponseResponse responseField;
        
        public IdeafordstockResponseResponse response {
            get {
                return this.responseField;
            }
            set {
                this.responseField = value;
            }
        }
    }

    /// <summary>
    /// Financing result returned by the service. Every numeric member is a value type, so an
    /// element absent from the reply leaves its property at 0, and a 0 from the service cannot be
    /// told apart from a missing value; only the two strings can be null. Amounts are float and
    /// keep about seven significant digits.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class IdeafordstockResponseResponse {
        
        private int codiceErroreField;
        
        private string descrErroreField;
        
        private float anticipoField;
        
        private int numRateField;
        
        private float importoRataField;
        
        private float speseIncassoField;
        
        private float valoreResiduoField;
        
        private float importoDaFinanziareField;
        
        private float totaleDaRimborsareField;
        
        private float speseGestionePraticaField;
        
        private float tanField;
        
        private float taegField;
        
        private int kmTotaliField;
        
        private float costoEsuberoField;
        
        private string garanzieAssicurativeIncluseField;
        
        /// <summary>
        /// The error code is copied unchanged by ToIdeaFordResponse, which sets 1 on its own only
        /// when the whole response element is missing.
        /// </summary>
        public int codiceErrore {
            get {
                return this.codiceErroreField;
            }
            set {
                this.codiceErroreField = value;
            }
        }
        
        public string descrErrore {
            get {
                return this.descrErroreField;
            }
            set {
                this.descrErroreField = value;
            }
        }
        
        public float anticipo {
            get {
                return this.anticipoField;
            }
            set {
                this.anticipoField = value;
            }
        }
        
        public int numRate {
            get {
                return this.numRateField;
            }
            set {
                this.numRateField = value;
            }
        }
        
        public float importoRata {
            get {
                return this.importoRataField;
            }
            set {
                this.importoRataField = value;
            }
        }
        
        public float speseIncasso {
            get {
                return this.speseIncassoField;
            }
            set {
                this.speseIncassoField = value;
            }
        }
        
        public float valoreResiduo {
            get {
                return this.valoreResiduoField;
            }
            set {
                this.valoreResiduoField = value;
            }
        }
        
        public float importoDaFinanziare {
            get {
                return this.importoDaFinanziareField;
            }
            set {
                this.importoDaFinanziareField = value;
            }
        }
        
        public float totaleDaRimborsare {
            get {
                return this.totaleDaRimborsareField;
            }
            set {
                this.totaleDaRimborsareField = value;
            }
        }
        
        public float speseGestionePratica {
            get {
                return this.speseGestionePraticaField;
            }
            set {
                this.speseGestionePraticaField = value;
            }
        }
        
        public float tan {
            get {
                return this.tanField;
            }
            set {
                this.tanField = value;
            }
        }
        
        public float taeg {
            get {
                return this.taegField;
            }
            set {
                this.taegField = value;
            }
        }
        
        public int kmTotali {
            get {
                return this.kmTotaliField;
            }
            set {
                this.kmTotaliField = value;
            }
        }
        
        public float costoEsubero {
            get {
                return this.costoEsuberoField;
            }
            set {
                this.costoEsuberoField = value;
            }
        }
        
        /// <summary>
        /// All guarantees arrive as one string, which ToIdeaFordResponse splits on '|' into a list.
        /// </summary>
        public string garanzieAssicurativeIncluse {
            get {
                return this.garanzieAssicurativeIncluseField;
            }
            set {
                this.garanzieAssicurativeIncluseField = value;
            }
        }
    }

    /// <summary>
    /// Request wrapper in the ideafordstock namespace; its one request child carries the quote
    /// parameters.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://temp/namespace/object/ideafordstock", AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://temp/namespace/object/ideafordstock", IsNullable=false)]
    public class IdeafordstockRequest {
        
        private IdeafordstockRequestRequest requestField;
        
        public IdeafordstockRequestRequest request {
            get {
                return this.requestField;
            }
            set {
                this.requestField = value;
            }
        }
    }

    /// <summary>
    /// Quote parameters sent to the service. XmlSerializer writes child elements in the order the
    /// public properties are declared, not the order of the backing fields, so importoAnticipo goes
    /// out right after prezzoVeicolo; moving a property changes the element sequence the service
    /// receives.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://temp/namespace/object/ideafordstock", AnonymousType=true)]
    public class IdeafordstockRequestRequest {
        
        private string tipoVeicoloField;
        
        private string codiceMarcaField;
        
        private string codiceModelloField;
        
        private string codiceCasaMadreField;
        
        private System.DateTime dataListinoField;
        
        private string descrizioneVeicoloField;
        
        private string codiceAlimentazioneField;
        
        private float prezzoVeicoloField;
        
        private byte tipoPrezzoField;
        
        private byte aliquotaIvaField;
        
        private float scontoField;
        
        private int numRateField;
        
        private float importoAnticipoField;
        
        private string annoUsatoField;
        
        private string meseUsatoField;
        
        private string kmPercorsiField;
        
        private IdeafordstockRequestRequestOptional[] optionalsField;
        
        public string tipoVeicolo {
            get {
                return this.tipoVeicoloField;
            }
            set {
                this.tipoVeicoloField = value;
            }
        }
        
        public string codiceMarca {
            get {
                return this.codiceMarcaField;
            }
            set {
                this.codiceMarcaField = value;
            }
        }
        
        public string codiceModello {
            get {
                return this.codiceModelloField;
            }
            set {
                this.codiceModelloField = value;
            }
        }
        
        public string codiceCasaMadre {
            get {
                return this.codiceCasaMadreField;
            }
            set {
                this.codiceCasaMadreField = value;
            }
        }
        
        /// <summary>
        /// DataType date writes an xs:date, so only year, month and day are sent and any time of
        /// day is dropped; a default DateTime goes out as 0001-01-01.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime dataListino {
            get {
                return this.dataListinoField;
            }
            set {
                this.dataListinoField = value;
            }
        }
        
        public string descrizioneVeicolo {
            get {
                return this.descrizioneVeicoloField;
            }
            set {
                this.descrizioneVeicoloField = value;
            }
        }
        
        public string codiceAlimentazione {
            get {
                return this.codiceAlimentazioneField;
            }
            set {
                this.codiceAlimentazioneField = value;
            }
        }
        
        /// <summary>
        /// The price is held as a float, so large values are rounded: 1234567.89 is stored as
        /// 1234567.875, because floats of that size step by 0.125.
        /// </summary>
        public float prezzoVeicolo {
            get {
                return this.prezzoVeicoloField;
            }
            set {
                this.prezzoVeicoloField = value;
            }
        }

        public float importoAnticipo {
            get {
                return this.importoAnticipoField;
            }
            set {
                this.importoAnticipoField = value;
            }
        }

        /// <summary>
        /// The byte range is 0 to 255. ToEnvelope fills it with an explicit cast in the default
        /// unchecked context, which keeps only the low 8 bits, so 300 would become 44.
        /// </summary>
        public byte tipoPrezzo {
            get {
                return this.tipoPrezzoField;
            }
            set {
                this.tipoPrezzoField = value;
            }
        }

        /// <summary>
        /// Also a byte; ToEnvelope assigns it without a cast, so the source property must already
        /// be a byte.
        /// </summary>
        public byte aliquotaIva {
            get {
                return this.aliquotaIvaField;
            }
            set {
                this.aliquotaIvaField = value;
            }
        }
        
        public float sconto {
            get {
                return this.scontoField;
            }
            set {
                this.scontoField = value;
            }
        }
        
        public int numRate {
            get {
                return this.numRateField;
            }
            set {
                this.numRateField = value;
            }
        }
        
        /// <summary>
        /// Year, month and kilometres of a used vehicle are sent as strings exactly as the caller
        /// supplies them; a null one is left out of the XML.
        /// </summary>
        public string annoUsato {
            get {
                return this.annoUsatoField;
            }
            set {
                this.annoUsatoField = value;
            }
        }
        
        public string meseUsato {
            get {
                return this.meseUsatoField;
            }
            set {
                this.meseUsatoField = value;
            }
        }

        public string kmPercorsi {
            get {
                return this.kmPercorsiField;
            }
            set {
                this.kmPercorsiField = value;
            }
        }
        
        /// <summary>
        /// Written as an optionals wrapper holding one optional element per item. ToEnvelope always
        /// assigns an array, so the wrapper is present even when there are no items.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("optional", IsNullable=false)]
        public IdeafordstockRequestRequestOptional[] optionals {
            get {
                return this.optionalsField;
            }
            set {
                this.optionalsField = value;
            }
        }
    }

    /// <summary>
    /// One piece of optional equipment. ToEnvelope sets tipoOptional to "P" for a package and to
    /// "1" for anything else.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://temp/namespace/object/ideafordstock", AnonymousType=true)]
    public class IdeafordstockRequestRequestOptional {
        
        private string codiceCasaMadreField;
        
        private string descrizioneOptionalField;
        
        private float prezzoOptionalField;
        
        private byte tipoPrezzoField;
        
        private string tipoOptionalField;
        
        public string codiceCasaMadre {
            get {
                return this.codiceCasaMadreField;
            }
            set {
                this.codiceCasaMadreField = value;
            }
        }
        
        public string descrizioneOptional {
            get {
                return this.descrizioneOptionalField;
            }
            set {
                this.descrizioneOptionalField = value;
            }
        }
        
        public float prezzoOptional
        {
            get
            {
                return this.prezzoOptionalField;
            }
            set
            {
                this.prezzoOptionalField = value;
            }
        }

        public byte tipoPrezzo {
            get {
                return this.tipoPrezzoField;
            }
            set {
                this.tipoPrezzoField = value;
            }
        }
        
        public string tipoOptional {
            get {
                return this.tipoOptionalField;
            }
            set {
                this.tipoOptionalField = value;
            }
        }
    }
}
