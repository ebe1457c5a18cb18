/*
 * Stores and queries form leads through a separate context, with the same reads and deletes as the
 * other form-lead provider and two differences in behaviour. InsertLead hashes the whole content
 * and, on an exact match from the same dealer, category and sender, returns the lead without
 * saving it rather than storing it as failed. Delivery errors are kept in DeliveryError as a JSON
 * list of ErrorDetail entries, with each new report appended and the list capped at ten. The
 * overload that takes an extra status number discards that number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Zalrador.Core.Data.DataDbContexts;
using Zalrador.Core.Data.Interfaces;
using Zalrador.Core.Data.Models;
using System.Security.Cryptography;
using System.Text;

namespace Zalrador.Core.Data.Providers
{
    public class FormLeadsTriumphProvider : IFormLeadsProvider
    {
        private FormLeadsTriumphDbContext _db;

        /// <summary>
        /// One hash instance per provider, reused by every InsertLead call.
        /// </summary>
        SHA256 _sha256 = SHA256.Create();

        public FormLeadsTriumphProvider(FormLeadsTriumphDbContext context)
        {
            _db = context;
        }

        public string GetOriginalConnectionString()
        {
            return _db.Database.GetDbConnection().ConnectionString;
        }

        public FormLead GetLead(int ID)
        {
            return _db.FormLeads.AsNoTracking().FirstOrDefault(lead => lead.ID == ID);
        }

        /// <summary>
        /// Zero or negative dealer and category values disable those filters; the date range
        /// includes both ends, and results are ordered by request date for skip/take paging.
        /// </summary>
        public IList<FormLead> GetLeads(DateTime from, DateTime to, int IDDealer = -1, int CategoryID = -1, int skip = 0, int take = 50)
        {
            IQueryable<FormLead> query = _db.FormLeads.AsNoTracking();
            if (IDDealer > 0)
                query = query.Where(lead => lead.IDDealer == IDDealer);
            if (CategoryID > 0)
                query = query.Where(lead => lead.CategoryID == CategoryID);
            query = query.Where(lead => lead.RequestDate >= from && lead.RequestDate <= to);
            return query.OrderBy(l => l.RequestDate).Skip(skip).Take(take).ToList();
        }

        public void DeleteLead(int ID)
        {
            // A tracked load so Remove can delete it; an unknown ID does nothing.
            FormLead lead = _db.FormLeads.FirstOrDefault(l => l.ID == ID);
            if (lead != null)
            {
                _db.Remove(lead);
                _db.SaveChanges();
            }
        }

        public IList<FormLead> GetUndeliveredLeads(int take = 50)
        {
            return _db.FormLeads.AsNoTracking()
                .Where(lead => lead.DeliveryStatus == (int)FormLeadDeliveryStatus.Undelivered)
                .OrderBy(l => l.RequestDate)
                .Take(take).ToList();
        }

        public IList<FormLead> GetProcessingLeadsOlderThan(int minutes = 30, int take = 50)
        {
            // Local-time cutoff: with minutes = 30 at 12:00, Processing leads requested at or
            // before 11:30 qualify.
            DateTime olderThan = DateTime.Now.AddMinutes(-minutes);
            return _db.FormLeads.AsNoTracking()
                .Where(lead => lead.DeliveryStatus == (int)FormLeadDeliveryStatus.Processing && lead.RequestDate <= olderThan)
                .OrderBy(l => l.RequestDate)
                .Take(take).ToList();
        }

        public int GetCountUndeliveredLeads()
        {
            return _db.FormLeads.AsNoTracking()
                .Where(lead => lead.DeliveryStatus == (int)FormLeadDeliveryStatus.Undelivered).Count();
        }

        public FormLead InsertLead(FormLead lead)
        {
            // The full raw content is hashed, as uppercase hex byte pairs joined by hyphens.
            string hash = BitConverter.ToString(_sha256.ComputeHash(Encoding.UTF8.GetBytes(lead.ContentData)));

            // Matches any earlier lead with the same dealer, category, sender and hash, whatever
            // its delivery status.
            var q = _db.FormLeads.Where(fl => fl.IDDealer == lead.IDDealer
                && fl.CategoryID == lead.CategoryID
                && fl.Sender == lead.Sender
                && fl.ContentDataHash == hash).Select(fl => fl.RequestDate);
            var q2 = q.ToList();
            // The lead is saved only when there is no match or the latest match is more than 1 ms
            // older; a resubmission with the same RequestDate is returned to the caller with no
            // row stored.
            if (q2.Count == 0 || (q2.Count > 0 && lead.RequestDate.Subtract(q2.Max()).TotalMilliseconds > 1))
            {
                lead.ContentDataHash = hash;
                _db.FormLeads.Add(lead);
                _db.SaveChanges();
            }

            return lead;
        }

        public void UpdateLead(FormLead lead)
        {
            // Update marks every property modified, so leads read with no tracking can be saved
            // back whole.
            _db.FormLeads.Update(lead);
            _db.SaveChanges();
        }

        public void UpdateLeadDelivery(int ID, FormLeadDeliveryStatus deliveryStatus, string deliveryError, DateTime deliveryDate)
        {
            FormLead lead = _db.FormLeads.FirstOrDefault(l => l.ID == ID);
            if (lead != null)
            {
                lead.DeliveryStatus = (int)deliveryStatus;
                // Stored DeliveryError must be a JSON array of ErrorDetail, and a new
                // deliveryError must be a JSON object holding one ErrorDetail.
                if (!string.IsNullOrWhiteSpace(lead.DeliveryError))
                {
                    List<ErrorDetail> errorDetails = JsonConvert.DeserializeObject<List<ErrorDetail>>(lead.DeliveryError);
                    // The last nine stored entries are kept and the new one is appended: with 12
                    // stored, 3 are skipped and 10 remain. A blank deliveryError leaves the stored
                    // list as it is.
                    if (!string.IsNullOrWhiteSpace(deliveryError))
                    {
                        // tengo gli errori tra 0 e 9.
                        errorDetails = errorDetails.Skip(Math.Max(0, errorDetails.Count() - 9)).ToList();
                        errorDetails.Add(JsonConvert.DeserializeObject<ErrorDetail>(deliveryError));
                        lead.DeliveryError = JsonConvert.SerializeObject(errorDetails);
                    }
                }
                else if (!string.IsNullOrWhiteSpace(deliveryError))
                {
                    // With no stored errors, the new one starts a single-entry list; if both are
                    // blank, DeliveryError is left unchanged.
                    lead.DeliveryError = JsonConvert.SerializeObject(new List<ErrorDetail>()
                    {
                        JsonConvert.DeserializeObject<ErrorDetail>(deliveryError)
                    });
                }

                // Status and date are written even when no error text is given.
                lead.DeliveryDate = deliveryDate;
                _db.SaveChanges();
            }
        }

        public void UpdateLeadDelivery(int ID, FormLeadDeliveryStatus deliveryStatus, string deliveryError, int LEAPLeadDeliveryStatus, DateTime deliveryDate)
        {
            // The extra status number is ignored here.
            UpdateLeadDelivery(ID, deliveryStatus, deliveryError, deliveryDate);
        }
    }
}
