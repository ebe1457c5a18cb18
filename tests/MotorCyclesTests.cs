/*
 * Tests the motorcycle provider against a per-test SQLite file. The constructor seeds four
 * motorcycles and three accessories through one context, then builds the provider on a second
 * context over the same file. Dealer 9 owns UIDs 1 to 3 and dealer 10 owns UID 4. UIDs 1, 2 and 4
 * share group 100. UID 3, with price 1, 0 km and no registration date, is the edge row that
 * several expectations turn on.
 */
using System;
using System.Linq;
using Xunit;
using Zalrador.Core.Data.DataDbContexts;
using Zalrador.Core.Data.Interfaces;
using Zalrador.Core.Data.Models;
using Zalrador.Core.Data.Providers;

namespace Zalrador.Core.Data.Tests
{
    public sealed class MotorCyclesTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own file, and Dispose
        /// deletes it.
        /// </summary>
        private readonly TestDb _db = new TestDb();
        private readonly MotorCyclesProvider _provider;

        public MotorCyclesTests()
        {
            var context = _db.Create<MotorCyclesDbContext>();
            // UID 3 has no GroupedCodConc. UID 4 is the only row of dealer 10 and the only DEMO
            // row.
            context.MotorCycles.AddRange(
                new MotorCycle { UID = 1, CodConc = 9, GroupedCodConc = 100, Brand = "Triumph", Model = "Trident", Description = "Trident 660", Fuel = "Benzina", Transmission = "Manuale", MacroUsageCode = "Usato", UsageTypeCode = 2, SalePrice = 7900m, Km = 12000, RegistrationDate = new DateTime(2021, 5, 1) },
                new MotorCycle { UID = 2, CodConc = 9, GroupedCodConc = 100, Brand = "Triumph", Model = "Tiger", Description = "Tiger 900", Fuel = "Benzina", Transmission = "Manuale", MacroUsageCode = "KM ZERO", UsageTypeCode = 3, SalePrice = 14500m, Km = 3000, RegistrationDate = new DateTime(2024, 2, 1) },
                new MotorCycle { UID = 3, CodConc = 9, Brand = "Ducati", Model = "Monster", Description = "Monster", Fuel = "Benzina", Transmission = "Automatico", MacroUsageCode = "NUOVO", UsageTypeCode = 1, SalePrice = 1m, Km = 0 },
                new MotorCycle { UID = 4, CodConc = 10, GroupedCodConc = 100, Brand = "Triumph", Model = "Bonneville", Description = "Bonneville T120", MacroUsageCode = "DEMO", SalePrice = 11000m, Km = 500 });
            // Type values are stored exactly as written. The padded lower-case " s " is what
            // GetStandardAccessories(2) is expected to find.
            context.MotorCyclesAccessory.AddRange(
                new MotorCycleAccessory { UID = 1, ID = 1, Description = "Bauletto", Type = "O" },
                new MotorCycleAccessory { UID = 2, ID = 2, Description = "ABS", Type = " s " },
                new MotorCycleAccessory { UID = 3, ID = 3, Description = "Tagliando", Type = "L" });
            context.SaveChanges();
            // The provider gets a fresh context, so its queries read the saved rows from the file
            // rather than entities tracked by the seeding context.
            _provider = new MotorCyclesProvider(_db.Create<MotorCyclesDbContext>());
        }

        public void Dispose()
        {
            _db.Dispose();
        }

        [Fact]
        public void GetVehiclesListsTheDealersOrTheGroupsMotorCycles()
        {
            Assert.Equal(new long[] { 1, 2, 3 }, _provider.GetVehicles(9, null).Select(m => m.UID).OrderBy(u => u));
            // Group 100 widens the list: UID 4 of dealer 10 joins, and UID 3, which has no group,
            // drops out.
            Assert.Equal(new long[] { 1, 2, 4 }, _provider.GetVehicles(9, 100).Select(m => m.UID).OrderBy(u => u));
            Assert.Equal(3, _provider.GetVehiclesTotal(9));
            Assert.Equal("Tiger 900", _provider.GetVehicle(2, 9).Description);
            // UID 4 exists but belongs to dealer 10, so the dealer must match too.
            Assert.Null(_provider.GetVehicle(4, 9));
            Assert.Equal(new[] { "Ducati", "Triumph" }, _provider.GetBrands().OrderBy(b => b));
            Assert.Equal(new[] { "Triumph" }, _provider.GetBrands(10));
        }

        [Theory]
        [InlineData("N", 1)]
        [InlineData("u", 1)]
        [InlineData("K", 1)]
        [InlineData("UK", 2)]
        [InlineData("D", 0)]
        [InlineData("X", 3)]
        public void GetVehicleCountMatchesTheMacroUsageLetters(string letters, int expected)
        {
            // The letters pick macro usages regardless of case: N gives the NUOVO UID 3, U the
            // Usato UID 1, K the KM ZERO UID 2, and UK both. D finds nothing, since the only DEMO
            // row is dealer 10's. An unknown X leaves the filter off, so all three count.
            Assert.Equal(expected, _provider.GetVehicleCount(9, new CPWQuery { MacroUsageCode = letters }));
        }

        [Fact]
        public void GetVehicleCountAppliesEachFilter()
        {
            // Text filters ignore case. ModelGroup and FuelCode are checked against the Model and
            // Fuel values.
            Assert.Equal(2, _provider.GetVehicleCount(9, new CPWQuery { Brand = "TRIUMPH" }));
            Assert.Equal(1, _provider.GetVehicleCount(9, new CPWQuery { ModelGroup = "tiger" }));
            Assert.Equal(3, _provider.GetVehicleCount(9, new CPWQuery { FuelCode = "benzina" }));
            Assert.Equal(1, _provider.GetVehicleCount(9, new CPWQuery { TransmissionCode = "automatico" }));
            // UID 3 has no registration date, so neither year bound counts it. From 2022 finds
            // only the 2024 Tiger, and To 2022 finds only the 2021 Trident.
            Assert.Equal(1, _provider.GetVehicleCount(9, new CPWQuery { FromRegistrationYear = 2022 }));
            Assert.Equal(1, _provider.GetVehicleCount(9, new CPWQuery { ToRegistrationYear = 2022 }));
            // 5000 to 15000 keeps 7900 and 14500. The price of 1 is what To 5000 finds alone.
            Assert.Equal(2, _provider.GetVehicleCount(9, new CPWQuery { FromSalePrice = 5000, ToSalePrice = 15000 }));
            Assert.Equal(1, _provider.GetVehicleCount(9, new CPWQuery { ToSalePrice = 5000 }));
            // FromKm 1 drops the 0 km Monster, leaving 12000 and 3000. Triumph with at most 5000
            // km leaves only the 3000 km Tiger.
            Assert.Equal(2, _provider.GetVehicleCount(9, new CPWQuery { FromKm = 1, ToKm = 20000 }));
            Assert.Equal(1, _provider.GetVehicleCount(9, new CPWQuery { Brand = "triumph", ToKm = 5000 }));
        }

        [Fact]
        public void GetDistinctGivesTheValuesOfTheRequestedField()
        {
            int count;
            // count comes back as the number of distinct values, here the three models of dealer
            // 9.
            var models = _provider.GetDistinct(9, out count, new CPWQuery { DistinctField = "ModelGroup" });
            Assert.Equal(3, count);
            Assert.Equal(new[] { "Monster", "Tiger", "Trident" }, models.Select(d => d.Value).OrderBy(v => v));
            Assert.All(models, d => Assert.Equal("ModelGroup", d.Field));

            // The field name ignores case, and the other filters still apply.
            var brands = _provider.GetDistinct(9, out count, new CPWQuery { DistinctField = "brand", Brand = "triumph" });
            Assert.Equal(1, count);
            Assert.Equal("Triumph", brands.Single().Key);

            // Max limits the list to one entry: code 1, with UID 3's macro usage as its value.
            var usages = _provider.GetDistinct(9, out count, new CPWQuery { DistinctField = "UsageTypeCode", Max = 1 });
            Assert.Equal("1", usages.Single().Key);
            Assert.Equal("NUOVO", usages.Single().Value);

            // An unknown field and the description column both give an empty list. The unknown
            // field also sets count to 0.
            Assert.Empty(_provider.GetDistinct(9, out count, new CPWQuery { DistinctField = "nothing" }));
            Assert.Equal(0, count);
            Assert.Empty(_provider.GetDistinct(9, out count, new CPWQuery { DistinctField = "description" }));
        }

        [Fact]
        public void GetMinMaxRangeRaisesTheFloorsOfPriceKmAndYear()
        {
            // The floor skips the price of 1, so the range is 7900 to 14500 rather than 1 to
            // 14500.
            MinMaxValue price = _provider.GetMinMaxRange(9, new CPWQuery { DistinctField = "SalePrice" });
            Assert.Equal("SalePrice", price.Field);
            Assert.Equal(7900m, decimal.Parse(price.Min));
            Assert.Equal(14500m, decimal.Parse(price.Max));

            // The 0 km Monster is skipped as well, giving 3000 to 12000, and the years cover only
            // the dated rows.
            MinMaxValue km = _provider.GetMinMaxRange(9, new CPWQuery { DistinctField = "km" });
            Assert.Equal(("3000", "12000"), (km.Min, km.Max));

            MinMaxValue year = _provider.GetMinMaxRange(9, new CPWQuery { DistinctField = "registrationyear" });
            Assert.Equal(("2021", "2024"), (year.Min, year.Max));

            // Under FromKm = 0 the Ducati at 0 km is not counted, so Triumph is both ends.
            MinMaxValue brand = _provider.GetMinMaxRange(9, new CPWQuery { DistinctField = "brand", FromKm = 0 });
            Assert.Equal(("Triumph", "Triumph"), (brand.Min, brand.Max));

            MinMaxValue usage = _provider.GetMinMaxRange(9, new CPWQuery { DistinctField = "usagetypecode" });
            Assert.Equal(("1", "3"), (usage.Min, usage.Max));

            // Unknown or range-less fields, a filter matching nothing, and a null query all give
            // empty strings.
            Assert.Equal("", _provider.GetMinMaxRange(9, new CPWQuery { DistinctField = "nothing" }).Min);
            Assert.Equal("", _provider.GetMinMaxRange(9, new CPWQuery { DistinctField = "notes" }).Min);
            MinMaxValue noBrand = _provider.GetMinMaxRange(9, new CPWQuery { DistinctField = "brand", Brand = "BMW" });
            Assert.Equal(("", ""), (noBrand.Min, noBrand.Max));
            Assert.Equal("", _provider.GetMinMaxRange(9, null).Max);
        }

        [Fact]
        public void AccessoriesAreFilteredByType()
        {
            // Lookups are by accessory UID. Type O is optional, S standard and L free, and the
            // typed overload filters the same way.
            Assert.Single(_provider.GetAccessories(1));
            Assert.Single(_provider.GetOptionalAccessories(1));
            Assert.Empty(_provider.GetStandardAccessories(1));
            Assert.Equal("ABS", _provider.GetStandardAccessories(2).Single().Description);
            Assert.Single(_provider.GetFreeAccessories(3));
            Assert.Empty(_provider.GetAccessories(3, VehicleAccessoryType.Optional));
        }
    }
}
