/*
 * Stores and queries web form leads through an Entity Framework Core context, and decides at
 * insert time whether a new lead should be delivered at all. Reads use no-tracking queries, while
 * delete and delivery updates load a tracked entity so SaveChanges persists the change. InsertLead
 * hashes the lead content and compares it with recent leads from the same dealer, category and
 * sender to flag duplicates. It then runs a spam check and saves the lead in every case. The
 * status queries select leads by delivery state, and UpdateLeadDelivery writes back a status,
 * error text and date for one lead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Zalrador.Core.Data.DataDbContexts;
using Zalrador.Core.Data.Interfaces;
using Zalrador.Core.Data.Models;
using Zalrador.Core.Data.ModelsValidationAttributes;
using System.Security.Cryptography;
using System.Text;

namespace Zalrador.Core.Data.Providers
{
    public class FormLeadsProvider : IFormLeadsProvider
    {
        private FormLeadsDbContext _db;

        /// <summary>
        /// One hash instance per provider, reused by every InsertLead call.
        /// </summary>
        SHA256 _sha256 = SHA256.Create();

        public FormLeadsProvider(FormLeadsDbContext context)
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
        /// A dealer or category value of zero or less disables that filter; the date range includes
        /// both ends, and ordering by RequestDate gives skip/take paging a fixed date order.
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
            // Loaded with tracking so Remove can delete it; an unknown ID does nothing.
            FormLead lead = _db.FormLeads.FirstOrDefault(l => l.ID == ID);
            if (lead != null)
            {
                _db.Remove(lead);
                _db.SaveChanges();
            }
        }

        public IList<FormLead> GetUndeliveredLeads(int take = 50)
        {
            // Oldest request first, at most take rows.
            return _db.FormLeads.AsNoTracking()
                .Where(lead => lead.DeliveryStatus == (int)FormLeadDeliveryStatus.Undelivered)
                .OrderBy(l => l.RequestDate)
                .Take(take).ToList();
        }

        public IList<FormLead> GetProcessingLeadsOlderThan(int minutes = 30, int take = 50)
        {
            // Uses local time: with minutes = 30 at 12:00, only Processing leads requested at or
            // before 11:30 are returned.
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
            FormLeadContentData data = null;
            try
            {
                // Malformed JSON leaves data null, so hashing falls back to the raw content below.
                data = FormLeadContentData.BuildFromJson(lead.ContentData);
            }
            catch (Exception)
            {
                data = null;
            }
            // When the parsed modello_interesse field has text, only that field is hashed, so two
            // leads with the same dealer, category, sender and modello_interesse match even if
            // their other fields differ.
            string toHash = data != null && !string.IsNullOrWhiteSpace(data.modello_interesse) ? data.modello_interesse : lead.ContentData;
            // The hash is stored as uppercase hex byte pairs joined by hyphens, the same format
            // the query below compares with ContentDataHash.
            string hash = BitConverter.ToString(_sha256.ComputeHash(Encoding.UTF8.GetBytes(toHash)));

            // Only earlier leads that are undelivered, processing or delivered count as originals;
            // leads in any other status are ignored.
            var q = _db.FormLeads.Where(fl => fl.IDDealer == lead.IDDealer
                && fl.CategoryID == lead.CategoryID
                && fl.Sender == lead.Sender
                && fl.ContentDataHash == hash
                && (fl.DeliveryStatus == (int)FormLeadDeliveryStatus.Undelivered
                    || fl.DeliveryStatus == (int)FormLeadDeliveryStatus.Processing
                    || fl.DeliveryStatus == (int)FormLeadDeliveryStatus.Delivered));
            var q2 = q.Select(fl => new { fl.RequestDate, fl.ID })
                .OrderByDescending(v => v.RequestDate)
                .ToList();
            // The lead counts as new if there is no match or the latest match is more than 23
            // hours older. For example, a match at 10:00 and a new request at 08:00 the next day
            // (22 h) makes it a duplicate of that match's ID, while 10:30 the next day (24.5 h)
            // passes.
            if (q2.Count == 0 || (q2.Count > 0 && lead.RequestDate.Subtract(q2.Max(l => l.RequestDate)).TotalHours > 23))
            {
                lead.ContentDataHash = hash;
            }
            else
            {
                // The hash is stored in both branches so later inserts can match against this
                // lead.
                lead.ContentDataHash = hash;
                lead.DeliveryStatus = (int)FormLeadDeliveryStatus.PermanentFailure;
                lead.DeliveryError = string.Format("Duplicate of {0}", q2.First().ID);
            }

            // Duplicates skip the spam check.
            if (lead.DeliveryStatus != (int)FormLeadDeliveryStatus.PermanentFailure)
            {
                // Built with the field names url_referrer and email.
                SpamChecker spamChecker = new SpamChecker(null, new List<string>(new string[] { "url_referrer", "email" }), null);
                if (!spamChecker.IsValid<FormLeadContentData>(data)) // se è spam
                {
                    lead.DeliveryStatus = (int)FormLeadDeliveryStatus.PermanentFailure; //non lo inviamo al leap
                    lead.DeliveryError = "Marked as spam";
                }
            }
            // Duplicates and spam are still saved, with status PermanentFailure and a reason in
            // DeliveryError, so they are recorded but left out of the undelivered list.
            _db.FormLeads.Add(lead);
            _db.SaveChanges();

            return lead;
        }

        public void UpdateLead(FormLead lead)
        {
            // Update attaches the entity and marks every property modified, so leads read with no
            // tracking can be saved back whole.
            _db.FormLeads.Update(lead);
            _db.SaveChanges();
        }

        public void UpdateLeadDelivery(int ID, FormLeadDeliveryStatus deliveryStatus, string deliveryError, DateTime deliveryDate)
        {
            // A tracked load, so the field changes below are written by SaveChanges; an unknown ID
            // is ignored.
            FormLead lead = _db.FormLeads.FirstOrDefault(l => l.ID == ID);
            if (lead != null)
            {
                lead.DeliveryStatus = (int)deliveryStatus;
                lead.DeliveryError = deliveryError;
                lead.DeliveryDate = deliveryDate;
                _db.SaveChanges();
            }
        }
        public void UpdateLeadDelivery(int ID, FormLeadDeliveryStatus deliveryStatus, string deliveryError, int LEAPLeadDeliveryStatus, DateTime deliveryDate)
        {
            FormLead lead = _db.FormLeads.FirstOrDefault(l => l.ID == ID);
            if (lead != null)
            {
                lead.DeliveryStatus = (int)deliveryStatus;
                lead.DeliveryError = deliveryError;
                lead.DeliveryDate = deliveryDate;
                // Same as the overload above, plus Recipients records the extra status number
                // after a fixed prefix, replacing any previous value.
                lead.Recipients = "LEAP Delivery: " + LEAPLeadDeliveryStatus.ToString();
                _db.SaveChanges();
            }
        }
    }
}
