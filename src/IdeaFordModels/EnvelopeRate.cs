/*
 * Defines the XML shapes for the ideafordstockdurate SOAP call, following the same pattern as the
 * ideafordstock envelope but under its own namespace. EnvelopeRate is written with the root name
 * Envelope, so on the wire it looks like any SOAP envelope even though the class name differs. Its
 * Body holds either an IdeafordstockdurateRequest built by ToEnvelopeRate or a reply that
 * ToIdeaFordRateResponse turns into a list of durations, each with minimum, maximum and default
 * down-payment amounts. Unlike the quote request, this request carries no instalment count and no
 * down payment.
 */
using System;
using System.Xml.Serialization;

namespace Zalrador.Core.Data.IdeaFordModels
{
    /// <summary>
    /// The explicit "Envelope" name in XmlRoot matters: without it, the root element would be
    /// written and expected as EnvelopeRate instead of Envelope.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.xmlsoap.org/soap/envelope/", AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute("Envelope", Namespace="http://schemas.xmlsoap.org/soap/envelope/", IsNullable=false)]
    public class EnvelopeRate {
        
        private EnvelopeRateBody bodyField;
        
        public EnvelopeRateBody Body {
            get {
                return this.bodyField;
            }
            set {
                this.bodyField = value;
            }
        }
    }

    /// <summary>
    /// As with the quote body, a null member is left out when writing, so only the member that is
    /// set appears in the XML.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.xmlsoap.org/soap/envelope/", AnonymousType=true)]
    public class EnvelopeRateBody {
        
        private IdeafordstockdurateRequest ideafordstockdurateRequestField;
        
        private IdeafordstockdurateRequestResponse ideafordstockdurateRequestResponseField;

        /// <summary>
        /// Qualified with the ideafordstockdurate namespace, which differs from the quote call's
        /// namespace; an element in the other namespace does not match this property.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://temp/namespace/object/ideafordstockdurate")]
        public IdeafordstockdurateRequest IdeafordstockdurateRequest {
            get {
                return this.ideafordstockdurateRequestField;
            }
            set {
                this.ideafordstockdurateRequestField = value;
            }
        }
        
        /// <summary>
        /// Reply side. When this element is missing or does not match, the property stays null and
        /// ToIdeaFordRateResponse falls back to error code 1 with an empty list.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://temp/namespace/object/ideafordstockdurate")]
        public IdeafordstockdurateRequestResponse IdeafordstockdurateRequestResponse {
            get {
                return this.ideafordstockdurateRequestResponseField;
            }
            set {
                this.ideafordstockdurateRequestResponseField = value;
            }
        }
    }

    /// <summary>
    /// Wrapper whose single request child carries the vehicle data.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://temp/namespace/object/ideafordstockdurate", AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://temp/namespace/object/ideafordstockdurate", IsNullable=false)]
    public class IdeafordstockdurateRequest {
        
        private IdeafordstockdurateRequestRequest requestField;
        
        public IdeafordstockdurateRequestRequest request {
            get {
                return this.requestField;
            }
            set {
                this.requestField = value;
            }
        }
    }

    /// <summary>
    /// Vehicle and price data for the duration query. Elements go out in property declaration
    /// order, which here matches the field order. There is no numRate or importoAnticipo member, so
    /// neither value can be sent in this call.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://temp/namespace/object/ideafordstockdurate", AnonymousType=true)]
    public class IdeafordstockdurateRequestRequest {
        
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
        
        private string annoUsatoField;
        
        private string meseUsatoField;
        
        private string kmPercorsiField;
        
        private IdeafordstockdurateRequestRequestOptional[] optionalsField;
        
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
        /// Sent as an xs:date, so the time of day is dropped.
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
        /// A float, so only about seven significant digits survive the cast in ToEnvelopeRate.
        /// </summary>
        public float prezzoVeicolo {
            get {
                return this.prezzoVeicoloField;
            }
            set {
                this.prezzoVeicoloField = value;
            }
        }
        
        /// <summary>
        /// A byte; an out-of-range value cast into it keeps only its low 8 bits.
        /// </summary>
        public byte tipoPrezzo {
            get {
                return this.tipoPrezzoField;
            }
            set {
                this.tipoPrezzoField = value;
            }
        }
        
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
        /// IsNullable is true here, unlike in the quote request, so a null entry in the array is
        /// written as an optional element marked xsi:nil. ToEnvelopeRate leaves the array null when
        /// there are no optionals, and a null array writes no optionals element at all.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("optional", IsNullable=true)]
        public IdeafordstockdurateRequestRequestOptional[] optionals {
            get {
                return this.optionalsField;
            }
            set {
                this.optionalsField = value;
            }
        }
    }

    /// <summary>
    /// One optional item; ToEnvelopeRate sets tipoOptional to "P" for a package and to "1"
    /// otherwise.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://temp/namespace/object/ideafordstockdurate", AnonymousType=true)]
    public class IdeafordstockdurateRequestRequestOptional {
        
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
        
        public float prezzoOptional {
            get {
                return this.prezzoOptionalField;
            }
            set {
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
