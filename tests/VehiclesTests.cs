/*
 * Tests the car provider and the cache update provider. Each test seeds two SQLite files: four
 * cars with accessories in the vehicles file, through the plain or the with-sold-entities context,
 * and one sold Focus in the sold file. The provider is then built on new contexts over both files.
 * Dealer 7 owns cars 1 to 3 and dealer 8 owns car 4. The cache test migrates its own file instead.
 */
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Xunit;
using Zalrador.Core.Data.DataDbContexts;
using Zalrador.Core.Data.Interfaces;
using Zalrador.Core.Data.Models;
using Zalrador.Core.Data.Providers;

namespace Zalrador.Core.Data.Tests
{
    public sealed class VehiclesTests : System.IDisposable
    {
        private readonly TestDb _vehiclesDb = new TestDb();
        private readonly TestDb _soldDb = new TestDb();

        /// <summary>
        /// ID is uid + 10 and Description is the lower-cased model group. The key lookups and the
        /// default order rely on both.
        /// </summary>
        private static Vehicle Car(long uid, int dealer, string brand, string modelGroup, string fuel, string transmission, string usage, string type, double year, double price, double km)
        {
            return new Vehicle
            {
                UID = uid, ID = (int)uid + 10, CodConc = dealer, Brand = brand, ModelGroup = modelGroup, Description = modelGroup.ToLower(), FuelCode = fuel,
                TransmissionCode = transmission, MacroUsageCode = usage, VehicleType = type, RegistrationYear = year, SalePrice = price, Km = km
            };
        }

        private VehiclesProvider Provider(bool withSoldEntities)
        {
            // Both context types are seeded alike, so the search theory runs once on each.
            IVehiclesDbContext context = withSoldEntities ? _vehiclesDb.Create<VehiclesWithSoldEntitiesDbContext>() : _vehiclesDb.Create<VehiclesDbContext>();
            context.Vehicles.AddRange(
                Car(1, 7, "Ford", "PUMA", "B", "M", "usata", "SUV", 2021, 21000, 30000),
                Car(2, 7, "FORD", "KUGA", "D", "A", "nuova", "SUV", 2024, 35000, 10),
                Car(3, 7, "Kia", "SPORTAGE", "B", "A", "usata", "Fuoristrada", 2019, 18000, 80000),
                Car(4, 8, "Ford", "FIESTA", "B", "M", "usata", "Berlina", 2018, 9000, 90000));
            context.VehicleAccessoryStandard.AddRange(
                new VehicleAccessoryStandard { ID = 11, DealerID = 7, CODQRT = 1, Description = "ABS" },
                new VehicleAccessoryStandard { ID = 11, DealerID = 8, CODQRT = 1, Description = "ESP" });
            context.VehicleAccessory.AddRange(
                new VehicleAccessory { ID = 11, DealerID = 7, CODQRT = 1, Description = "Cerchi", Type = "O" },
                new VehicleAccessory { ID = 11, DealerID = 7, CODQRT = 2, Description = "Clima", Type = " s" },
                new VehicleAccessory { ID = 11, DealerID = 7, CODQRT = 3, Description = "Tagliando", Type = "L" },
                new VehicleAccessory { ID = 12, DealerID = 7, CODQRT = 1, Description = "Tetto", Type = "O" });
            ((DbContext)context).SaveChanges();

            var sold = _soldDb.Create<VehiclesSoldDbContext>();
            sold.VehiclesSold.Add(Car(5, 7, "Ford", "FOCUS", "D", "M", "usata", "Berlina", 2017, 8000, 120000));
            sold.SaveChanges();
            // New contexts make the provider read saved rows rather than the seeding ones.
            return new VehiclesProvider(withSoldEntities ? _vehiclesDb.Create<VehiclesWithSoldEntitiesDbContext>() : _vehiclesDb.Create<VehiclesDbContext>(), _soldDb.Create<VehiclesSoldDbContext>());
        }

        public void Dispose()
        {
            _vehiclesDb.Dispose();
            _soldDb.Dispose();
        }

        private static long[] Search(VehiclesProvider provider, CPWQuery query, out int count)
        {
            return provider.GetVehicles(7, out count, query).Select(v => v.UID).ToArray();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void GetVehiclesSearchesTheDealersCars(bool withSoldEntities)
        {
            VehiclesProvider provider = Provider(withSoldEntities);
            int count;

            // Unordered results come by description (kuga, puma, sportage). count excludes dealer
            // 8's car and the sold Focus.
            Assert.Equal(new long[] { 2, 1, 3 }, Search(provider, new CPWQuery(), out count));
            Assert.Equal(3, count);
            // Text filters ignore case, so ford matches the FORD Kuga.
            Assert.Equal(new long[] { 2 }, Search(provider, new CPWQuery { Brand = "ford", FuelCode = "d" }, out count));
            Assert.Equal(new long[] { 2 }, Search(provider, new CPWQuery { ModelGroup = "kuga", TransmissionCode = "a" }, out count));
            Assert.Equal(new long[] { 1, 3 }, Search(provider, new CPWQuery { MacroUsageCode = "USATA" }, out count));
            Assert.Equal(new long[] { 3 }, Search(provider, new CPWQuery { VehicleType = "fuoristrada" }, out count));
            // 2020 to 2022 keeps the 2021 Puma. Price 10000 to 30000 keeps 21000 and 18000, and
            // 100 to 50000 km keeps only the 30000 km Puma.
            Assert.Equal(new long[] { 1 }, Search(provider, new CPWQuery { FromRegistrationYear = 2020, ToRegistrationYear = 2022 }, out count));
            Assert.Equal(new long[] { 1, 3 }, Search(provider, new CPWQuery { FromSalePrice = 10000, ToSalePrice = 30000 }, out count));
            Assert.Equal(new long[] { 1 }, Search(provider, new CPWQuery { FromKm = 100, ToKm = 50000 }, out count));

            // Paging follows ordering, and count stays the full total. Skip 1, Max 1 takes the
            // second of 2, 1, 3.
            Assert.Equal(new long[] { 1 }, Search(provider, new CPWQuery { Skip = 1, Max = 1 }, out count));
            Assert.Equal(3, count);
            Assert.Equal(new long[] { 3 }, Search(provider, new CPWQuery { Skip = 2 }, out count));
        }

        /// <summary>
        /// By years 2019, 2021, 2024 and by prices 18000, 21000, 35000 the order is 3, 1, 2. By km
        /// 10, 30000, 80000 it is 2, 1, 3.
        /// </summary>
        [Theory]
        [InlineData(VehiclesOrder.DescriptionNameAscending, new long[] { 2, 1, 3 })]
        [InlineData(VehiclesOrder.DescriptionNameDescending, new long[] { 3, 1, 2 })]
        [InlineData(VehiclesOrder.RegistrationYearAscending, new long[] { 3, 1, 2 })]
        [InlineData(VehiclesOrder.RegistrationYearDescending, new long[] { 2, 1, 3 })]
        [InlineData(VehiclesOrder.SellingPriceAscending, new long[] { 3, 1, 2 })]
        [InlineData(VehiclesOrder.SellingPriceDescending, new long[] { 2, 1, 3 })]
        [InlineData(VehiclesOrder.KmAscending, new long[] { 2, 1, 3 })]
        [InlineData(VehiclesOrder.KmDescending, new long[] { 3, 1, 2 })]
        public void GetVehiclesOrdersTheCars(VehiclesOrder order, long[] expected)
        {
            int count;
            Assert.Equal(expected, Search(Provider(false), new CPWQuery { Order = order }, out count));
        }

        [Fact]
        public void GetVehicleAndGetVehicleSoldMatchEachGivenKey()
        {
            VehiclesProvider provider = Provider(false);

            // Each named key matches alone: ID 14 and dealer 8 both find car 4. All given keys
            // must agree, so dealer 8 with car 1's UID and ID gives null.
            Assert.Equal(2, provider.GetVehicle(uid: 2).UID);
            Assert.Equal(4, provider.GetVehicle(id: 14).UID);
            Assert.Equal(4, provider.GetVehicle(dealerID: 8).UID);
            Assert.Equal(1, provider.GetVehicle(1, 11, 7).UID);
            Assert.Null(provider.GetVehicle(1, 11, 8));
            // Car 5 exists only in the sold file, so GetVehicle misses it and GetVehicleSold finds
            // it. The reverse holds for car 1.
            Assert.Null(provider.GetVehicle(uid: 5));

            Assert.Equal("focus", provider.GetVehicleSold(uid: 5).Description);
            Assert.Equal(5, provider.GetVehicleSold(id: 15, dealerID: 7).UID);
            Assert.Null(provider.GetVehicleSold(uid: 1));
        }

        [Fact]
        public void AccessoriesOfACar()
        {
            VehiclesProvider provider = Provider(false);

            // Standard accessories come from their own table. Dealer 8's ESP under the same ID
            // stays out.
            Assert.Equal("ABS", provider.GetAccessoriesStandard(11, 7).Single().Description);
            // Type letters are trimmed and case-blind, so " s" is standard. Tetto belongs to ID
            // 12.
            Assert.Equal(3, provider.GetAccessories(11, 7).Count);
            Assert.Equal("Cerchi", provider.GetAccessories(11, 7, VehicleAccessoryType.Optional).Single().Description);
            Assert.Equal("Clima", provider.GetAccessories(11, 7, VehicleAccessoryType.Standard).Single().Description);
            Assert.Equal("Tagliando", provider.GetAccessories(11, 7, VehicleAccessoryType.Free).Single().Description);
            Assert.Empty(provider.GetAccessories(11, 8));
        }

        [Fact]
        public void CacheUpdatesAreStoredReadAndDeletedOnTheMigratedDatabase()
        {
            // A leftover cacheupdate.db in the working directory is removed before and after.
            File.Delete("cacheupdate.db");
            try
            {
                using (var context = new CacheUpdateDbContextFactory().CreateDbContext(new string[0]))
                {
                    context.Database.Migrate();
                }
                // Migrate runs on a throwaway context before the provider's context is built.
                var provider = new CacheUpdateProvider(new CacheUpdateDbContextFactory().CreateDbContext(new string[0]));

                provider.Store("vehicles", "7,8");
                provider.Store("motorcycles", "9");
                var updates = provider.Read();
                // Read returns rows in the order they were stored.
                Assert.Equal(new[] { ("vehicles", "7,8"), ("motorcycles", "9") }, updates.Select(u => (u.Context, u.IDDealers)));

                provider.Delete(updates[0].ID);
                // Deleting an unknown ID leaves the rows unchanged without throwing.
                provider.Delete(12345);
                Assert.Equal(new[] { "motorcycles" }, provider.Read().Select(u => u.Context));
            }
            finally
            {
                SqliteConnection.ClearAllPools();
                File.Delete("cacheupdate.db");
            }
        }
    }
}
