/*
 * Defines two JSON-bound form payloads, a lead content payload and a booking payload. Each is
 * built from a JSON string by its static BuildFromJson and turned back into JSON by its ToString,
 * so the two calls round-trip the same set of properties. The data annotation attributes state the
 * rules: required fields, length bounds, an email format and a digits-only pattern. Neither class
 * checks those rules itself, so they apply only when a caller runs a validator such as
 * Validator.TryValidateObject over the object.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Zalrador.Core.Data.Models
{
    public class FormLeadTriumphContentData
    {        
        /// <summary>
        /// The public parameterless constructor lets JsonConvert create the instance and then set
        /// each property from the matching JSON key.
        /// </summary>
        public FormLeadTriumphContentData()
        {
        }

        /// <summary>
        /// Deserializes with default settings, so JSON keys without a matching property are ignored
        /// and absent keys leave their property at its default. No validation attribute is
        /// evaluated at this point.
        /// </summary>
        public static FormLeadTriumphContentData BuildFromJson(string serializedData)
        {
            return JsonConvert.DeserializeObject<FormLeadTriumphContentData>(serializedData);
        }

        /// <summary>
        /// Required rejects null and, by default, empty or whitespace-only strings. The MaxLength
        /// checks that follow let null through, so only Required makes a field mandatory.
        /// </summary>
        [Required]
        public string sobject_form { get; set; }
        [Required]
        [MaxLength(100)]
        public string modello_interesse { get; set; }
        [Required]
        [MaxLength(50)]
        public string nome { get; set; }
        [Required]
        [MaxLength(80)]
        public string cognome { get; set; }
        [MaxLength(15)]
        public string data_nascita { get; set; }
        /// <summary>
        /// EmailAddress lets a null value pass, so it is Required that forces the field to be
        /// present.
        /// </summary>
        [Required]
        [EmailAddress]
        [MaxLength(100)]
        public string email { get; set; }
        /// <summary>
        /// A present value must be 9 to 25 characters long: an 8-character number fails MinLength,
        /// and a 26-character one fails MaxLength.
        /// </summary>
        [Required]
        [MaxLength(25)]
        [MinLength(9)]
        public string telefono { get; set; }
        [Required]
        [MaxLength(500)]
        public string note { get; set; }
        [MaxLength(500)]
        public string extra_note { get; set; }
        [MaxLength(30)]
        public string preferenza_data { get; set; }
        [MaxLength(10)]
        public string preferenza_orario { get; set; }
        /// <summary>
        /// RegularExpression must match the whole value, so "2019" passes and "2019a" fails. An
        /// empty or null value passes this check and is capped at 10 characters by MaxLength.
        /// </summary>
        [MaxLength(10)]
        [RegularExpression("\\d+")]
        public string veicolo_posseduto_anno { get; set; }
        [MaxLength(50)]
        public string veicolo_posseduto_brand { get; set; }
        [MaxLength(50)]
        public string veicolo_posseduto_km { get; set; }
        [MaxLength(80)]
        public string veicolo_posseduto_modello { get; set; }
        [MaxLength(10)]
        public string veicolo_posseduto_targa { get; set; }
        public string url_referrer { get; set; }
        /// <summary>
        /// These flag fields accept any text of up to three characters, and no allowed set of
        /// values is enforced.
        /// </summary>
        [MaxLength(3)]
        public string moto_sostitutiva { get; set; }
        [MaxLength(3)]
        public string lavaggio { get; set; }
        [MaxLength(3)]
        public string finanziamento { get; set; }
        [MaxLength(3)]
        public string assicurazione { get; set; }
        [MaxLength(3)]
        public string permuta { get; set; }
        [MaxLength(3)]
        public string testride { get; set; }
        /// <summary>
        /// The numeric fields are nullable, so a key missing from the JSON leaves null rather than
        /// 0.
        /// </summary>
        public double? anticipo { get; set; }
        public int? nrate { get; set; }
        public string tipologia_interesse { get; set; }
        public string intervento_assistenza { get; set; }
        public string versione_interesse { get; set; }
        /// <summary>
        /// This consent field is the only one in the group marked Required, while privacy_marketing
        /// may be left out.
        /// </summary>
        [Required]
        [MaxLength(3)]
        public string privacy_servizio { get; set; }
        [MaxLength(3)]
        public string privacy_marketing { get; set; }
        public string dealer { get; set; }
        public double? prezzo { get; set; }
        public string promozioneFinanziamento { get; set; }
        public string rataMensile { get; set; }
        public string taeg { get; set; }
        public string tan { get; set; }
        public string sede { get; set; }

        /// <summary>
        /// Serializes every property with default settings, so null properties appear as JSON
        /// nulls, and the output can be fed back to BuildFromJson.
        /// </summary>
        public override string ToString()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }

    /// <summary>
    /// The booking payload follows the same build, serialize and validate-by-caller pattern as the
    /// content payload, with its own field rules.
    /// </summary>
    public class FormLeadTriumphBookingData
    {
        public FormLeadTriumphBookingData()
        {
        }

        public static FormLeadTriumphBookingData BuildFromJson(string serializedData)
        {
            return JsonConvert.DeserializeObject<FormLeadTriumphBookingData>(serializedData);
        }

        [Required]
        [MaxLength(50)]
        public string booking_nome { get; set; }
        [Required]
        [MaxLength(80)]
        public string booking_cognome { get; set; }
        [Required]
        [EmailAddress]
        [MaxLength(100)]
        public string booking_email { get; set; }
        [Required]
        [MaxLength(25)]
        [MinLength(9)]
        public string booking_telefono { get; set; }
        [Required]
        [MaxLength(100)]
        public string booking_indirizzo { get; set; }
        [Required]
        [MaxLength(50)]
        public string booking_citta { get; set; }
        /// <summary>
        /// booking_cap has only a five-character upper bound and booking_provincia a two-character
        /// one, so shorter values still pass.
        /// </summary>
        [Required]
        [MaxLength(5)]
        public string booking_cap { get; set; }
        [Required]
        [MaxLength(2)]
        public string booking_provincia { get; set; }
        [MaxLength(200)]
        public string booking_note { get; set; }
        /// <summary>
        /// All three consent fields from here on are Required and at most three characters long,
        /// while the marketing consent below them is optional.
        /// </summary>
        [Required]
        [MaxLength(3)]
        public string condizioni_generali_prenotazione { get; set; }
        [Required]
        [MaxLength(3)]
        public string booking_condizioni_generali_prenotazione_specifiche { get; set; }
        [Required]
        [MaxLength(3)]
        public string booking_privacy_servizio { get; set; }
        [MaxLength(3)]
        public string booking_privacy_marketing { get; set; }
        [MaxLength(200)]
        public string url_referrer { get; set; }
        [MaxLength(200)]
        public string booking_vehicle { get; set; }
        [MaxLength(20)]
        public string booking_price { get; set; }
        [MaxLength(200)]
        public string booking_url { get; set; }
        [MaxLength(50)]
        public string booking_vehicleuid { get; set; }

        /// <summary>
        /// Produces the full JSON form of the booking, including nulls, in the shape BuildFromJson
        /// reads.
        /// </summary>
        public override string ToString()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }
}
