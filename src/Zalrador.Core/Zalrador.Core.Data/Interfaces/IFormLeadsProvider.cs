using Zalrador.Core.Data.Models;
using System;
using System.Collections.Generic;

namespace Zalrador.Core.Data.Interfaces
{
    public interface IFormLeadsProvider
    {
        void DeleteLead(int ID);

        FormLead GetLead(int ID);

        /// <summary>
        /// Get Undelivered Leads
        /// </summary>
        /// <param name="take">Limit Count</param>
        /// <returns></returns>
        IList<FormLead> GetUndeliveredLeads(int take = 50);

        /// <summary>
        /// Get Processing Leads
        /// </summary>
        /// <param name="minutes">Minutes Older Than From Now</param>
        /// <param name="take">Limit Count</param>
        /// <returns></returns>
        IList<FormLead> GetProcessingLeadsOlderThan(int minutes = 30, int take = 50);

        /// <summary>
        /// Takes no limit, unlike GetUndeliveredLeads, which returns at most take leads (50 by
        /// default).
        /// </summary>
        int GetCountUndeliveredLeads();

        string GetOriginalConnectionString();

        FormLead InsertLead(FormLead lead);

        void UpdateLead(FormLead lead);

        /// <summary>
        /// This overload has no LEAP status. The one below adds it as a plain int, separate from
        /// the FormLeadDeliveryStatus enum.
        /// </summary>
        void UpdateLeadDelivery(int ID, FormLeadDeliveryStatus deliveryStatus, string deliveryError, DateTime deliveryDate);

        void UpdateLeadDelivery(int ID, FormLeadDeliveryStatus deliveryStatus, string deliveryError, int LEAPLeadDeliveryStatus, DateTime deliveryDate);
    }
}
