/*
 * Runs each data provider once against throwaway SQLite databases and prints one line per
 * provider. Main sets _folder to a new temporary folder before calling Run, and every Context<T>
 * call puts its database file in that folder, so Run only works after Main has set it. Most
 * providers read rows that were first saved through their context. The car-image and motorcycle
 * booking providers instead send raw SqlClient queries to a local SqlServerStandIn server that
 * runs them on images.db. The finally block clears the SQLite pools and deletes the folder even
 * when Run throws.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using Zalrador.Core.Data.DataDbContexts;
using Zalrador.Core.Data.Interfaces;
using Zalrador.Core.Data.Models;
using Zalrador.Core.Data.Providers;

namespace Zalrador.Core.Data.Example
{
    /// <summary>
    /// A caller's part: the DbContexts on SQLite files, the providers built on them, one call of each
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Root folder for every database file. Main sets it once; Context&lt;T&gt; and Run read
        /// it.
        /// </summary>
        private static string _folder;

        private static T Context<T>(string file) where T : DbContext
        {
            var options = new DbContextOptionsBuilder<T>().UseSqlite("Data Source=" + Path.Combine(_folder, file)).Options;
            // T needs a public constructor that takes its DbContextOptions<T>. A context without
            // one makes CreateInstance throw MissingMethodException.
            var context = (T)Activator.CreateInstance(typeof(T), options);
            // Builds the tables from the model without migrations, so each file has its schema
            // before any row is added.
            context.Database.EnsureCreated();
            return context;
        }

        public static void Main()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each run gets a folder name
            // of its own.
            _folder = Path.Combine(Path.GetTempPath(), "zalrador-example-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_folder);
            try
            {
                Run();
            }
            finally
            {
                // Pooled SQLite connections keep the .db files open. Closing them first lets the
                // recursive delete below remove the files.
                SqliteConnection.ClearAllPools();
                Directory.Delete(_folder, true);
            }
        }

        private static void Run()
        {
            var leads = new FormLeadsProvider(Context<FormLeadsDbContext>("leads.db"));
            FormLead lead = leads.InsertLead(new FormLead { IDDealer = 7, CategoryID = 1, Sender = "anna@example.com", RequestDate = DateTime.Now, ContentData = "{\"modello_interesse\":\"Puma\",\"nome\":\"Anna\"}" });
            Console.WriteLine($"Ford lead {lead.ID}: delivery status {lead.DeliveryStatus}, undelivered leads {leads.GetCountUndeliveredLeads()}");

            var triumphLeads = new FormLeadsTriumphProvider(Context<FormLeadsTriumphDbContext>("triumph.db"));
            FormLead triumphLead = triumphLeads.InsertLead(new FormLead { IDDealer = 9, CategoryID = 1, Sender = "bob@example.com", RequestDate = DateTime.Now, ContentData = "{\"modello_interesse\":\"Speed 400\"}" });
            Console.WriteLine($"Triumph lead {triumphLead.ID} stored: {triumphLeads.GetLead(triumphLead.ID) != null}");

            // The row is saved through this context before the provider is built on the same
            // context, so the provider's queries see it.
            var motorCyclesContext = Context<MotorCyclesDbContext>("motorcycles.db");
            motorCyclesContext.MotorCycles.Add(new MotorCycle { UID = 1, CodConc = 9, Brand = "Triumph", Model = "Trident", MacroUsageCode = "USATO", SalePrice = 7900m, Km = 12000 });
            motorCyclesContext.SaveChanges();
            var motorCycles = new MotorCyclesProvider(motorCyclesContext);
            Console.WriteLine($"Motorcycles of dealer 9: {motorCycles.GetVehiclesTotal(9)}, used: {motorCycles.GetVehicleCount(9, new CPWQuery { MacroUsageCode = "U" })}");

            var infocarContext = Context<InfocarDataDbContext>("infocar.db");
            infocarContext.InfocarSpecSheets.Add(new InfocarSpecSheet { MakeCode = 12, Make = "FORD", ModelCode = 3, Model = "Puma", ModelGroup = "PUMA", ModelFamily = "PUMA", VersionCode = 101, YearXX = 2024, MonthXX = 3, Version = "Puma 1.0 EcoBoost", BodyStyleCode = "SUV" });
            infocarContext.SaveChanges();
            var infocar = new InfocarDataProvider(infocarContext);
            Console.WriteLine($"Infocar families of make 12: {string.Join(", ", infocar.GetFamily(12).Select(f => f.ModelGroup))}");

            var sitemapsContext = Context<SitemapsDbContext>("sitemaps.db");
            sitemapsContext.SitemapModels.Add(new SitemapModel { CodConc = 7, Sitemap = "<urlset/>", LastUpdate = DateTime.Now });
            sitemapsContext.SaveChanges();
            Console.WriteLine($"Sitemap of dealer 7: {new SitemapsDataProvider(sitemapsContext).GetSitemap(7).Sitemap}");

            // the raw SqlClient queries go to the SQL Server stand-in, which serves the images' SQLite file
            string imagesFile = Path.Combine(_folder, "images.db");
            // Creating the EF context first gives images.db its model tables. The raw connection
            // below then adds cpw_bike_listaveicoli to the same file, with the single row uid 1,
            // locked 0 that BookVehicle(1) targets. The using block closes that connection before
            // the server opens its own.
            var imagesContext = Context<ImagesDbContext>("images.db");
            using (var connection = new SqliteConnection("Data Source=" + imagesFile))
            {
                connection.Open();
                new SqliteCommand("create table cpw_bike_listaveicoli (uid bigint primary key, locked int); insert into cpw_bike_listaveicoli values (1, 0);", connection).ExecuteNonQuery();
            }
            // Both connection strings in the options point at this one server, so the car-image,
            // booking and motorcycle-image queries all run on images.db. Disposing the server at
            // the end of the block stops its listener.
            using (var server = new SqlServerStandIn.SqlServerStandIn("Data Source=" + imagesFile))
            {
                var options = Options.Create(new DataProvidersOptions { ImagesDataConnectionString = server.ConnectionString, MotorCycleImagesDataConnectionString = server.ConnectionString });
                var images = new VehiclesImagesProvider(options, imagesContext);
                images.StoreVehicleImage(42, 7, "front.jpg", 1, 0, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }, 800, 600, "image/jpeg");
                Console.WriteLine($"Car 42 image 1: {BitConverter.ToString(images.GetVehicleImage(42, 1, 0))}, dealer 7 counts: {string.Join(", ", images.GetVehiclesImagesCount(7))}");
                Console.WriteLine($"Motorcycle 1 booked: {new MotorCyclesBookingProvider(options).BookVehicle(1)}");

                // The motorcycle image rows go into a separate file through EF, while the provider
                // also receives the options that point at the server.
                var motorCycleImagesContext = Context<MotorCycleImagesDbContext>("motorcycleimages.db");
                motorCycleImagesContext.MotorCyclesImagesData.Add(new MotorCycleImageData { ImageOrder = 1, Image = new byte[] { 1 }, MimeType = "image/jpeg", LastUpdate = DateTime.Now, ImageLink = new MotorCycleImageLink { UIDVehicle = 1 } });
                motorCycleImagesContext.SaveChanges();
                Console.WriteLine($"Motorcycle 1 images: {new MotorCyclesImagesProvider(options, motorCycleImagesContext).GetVehicleImagesCount(1)}");
            }

            var vehiclesContext = Context<VehiclesDbContext>("vehicles.db");
            vehiclesContext.Vehicles.Add(new Vehicle { UID = 42, ID = 420, CodConc = 7, Brand = "FORD", Description = "Ford Puma 1.0 EcoBoost", SalePrice = 21500, Km = 15000 });
            vehiclesContext.SaveChanges();
            var vehicles = new VehiclesProvider(vehiclesContext, Context<VehiclesSoldDbContext>("vehiclessold.db"));
            int count;
            // The brand filter upper-cases both sides, so "ford" matches the stored "FORD". The
            // one row of dealer 7 gives count 1.
            var found = vehicles.GetVehicles(7, out count, new CPWQuery { Brand = "ford" });
            // First throws if the query found nothing.
            Console.WriteLine($"Cars of dealer 7 by Ford: {count}, first: {found.First().Description}");

            // the cache-update table comes from the library's migration, in the working folder
            Directory.SetCurrentDirectory(_folder);
            var cacheContext = new CacheUpdateDbContextFactory().CreateDbContext(new string[0]);
            // Migrate applies the library's migrations rather than EnsureCreated, so this schema
            // comes from the migrations and not from the model.
            cacheContext.Database.Migrate();
            var cacheUpdates = new CacheUpdateProvider(cacheContext);
            // Store saves a row with IsDone false at once, so Read below returns it.
            cacheUpdates.Store("vehicles", "7,9");
            Console.WriteLine($"Cache updates to do: {string.Join("; ", cacheUpdates.Read().Select(c => c.Context + " " + c.IDDealers))}");
        }
    }
}
