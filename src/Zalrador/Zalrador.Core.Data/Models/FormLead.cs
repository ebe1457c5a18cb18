/*
 * Holds one submitted form lead with its request details and its content as a single string with a
 * separate hash field. The delivery fields record the outcome of sending it.
 */
using System;

namespace Zalrador.Core.Data.Models
{
    public class FormLead
    {
        public int ID { get; set; }

        public int IDDealer { get; set; }

        public int CategoryID { get; set; }

        public DateTime RequestDate { get; set; }

        public string RequestIP { get; set; }

        public string Sender { get; set; }

        public string Recipients { get; set; }

        public string Url { get; set; }

        public string ContentData { get; set; }

        public string ContentDataHash { get; set; }

        public string ContextSource { get; set; }

        /// <summary>
        /// DeliveryStatus is a plain int that defaults to 0, while DeliveryDate is nullable and
        /// stays null until it is set.
        /// </summary>
        public int DeliveryStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public string DeliveryError { get; set; }

        /// <summary>
        /// Builds a one-line summary from five fields only, leaving out the request and delivery
        /// data. For IDDealer 12 and CategoryID 3 the text starts "IDDealer 12 - CategoryID 3 -
        /// Sender", and a null Sender, Url or ContentData is rendered as empty text by
        /// string.Format.
        /// </summary>
        public override string ToString()
        {
            return string.Format("IDDealer {0} - CategoryID {1} - Sender {2} - Url {3} - ContentData {4}", IDDealer, CategoryID, Sender, Url, ContentData);
        }
    }
}
