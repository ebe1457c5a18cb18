/*
 * Checks two things. The sitemap provider reads a dealer's stored row from a SQLite file. The
 * design-time factories build SQL Server contexts, whose create scripts and connection strings are
 * inspected without connecting.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Xunit;
using Zalrador.Core.Data.DataDbContexts;
using Zalrador.Core.Data.Models;
using Zalrador.Core.Data.Providers;

namespace Zalrador.Core.Data.Tests
{
    public class SitemapsAndFactoriesTests
    {
        [Fact]
        public void GetSitemapGivesTheDealersSitemap()
        {
            using (var db = new TestDb())
            {
                var context = db.Create<SitemapsDbContext>();
                context.SitemapModels.Add(new SitemapModel { CodConc = 7, Sitemap = "<urlset/>", LastUpdate = DateTime.Now });
                context.SaveChanges();
                // A second context reads the saved row. Dealer 8 has no row, so null is expected.
                var provider = new SitemapsDataProvider(db.Create<SitemapsDbContext>());

                Assert.Equal("<urlset/>", provider.GetSitemap(7).Sitemap);
                Assert.Null(provider.GetSitemap(8));
            }
        }

        [Fact]
        public void DesignTimeFactoriesBuildTheSqlServerContexts()
        {
            // Bracketed table names come from the SQL Server provider. The localContext argument
            // selects another connection string. Null args are accepted by the other factories.
            Assert.Contains("[FormLeads]", new FormLeadsDbContextFactory().CreateDbContext(new string[0]).Database.GenerateCreateScript());
            var local = new FormLeadsDbContextFactory().CreateDbContext(new[] { "localContext" }).Database;
            Assert.Contains("sql-local.example", local.GetConnectionString());
            Assert.Contains("[FormLeadsTriumph]", new FormLeadsTriumphDbContextFactory().CreateDbContext(null).Database.GenerateCreateScript());
            string images = new ImagesDbContextFactory().CreateDbContext(null).Database.GenerateCreateScript();
            Assert.Contains("[VehiclesImagesBlobs]", images);
            string motorCycleImages = new MotorCycleImagesDbContextFactory().CreateDbContext(null).Database.GenerateCreateScript();
            Assert.Contains("[CPW_BIKE_ListaVeicoli_Immagini]", motorCycleImages);
        }
    }
}
