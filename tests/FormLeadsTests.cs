/*
 * Tests two lead providers, FormLeadsProvider and FormLeadsTriumphProvider, each on a fresh TestDb
 * database that is disposed at the end of the test. InsertLead is where incoming form content is
 * turned into a content hash, checked for duplicates and spam, and given a delivery status. Across
 * these tests, 0 is still to deliver, 1 delivered, 2 failed and 3 is what
 * GetProcessingLeadsOlderThan picks up. The query methods then filter the stored leads by date,
 * dealer and category, page them, and count or update them. The two providers differ in what they
 * hash and in how they treat repeated content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Xunit;
using Zalrador.Core.Data.DataDbContexts;
using Zalrador.Core.Data.Interfaces;
using Zalrador.Core.Data.Models;
using Zalrador.Core.Data.Providers;

namespace Zalrador.Core.Data.Tests
{
    public class FormLeadsTests
    {
        /// <summary>
        /// Builds an unsaved lead in category 1 with dealer 7, status 0 and a fixed sender by
        /// default. Each test overrides only the one field it is probing, so a dealer, sender or
        /// category difference isolates a single matching rule.
        /// </summary>
        private static FormLead Lead(string content, DateTime requestDate, int dealer = 7, int deliveryStatus = 0, string sender = "anna@example.com")
        {
            return new FormLead { IDDealer = dealer, CategoryID = 1, Sender = sender, ContentData = content, RequestDate = requestDate, DeliveryStatus = deliveryStatus };
        }

        /// <summary>
        /// Reproduces the stored ContentDataHash format: SHA-256 over the UTF-8 bytes, rendered by
        /// BitConverter.ToString as uppercase hex pairs joined by dashes.
        /// </summary>
        private static string Hash(string text)
        {
            return BitConverter.ToString(SHA256.HashData(Encoding.UTF8.GetBytes(text)));
        }

        /// <summary>
        /// The Ford provider hashes only the modello_interesse value, so the "nome" field leaves
        /// the hash unchanged. A lead that passes every check is stored with status 0 and no error.
        /// </summary>
        [Fact]
        public void FordInsertLeadStoresTheLeadHashedOnTheModelOfInterest()
        {
            using (var db = new TestDb())
            {
                var provider = new FormLeadsProvider(db.Create<FormLeadsDbContext>());

                var lead = provider.InsertLead(Lead("{\"modello_interesse\":\"Puma\",\"nome\":\"Anna\"}", DateTime.Now));

                // The row is read back through GetLead so that the persisted values are checked,
                // not the object InsertLead returned.
                FormLead stored = provider.GetLead(lead.ID);
                Assert.Equal(0, stored.DeliveryStatus);
                Assert.Null(stored.DeliveryError);
                Assert.Equal(Hash("Puma"), stored.ContentDataHash);
            }
        }

        /// <summary>
        /// All leads are three days in the past, so every time stays before now. A duplicate needs
        /// the same dealer, the same sender and the same hash as an earlier lead that has not
        /// failed, inside the window.
        /// </summary>
        [Fact]
        public void FordInsertLeadMarksDuplicatesWithin23HoursOfAPendingOne()
        {
            using (var db = new TestDb())
            {
                var provider = new FormLeadsProvider(db.Create<FormLeadsDbContext>());
                DateTime start = DateTime.Now.AddDays(-3);
                string content = "{\"modello_interesse\":\"Kuga\"}";

                var first = provider.InsertLead(Lead(content, start));
                // The extra "note" field changes the content but not the hash, because only the
                // model value is hashed, so this lead matches the first one 22 hours earlier.
                var again = provider.InsertLead(Lead("{\"modello_interesse\":\"Kuga\",\"note\":\"again\"}", start.AddHours(22)));
                var otherDealer = provider.InsertLead(Lead(content, start.AddHours(22), dealer: 8));
                var otherSender = provider.InsertLead(Lead(content, start.AddHours(22), sender: "bob@example.com"));
                // At +46 hours the first lead is 46 hours older. The "again" lead is 24 hours
                // older and has status 2, so neither counts as an original and this lead stays at
                // 0.
                var dayLater = provider.InsertLead(Lead(content, start.AddHours(46)));

                // A duplicate is stored as failed (2), with an error that names the ID of the
                // original lead.
                Assert.Equal(2, again.DeliveryStatus);
                Assert.Equal("Duplicate of " + first.ID, again.DeliveryError);
                Assert.Equal(0, otherDealer.DeliveryStatus);
                Assert.Equal(0, otherSender.DeliveryStatus);
                Assert.Equal(0, dayLater.DeliveryStatus);
            }
        }

        /// <summary>
        /// The earlier lead has the same content and comes one hour before, but its status is 2.
        /// Failed leads are skipped as originals, so the new lead keeps status 0.
        /// </summary>
        [Fact]
        public void FordInsertLeadIgnoresFailedLeadsWhenLookingForDuplicates()
        {
            using (var db = new TestDb())
            {
                var provider = new FormLeadsProvider(db.Create<FormLeadsDbContext>());
                string content = "{\"modello_interesse\":\"Focus\"}";
                provider.InsertLead(Lead(content, DateTime.Now.AddHours(-1), deliveryStatus: 2));

                Assert.Equal(0, provider.InsertLead(Lead(content, DateTime.Now)).DeliveryStatus);
            }
        }

        [Fact]
        public void FordInsertLeadMarksSpamOutsideUrlReferrerAndEmail()
        {
            using (var db = new TestDb())
            {
                var provider = new FormLeadsProvider(db.Create<FormLeadsDbContext>());

                var spam = provider.InsertLead(Lead("{\"modello_interesse\":\"Puma\",\"note\":\"visit http://spam.example\"}", DateTime.Now));
                var clean = provider.InsertLead(Lead("{\"modello_interesse\":\"Fiesta\",\"email\":\"a@b.it\",\"url_referrer\":\"https://dealer.example/puma\"}", DateTime.Now));

                Assert.Equal(2, spam.DeliveryStatus);
                Assert.Equal("Marked as spam", spam.DeliveryError);
                Assert.Equal(0, clean.DeliveryStatus);
            }
        }

        /// <summary>
        /// Content that is not JSON is still accepted, and the whole string is hashed because there
        /// is no model field to extract.
        /// </summary>
        [Fact]
        public void FordInsertLeadStoresContentThatIsNotJsonHashedWhole()
        {
            using (var db = new TestDb())
            {
                var provider = new FormLeadsProvider(db.Create<FormLeadsDbContext>());

                var lead = provider.InsertLead(Lead("not json at all", DateTime.Now));

                Assert.Equal(0, lead.DeliveryStatus);
                Assert.Equal(Hash("not json at all"), provider.GetLead(lead.ID).ContentDataHash);
            }
        }

        /// <summary>
        /// Five leads are seeded. Three belong to dealer 7 and category 1: one pending two days
        /// old, and two with status 3 that are two hours and five minutes old. One belongs to
        /// dealer 8, and one to category 2.
        /// </summary>
        [Fact]
        public void FordLeadQueriesAndUpdates()
        {
            using (var db = new TestDb())
            {
                var provider = new FormLeadsProvider(db.Create<FormLeadsDbContext>());
                DateTime now = DateTime.Now;
                var undelivered = provider.InsertLead(Lead("{\"modello_interesse\":\"A\"}", now.AddDays(-2)));
                var processingOld = provider.InsertLead(Lead("{\"modello_interesse\":\"B\"}", now.AddHours(-2), deliveryStatus: 3));
                var processingNew = provider.InsertLead(Lead("{\"modello_interesse\":\"C\"}", now.AddMinutes(-5), deliveryStatus: 3));
                var otherDealer = provider.InsertLead(Lead("{\"modello_interesse\":\"D\"}", now.AddHours(-1), dealer: 8));
                var wrongCategory = Lead("{\"modello_interesse\":\"E\"}", now.AddHours(-1));
                wrongCategory.CategoryID = 2;
                provider.InsertLead(wrongCategory);

                // With a dealer and a category, the three-day range returns the three matching
                // leads. IDs are sorted so the test does not depend on the order the query returns
                // them in.
                Assert.Equal(new[] { undelivered.ID, processingOld.ID, processingNew.ID },
                    provider.GetLeads(now.AddDays(-3), now, 7, 1).Select(l => l.ID).OrderBy(id => id));
                // Narrowing the range to one day drops the two-day-old pending lead.
                Assert.Equal(new[] { processingOld.ID, processingNew.ID }, provider.GetLeads(now.AddDays(-1), now, 7, 1).Select(l => l.ID).OrderBy(id => id));
                // Without a dealer or category, all five leads match, skipping 3 leaves 2, and
                // take 1 returns one.
                Assert.Equal(5, provider.GetLeads(now.AddDays(-3), now).Count);
                Assert.Equal(2, provider.GetLeads(now.AddDays(-3), now, skip: 3).Count);
                Assert.Single(provider.GetLeads(now.AddDays(-3), now, take: 1));
                // The undelivered count covers status 0 in any dealer or category: the pending
                // lead, the dealer-8 lead and the category-2 lead. The two status-3 leads are not
                // counted.
                Assert.Equal(3, provider.GetCountUndeliveredLeads());
                Assert.Equal(3, provider.GetUndeliveredLeads().Count);
                // At a threshold of 30, the status-3 lead that is two hours old qualifies and the
                // one that is five minutes old does not.
                Assert.Equal(new[] { processingOld.ID }, provider.GetProcessingLeadsOlderThan(30).Select(l => l.ID));

                // The overload without a number sets Delivered, stored as 1. The one with a number
                // sets PermanentFailure (2) plus the error, and writes the number into Recipients
                // as "LEAP Delivery: 4".
                provider.UpdateLeadDelivery(undelivered.ID, FormLeadDeliveryStatus.Delivered, null, now);
                provider.UpdateLeadDelivery(otherDealer.ID, FormLeadDeliveryStatus.PermanentFailure, "refused", 4, now);
                Assert.Equal(1, provider.GetLead(undelivered.ID).DeliveryStatus);
                FormLead failed = provider.GetLead(otherDealer.ID);
                Assert.Equal(2, failed.DeliveryStatus);
                Assert.Equal("refused", failed.DeliveryError);
                Assert.Equal("LEAP Delivery: 4", failed.Recipients);
                // After those two updates, only the category-2 lead is still at status 0, so the
                // count drops from 3 to 1.
                Assert.Equal(1, provider.GetCountUndeliveredLeads());

                failed.Url = "https://dealer.example/contact";
                // The entity was loaded by the first provider's context, so this checks that
                // UpdateLead persists an object its own context never tracked.
                new FormLeadsProvider(db.Create<FormLeadsDbContext>()).UpdateLead(failed); // a new request, a new context
                Assert.Equal("https://dealer.example/contact", provider.GetLead(otherDealer.ID).Url);

                // After a delete, GetLead returns null for the missing ID rather than throwing.
                provider.DeleteLead(processingNew.ID);
                Assert.Null(provider.GetLead(processingNew.ID));
                Assert.Equal(db.ConnectionString, provider.GetOriginalConnectionString());
            }
        }

        /// <summary>
        /// The newer lead is inserted first, so ID order is the reverse of date order. If skip 0
        /// returns the older lead, the leads are sorted by RequestDate ascending before the page is
        /// cut, not by insertion.
        /// </summary>
        private static void PagesFollowTheRequestDate(IFormLeadsProvider provider, Func<DateTime, DateTime, int, int, IList<FormLead>> getLeads)
        {
            DateTime now = DateTime.Now;
            var newer = provider.InsertLead(Lead("{\"n\":1}", now.AddMinutes(-40)));
            var older = provider.InsertLead(Lead("{\"n\":2}", now.AddHours(-3)));

            Assert.Equal(older.ID, getLeads(now.AddDays(-1), now, 0, 1).Single().ID);
            Assert.Equal(newer.ID, getLeads(now.AddDays(-1), now, 1, 1).Single().ID);
        }

        /// <summary>
        /// The same paging check runs for both providers, each on its own database.
        /// </summary>
        [Fact]
        public void LeadPagesAreCutAfterOrderingByDate()
        {
            using (var ford = new TestDb())
            using (var triumph = new TestDb())
            {
                var fordLeads = new FormLeadsProvider(ford.Create<FormLeadsDbContext>());
                PagesFollowTheRequestDate(fordLeads, (from, to, skip, take) => fordLeads.GetLeads(from, to, skip: skip, take: take));
                var triumphLeads = new FormLeadsTriumphProvider(triumph.Create<FormLeadsTriumphDbContext>());
                PagesFollowTheRequestDate(triumphLeads, (from, to, skip, take) => triumphLeads.GetLeads(from, to, skip: skip, take: take));
            }
        }

        /// <summary>
        /// The Triumph provider hashes the whole content string, not the model value. It stores a
        /// second lead with the same content and the exact same RequestDate only once.
        /// </summary>
        [Fact]
        public void TriumphInsertLeadStoresTheSameContentAtTheSameTimeOnce()
        {
            using (var db = new TestDb())
            {
                var provider = new FormLeadsTriumphProvider(db.Create<FormLeadsTriumphDbContext>());
                DateTime when = DateTime.Now.AddMinutes(-1);
                string content = "{\"modello_interesse\":\"Speed 400\"}";

                var first = provider.InsertLead(Lead(content, when));
                var second = provider.InsertLead(Lead(content, when));
                var later = provider.InsertLead(Lead(content, when.AddSeconds(30)));

                Assert.Equal(Hash(content), provider.GetLead(first.ID).ContentDataHash);
                // The rejected repeat comes back with ID 0. The copy 30 seconds later gets an ID,
                // so the range holds two rows.
                Assert.Equal(0, second.ID);
                Assert.NotEqual(0, later.ID);
                Assert.Equal(2, provider.GetLeads(when.AddDays(-1), DateTime.Now).Count);
            }
        }

        /// <summary>
        /// Of the three leads, only the status-3 lead that is an hour old is returned. The status-3
        /// lead that is a minute old and the status-0 lead that is an hour old are left out.
        /// </summary>
        [Fact]
        public void TriumphGetProcessingLeadsOlderThanFiltersTheAgeAfterReading()
        {
            using (var db = new TestDb())
            {
                var provider = new FormLeadsTriumphProvider(db.Create<FormLeadsTriumphDbContext>());
                var old = provider.InsertLead(Lead("{\"n\":1}", DateTime.Now.AddHours(-1), deliveryStatus: 3));
                provider.InsertLead(Lead("{\"n\":2}", DateTime.Now.AddMinutes(-1), deliveryStatus: 3));
                provider.InsertLead(Lead("{\"n\":3}", DateTime.Now.AddHours(-1)));

                Assert.Equal(new[] { old.ID }, provider.GetProcessingLeadsOlderThan(30).Select(l => l.ID));
            }
        }

        [Fact]
        public void TriumphUpdateLeadDeliveryKeepsTheLastTenErrors()
        {
            using (var db = new TestDb())
            {
                var provider = new FormLeadsTriumphProvider(db.Create<FormLeadsTriumphDbContext>());
                var lead = provider.InsertLead(Lead("{\"n\":1}", DateTime.Now));

                // A Processing update with a null error leaves DeliveryError null instead of
                // starting an error list.
                provider.UpdateLeadDelivery(lead.ID, FormLeadDeliveryStatus.Processing, null, DateTime.Now);
                Assert.Null(provider.GetLead(lead.ID).DeliveryError);
                for (int i = 1; i <= 12; i++)
                {
                    string error = JsonConvert.SerializeObject(new ErrorDetail { DateTime = DateTime.Now, msg = "failure " + i });
                    // Each Undelivered update adds its serialized ErrorDetail to a JSON array in
                    // DeliveryError.
                    provider.UpdateLeadDelivery(lead.ID, FormLeadDeliveryStatus.Undelivered, error, 5, DateTime.Now);
                }

                FormLead stored = provider.GetLead(lead.ID);
                List<ErrorDetail> errors = JsonConvert.DeserializeObject<List<ErrorDetail>>(stored.DeliveryError);
                // Enumerable.Range(3, 10) gives failures 3 to 12: after twelve updates, the two
                // oldest entries have been dropped and the last ten kept in order.
                Assert.Equal(Enumerable.Range(3, 10).Select(i => "failure " + i), errors.Select(e => e.msg));
                // The final status is 0 for Undelivered, and Recipients stays null even though 5
                // was passed each time.
                Assert.Equal(0, stored.DeliveryStatus);
                Assert.Null(stored.Recipients);
            }
        }
    }
}
