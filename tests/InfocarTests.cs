/*
 * Tests InfocarDataProvider against a small seeded catalogue. xUnit constructs the class once per
 * test, so each test gets a new TestDb with five spec sheets and three CarModel rows, disposed
 * through Dispose. The data is saved through one context and the provider is built on a second
 * one, so queries read from the database rather than from entities the seeding context still
 * tracks. The tests cover version lookup by model name, registration period and fuel, spec-sheet
 * lookup, and the family lists, which are ordered by CarModel.Order.
 */
using System.Linq;
using Xunit;
using Zalrador.Core.Data.DataDbContexts;
using Zalrador.Core.Data.Interfaces;
using Zalrador.Core.Data.Models;
using Zalrador.Core.Data.Providers;

namespace Zalrador.Core.Data.Tests
{
    public sealed class InfocarTests : System.IDisposable
    {
        private readonly TestDb _db = new TestDb();
        private readonly InfocarDataProvider _provider;

        /// <summary>
        /// Builds a spec sheet from a model group: Model is the lowercased group, ModelFamily is
        /// the group plus " FAM", and Version is the group plus the version code. An end of 0 marks
        /// sheets that appear in GetFamily, while FIESTA, ending 202312, appears only in the lists
        /// that include old models.
        /// </summary>
        private static InfocarSpecSheet Sheet(int make, string makeName, int version, int year, int month, int model, string modelGroup, string body, int start, int end, string fuel, string kind)
        {
            return new InfocarSpecSheet
            {
                MakeCode = make, Make = makeName, VersionCode = version, YearXX = year, MonthXX = month, ModelCode = model, Model = modelGroup.ToLower(),
                ModelGroup = modelGroup, ModelFamily = modelGroup + " FAM", Version = modelGroup + " " + version, BodyStyleCode = body, BodyStyleDescription = body + " desc",
                RegistrationStartN = start, RegistrationEndN = end, FuelCode = fuel, VehicleKind = kind
            };
        }

        /// <summary>
        /// Make 12 has PUMA in petrol (101) and diesel (102), FIESTA registered from 2019 to 2023,
        /// and TRANSIT as kind "V"; make 13 has SPORTAGE. CarModel gives TRANSIT order 1 and PUMA
        /// order 2, and FIESTA has no CarModel row.
        /// </summary>
        public InfocarTests()
        {
            var context = _db.Create<InfocarDataDbContext>();
            context.InfocarSpecSheets.AddRange(
                Sheet(12, "FORD", 101, 2024, 3, 3, "PUMA", "SUV", 202403, 0, "B", "A"),
                Sheet(12, "FORD", 102, 2024, 3, 3, "PUMA", "SUV", 202403, 0, "D", "A"),
                Sheet(12, "FORD", 201, 2019, 1, 4, "FIESTA", "BER", 201901, 202312, "B", "A"),
                Sheet(12, "FORD", 301, 2024, 6, 5, "TRANSIT", "VAN", 202406, 0, "D", "V"),
                Sheet(13, "KIA", 401, 2023, 9, 6, "SPORTAGE", "SUV", 202309, 0, "B", "A"));
            context.CarModels.AddRange(
                new CarModel { MakeDescription = "FORD", ModelGroupCode = "PUMA", Order = 2 },
                new CarModel { MakeDescription = "FORD", ModelGroupCode = "TRANSIT", Order = 1 },
                new CarModel { MakeDescription = "KIA", ModelGroupCode = "SPORTAGE", Order = 5 });
            context.SaveChanges();
            _provider = new InfocarDataProvider(_db.Create<InfocarDataDbContext>());
        }

        public void Dispose()
        {
            _db.Dispose();
        }

        private static int[] Codes(InfocarVersion[] versions)
        {
            // Codes are sorted so that assertions do not depend on query order.
            return versions.Select(v => v.Code).OrderBy(c => c).ToArray();
        }

        [Fact]
        public void GetVersionsFindsTheVersionsOfAModel()
        {
            // The family name matches regardless of case, and a third argument naming another
            // model group ("FIESTA") leaves no match.
            Assert.Equal(new[] { 101, 102 }, Codes(_provider.GetVersions(12, "puma fam", "")));
            Assert.Empty(_provider.GetVersions(12, "PUMA FAM", "FIESTA"));
            Assert.Equal(new[] { 101, 102 }, Codes(_provider.GetVersions(12, "Puma")));
            // A registration period of 202405 and fuel "d" in lower case select only the diesel
            // PUMA. FIESTA matches 202001, inside 201901 to 202312, but not 202401, after its end.
            Assert.Equal(new[] { 102 }, Codes(_provider.GetVersions(12, "PUMA", 202405, 202405, "d")));
            Assert.Equal(new[] { 201 }, Codes(_provider.GetVersions(12, "FIESTA", 202001, 202001)));
            Assert.Empty(_provider.GetVersions(12, "FIESTA", 202401, 202401));

            InfocarVersion[] byModelCode = _provider.GetVersions(12, 3);
            Assert.Equal(new[] { 101, 102 }, Codes(byModelCode));
            // Looking up by model code 3 fills the registration year and month from the sheet,
            // with the month unpadded ("3").
            Assert.All(byModelCode, v => Assert.Equal(("2024", "3"), (v.YearFirstRegistration, v.MonthFirstRegistration)));
        }

        [Fact]
        public void ModelsAndSpecSheets()
        {
            // GetModels returns one entry per model of the make, using the lowercased Model value.
            Assert.Equal(new[] { "fiesta", "puma", "transit" }, _provider.GetModels(12).Select(m => m.Description).OrderBy(d => d));
            Assert.Equal("PUMA 102", _provider.GetSpecSheet(102, 2024, 3).Version);
            // A spec sheet is found by version, year and month together, so the same version with
            // month 4 is not found.
            Assert.Null(_provider.GetSpecSheet(102, 2024, 4));
            Assert.Single(_provider.GetSpecSheets(201));
        }

        [Fact]
        public void FamiliesAreOnePerModelGroupAndBodyStyleInTheModelsOrder()
        {
            // GetFamily returns one entry per model group and body style, even though PUMA has two
            // versions. Entries are ordered by CarModel.Order, so TRANSIT (1) comes before PUMA
            // (2).
            InfocarFamilies[] onSale = _provider.GetFamily(12);
            Assert.Equal(new[] { "TRANSIT", "PUMA" }, onSale.Select(f => f.ModelGroup));
            InfocarFamilies puma = onSale[1];
            Assert.Equal((12, "FORD", "PUMA FAM", 3f, "SUV", "SUV desc", 2, 202403f, 0f),
                (puma.MakeCode, puma.MakeDescription, puma.ModelFamily, puma.ModelCode, puma.BodyStyleCode, puma.BodyStyleDescription, puma.Order, puma.RegistrationStartN, puma.RegistrationEndN));

            // Kind "A" drops TRANSIT, whose kind is "V".
            Assert.Equal(new[] { "PUMA" }, _provider.GetFamily(12, "A").Select(f => f.ModelGroup));
            // Including old models adds FIESTA, which has no CarModel row and comes first.
            Assert.Equal(new[] { "FIESTA", "TRANSIT", "PUMA" }, _provider.GetFamilyOldModelsIncluded(12).Select(f => f.ModelGroup));
            Assert.Equal(new[] { "FIESTA", "PUMA" }, _provider.GetFamilyOldModelsIncluded(12, "A").Select(f => f.ModelGroup));
            // Across all makes, SPORTAGE (order 5) comes after the Ford groups.
            Assert.Equal(new[] { "FIESTA", "TRANSIT", "PUMA", "SPORTAGE" }, _provider.GetAllFamilies().Select(f => f.ModelGroup));
        }
    }
}
