/*
 * Holds four strings, IDCampaign, IDSubChannel, Subject and IDLeap, with no logic.
 */
namespace Zalrador.Core.Data.Models
{
    public class FormLeadFordCampaigns
    {
        public string IDCampaign { get; set; }

        public string IDSubChannel { get; set; }

        public string Subject { get; set; }

        public string IDLeap { get; set; }
    }
}
