/*
 * A flat record of make, model group and family, body style, model and version codes, an order
 * value, and registration start and end numbers. All of them are plain settable properties with no
 * logic.
 */
namespace Zalrador.Core.Data.Interfaces
{
    public class InfocarFamilies
    {
        public int MakeCode { get; set; } 
        public string MakeDescription { get; set; } 
        public string ModelGroup { get; set; } 
        public string ModelFamily { get; set; } 
        public float ModelCode { get; set; } 
        public string BodyStyleCode { get; set; } 
        public string BodyStyleDescription { get; set; } 
        public float YearXX { get; set; } 
        public int Order { get; set; } 
        public float VersionCode { get; set; } 
        public float RegistrationStartN { get; set; } 
        public float RegistrationEndN { get; set; } 
    }
}
