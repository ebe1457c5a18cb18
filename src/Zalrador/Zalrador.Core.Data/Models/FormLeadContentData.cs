/*
 * Holds the fields of a lead's JSON content. BuildFromJson fills the properties whose names match
 * the JSON keys, so any key missing from the text leaves its property null.
 */
using Newtonsoft.Json;

namespace Zalrador.Core.Data.Models
{
    public class FormLeadContentData
    {
        public static FormLeadContentData BuildFromJson(string serializedData)
        {
            return JsonConvert.DeserializeObject<FormLeadContentData>(serializedData);
        }

        public string modello_interesse { get; set; }
        public string nome { get; set; }
        public string cognome { get; set; }
        public string email { get; set; }
        public string telefono { get; set; }
        public string note { get; set; }
        public string url_referrer { get; set; }
    }
}
