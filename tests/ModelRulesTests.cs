/*
 * Tests rules that Vehicle and the validation attributes derive from raw fields. On Vehicle these
 * cover accessory and warranty lists read from JSON strings, the data-presence flags, the Infocar
 * code, the fuel code mapping, arrival counts, and the equality comparer with its factory key. The
 * tests also cover DateNotValidAfter, SpamChecker and the Infocar comparers. Much of the checking
 * is on fallbacks: broken or missing JSON gives empty collections or false flags rather than
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Xunit;
using Zalrador.Core.Data.Interfaces;
using Zalrador.Core.Data.Models;
using Zalrador.Core.Data.ModelsValidationAttributes;
using Zalrador.Core.Data.Providers;

namespace Zalrador.Core.Data.Tests
{
    public class ModelRulesTests
    {
        [Fact]
        public void AccessoriesAndWarrantyExtensionsAreReadFromTheirJson()
        {
            var car = new Vehicle
            {
                ListaAccessoriJSON = "{\"standard\":[{\"desc\":\"ABS\"}],\"optionals\":[{\"desc\":\"Tetto\",\"categoria\":\"qualificante\",\"prezzo\":900},{\"desc\":\"Tappetini\"}]}",
                ListaEstensioniGaranzieJSON = "{\"garanzie\":[{\"desc\":\"24 mesi\",\"prezzo\":300,\"datascadenza\":\"2027-01-31\"}]}"
            };

            Assert.Equal(new[] { "Tetto", "Tappetini" }, car.Optional.Select(a => a.Description));
            Assert.Equal(new[] { "ABS" }, car.Accessories.Select(a => a.Description));
            Assert.Equal(900, car.OptionalQualifying.Single().Price);
            VehicleWarrantyExtension extension = car.EstensioniGaranzie.Single();
            Assert.Equal(("24 mesi", 300, new DateTime(2027, 1, 31)), (extension.Description, extension.Price.Value, extension.ExpirationDate.Value));
            // The JSON has no service key, so EstensioniService is empty rather than null.
            Assert.Empty(car.EstensioniService);

            // Malformed JSON and absent JSON both give empty lists for every collection.
            var broken = new Vehicle { ListaAccessoriJSON = "{not json", ListaEstensioniGaranzieJSON = "[1," };
            Assert.Empty(broken.Optional);
            Assert.Empty(broken.Accessories);
            Assert.Empty(broken.OptionalQualifying);
            Assert.Empty(broken.EstensioniGaranzie);
            Assert.Empty(broken.EstensioniService);
            Assert.Empty(new Vehicle().Optional);
            Assert.Empty(new Vehicle().EstensioniGaranzie);
        }

        [Fact]
        public void BidsRentAndFinancingDataAreThereOnlyWhenTheirJsonParses()
        {
            var car = new Vehicle { BidsDataJSON = "{}", RentDataJSON = "{}", FinancingDataJson = "{}" };
            Assert.True(car.HasBidsData && car.HasRentData && car.HasFinancingData);
            Assert.NotNull(car.RentData);
            Assert.NotNull(car.FinancingData);

            var broken = new Vehicle { BidsDataJSON = "{", RentDataJSON = "{", FinancingDataJson = "{" };
            Assert.False(broken.HasBidsData || broken.HasRentData || broken.HasFinancingData);
            Assert.NotNull(broken.BidsData);
            Assert.Null(broken.RentData);
            Assert.Null(broken.FinancingData);
            Assert.False(new Vehicle().HasBidsData || new Vehicle().HasRentData || new Vehicle().HasFinancingData);
        }

        [Fact]
        public void CodiceInfocarJoinsYearMonthAndVersion()
        {
            Assert.Equal("202304000123", new Vehicle { VersionCode = 123, AnnoXX = 23, MeseXX = 4 }.CodiceInfocar);
            Assert.Equal("201911045678", new Vehicle { VersionCode = 45678, AnnoXX = 2019, MeseXX = 11 }.CodiceInfocar);
            // A zero month, a zero version or a missing year gives an empty string rather than a
            // partial code.
            Assert.Equal("", new Vehicle { VersionCode = 123, AnnoXX = 23, MeseXX = 0 }.CodiceInfocar);
            Assert.Equal("", new Vehicle { VersionCode = 0, AnnoXX = 23, MeseXX = 4 }.CodiceInfocar);
            Assert.Equal("", new Vehicle { VersionCode = 123, MeseXX = 4 }.CodiceInfocar);
        }

        /// <summary>
        /// For new cars the hybrid code decides, and the fuel is ignored, so FHEV with fuel "w"
        /// still gives "R". Used PHEV gives "5" and km 0 BEV gives "7". Without a hybrid code,
        /// usage and fuel decide, and unknown fuel "Z" at km 0 gives an empty code.
        /// </summary>
        [Theory]
        [InlineData("nuova", "FHEV", "w", "R")]
        [InlineData("nuova", "MHEV", "B", "M")]
        [InlineData("nuova", "PHEV", "D", "Y")]
        [InlineData("nuova", "BEV", "E", "X")]
        [InlineData("usata", "PHEV", "B", "5")]
        [InlineData("km 0", "BEV", "E", "7")]
        [InlineData("nuova", null, "G", "K")]
        [InlineData("nuova", null, "D", "2")]
        [InlineData("usata", null, "M", "3")]
        [InlineData("km 0", null, "Z", "")]
        public void DeterminaCodiceAlimentazioneFollowsHybridAndUsage(string usage, string hybrid, string fuel, string expected)
        {
            Assert.Equal(expected, new Vehicle { MacroUsageCode = usage, HybridCode = hybrid, FuelCode = fuel }.DeterminaCodiceAlimentazione());
        }

        [Fact]
        public void ExpectedArrivalIsCountedInDaysAndWeeksFromNow()
        {
            // The extra minute keeps 17 whole days even as time passes during the test. 17 days
            // give 2 whole weeks.
            var car = new Vehicle { ExpectedArrivalDate = DateTime.Now.AddDays(17).AddMinutes(1) };
            Assert.Equal(17, car.ExpectedArrivalDateInDays);
            Assert.Equal(2, car.ExpectedArrivalDateInWeeks);
            // A past date counts as 0 days, and with no date the week count is null.
            Assert.Equal(0, new Vehicle { ExpectedArrivalDate = DateTime.Now.AddDays(-3) }.ExpectedArrivalDateInDays);
            Assert.Null(new Vehicle().ExpectedArrivalDateInWeeks);
        }

        /// <summary>
        /// The comparer ignores UID and IsPromo. The twin therefore matches on brand, model,
        /// version, colour and sale price, and has the same hash.
        /// </summary>
        [Fact]
        public void CarsAreTheSameByCodesColourAndPrice()
        {
            var comparer = new VehicleEqualityComparer();
            var car = new Vehicle { UID = 1, BrandCode = 1, ModelCode = 2, VersionCode = 3, VAC = "V", Colour = "Blu", SalePrice = 20000, IsPromo = "S" };
            var twin = new Vehicle { UID = 2, BrandCode = 1, ModelCode = 2, VersionCode = 3, VAC = "V", Colour = "Blu", SalePrice = 20000, IsPromo = "n" };

            Assert.True(comparer.Equals(car, twin));
            Assert.Equal(comparer.GetHashCode(car), comparer.GetHashCode(twin));
            // A lower price, 19000 instead of 20000, makes the cars different. Comparing with null
            // returns false rather than throwing.
            Assert.False(comparer.Equals(car, new Vehicle { BrandCode = 1, ModelCode = 2, VersionCode = 3, Colour = "Blu", SalePrice = 19000 }));
            Assert.False(comparer.Equals(car, null));
            Assert.Single(new[] { car, twin }.Distinct(comparer));
            var otherVac = new Vehicle { BrandCode = 1, ModelCode = 2, VersionCode = 3, VAC = "W", Colour = "Blu", SalePrice = 20000 };
            // The cars differ only in VAC, yet Distinct and GroupBy on the factory key each leave
            // one element, so VAC takes no part in either equality.
            Assert.Single(new[] { twin, otherVac }.Distinct(comparer));
            Assert.Single(new[] { twin, otherVac }.GroupBy(v => v.GetFactoryKey()));

            VehicleFactoryKey promoKey = car.GetFactoryKey();
            VehicleFactoryKey plainKey = twin.GetFactoryKey();
            // IsPromo "S" gives OnPromotion true, and "n" gives false.
            Assert.Equal((1f, 2f, 3f, "V", "Blu", 20000d, true, false), (promoKey.BrandCode.Value, promoKey.ModelCode.Value, promoKey.VersionCode.Value, promoKey.VAC, promoKey.Colour, promoKey.SalePrice.Value, promoKey.OnPromotion, promoKey.HasDiscountOverride));
            Assert.False(plainKey.OnPromotion);
            Assert.False(promoKey.Equals(plainKey));
            Assert.False(plainKey.Equals(promoKey));
            // Keys that differ in promotion are unequal in both directions, so either input order
            // gives two groups.
            Assert.Equal(2, new[] { twin, car }.GroupBy(v => v.GetFactoryKey()).Count());
            Assert.Equal(2, new[] { car, twin }.GroupBy(v => v.GetFactoryKey()).Count());
            // The key captured earlier keeps HasDiscountOverride false, so it no longer equals a
            // key taken after the flag is set.
            twin.HasDiscountOverride = true;
            Assert.False(plainKey.Equals(twin.GetFactoryKey()));
            // The hash ignores promotion, so the two keys collide and only Equals tells them
            // apart.
            Assert.Equal(plainKey.GetHashCode(), promoKey.GetHashCode());
            Assert.False(plainKey.Equals("key"));
        }

        [Fact]
        public void DateNotValidAfterChecksAgainstNowOrAGivenDate()
        {
            // Against the current date, DateTime values and strings in dd/MM/yyyy are accepted up
            // to now. Other string formats fail, and null passes.
            var now = new DateNotValidAfter { ValidateOnCurrentDate = true };
            Assert.True(now.IsValid(DateTime.Now.AddDays(-1)));
            Assert.False(now.IsValid(DateTime.Now.AddDays(1)));
            Assert.True(now.IsValid("31/12/2020"));
            Assert.False(now.IsValid(DateTime.Now.AddYears(1).ToString("dd/MM/yyyy")));
            Assert.False(now.IsValid("2020-12-31"));
            Assert.True(now.IsValid(null));

            // With a fixed date, that day itself is valid and the next day is not. Strings are
            // read in the given format only.
            var onDate = new DateNotValidAfter { ValidateOnDate = new DateTime(2024, 6, 30), InputDateFormat = "yyyy-MM-dd" };
            Assert.True(onDate.IsValid(new DateTime(2024, 6, 30)));
            Assert.False(onDate.IsValid("2024-07-01"));
            Assert.True(onDate.IsValid("2024-01-15"));
            Assert.False(onDate.IsValid("15/01/2024"));

            // With neither option set, even a date a year in the past is rejected.
            Assert.False(new DateNotValidAfter().IsValid(DateTime.Now.AddYears(-1)));
        }

        /// <summary>
        /// ContactForm has three string properties and one int, so only the strings are checked.
        /// </summary>
        private class ContactForm
        {
            public string name { get; set; }
            public string email { get; set; }
            public string message { get; set; }
            public int count { get; set; }
        }

        /// <summary>
        /// CallbackForm adds phone as a public field rather than a property, and it is checked too.
        /// </summary>
        private class CallbackForm : ContactForm
        {
            public string phone;
        }

        [Fact]
        public void SpamCheckerRejectsMarkupLinksAndForeignScripts()
        {
            // on a single value it works as a validation attribute, through IsValid(object)
            ValidationAttribute checker = new SpamChecker();
            // Plain Italian text passes, while markup, a URL scheme, Cyrillic and CJK text are
            // rejected. A non-string value such as 42 passes.
            Assert.True(checker.IsValid("Buongiorno, vorrei un preventivo"));
            Assert.False(checker.IsValid("<b>offerta</b>"));
            Assert.False(checker.IsValid("visit HTTP://x.example".ToLower()));
            Assert.False(checker.IsValid("Привет"));
            Assert.False(checker.IsValid("你好"));
            Assert.True(checker.IsValid(42));

            // By default, every string property of an object is checked, and an email value
            // containing "@" makes it fail.
            Assert.True(new SpamChecker().IsValid(new ContactForm { name = "Anna", message = "ciao", count = 3 }));
            Assert.False(new SpamChecker().IsValid(new ContactForm { name = "Anna", email = "anna@example.com" }));
            Assert.True(new SpamChecker(null, new List<string> { "email" }).IsValid(new ContactForm { name = "Anna", email = "anna@example.com" }));
            Assert.False(new SpamChecker(null, new List<string> { "email" }).IsValid(new ContactForm { name = "Anna", message = "ftp://x" }));
            // The list of allowed characters lets "@" through, but "<a>" is still rejected as a
            // single value.
            Assert.True(new SpamChecker(null, null, new List<char> { '@' }).IsValid(new ContactForm { email = "anna@example.com" }));
            Assert.False(((ValidationAttribute)new SpamChecker(null, null, new List<char> { '@' })).IsValid("<a>"));
            // A null object passes.
            Assert.True(new SpamChecker().IsValid<ContactForm>(null));
            Assert.False(new SpamChecker().IsValid("<b>offerta</b>"));
            // Properties inherited from ContactForm are checked on CallbackForm.
            Assert.False(new SpamChecker().IsValid(new CallbackForm { message = "<b>offerta</b>" }));
            Assert.False(new SpamChecker().IsValid(new CallbackForm { phone = "http://x" }));
            var noSymbols = new SpamChecker(null, null, new List<char> { '<', '>', '@' });
            Assert.True(noSymbols.IsValid(new ContactForm { email = "<anna@example.com>" }));
            Assert.False(noSymbols.IsValid(new ContactForm { message = "ftp://x" }));

            // A custom pattern takes the place of the default checks: a five-digit number fails,
            // and markup now passes.
            ValidationAttribute custom = new SpamChecker("\\d{5}");
            Assert.False(custom.IsValid("CAP 20100"));
            Assert.True(custom.IsValid("<b>"));
        }

        [Fact]
        public void InfocarDtos()
        {
            // RegistrationStart is read as yyyymm, so 202403 gives year "2024" and month "3"
            // unpadded, and 202411 gives month "11". A four-digit value yields a null year.
            Assert.Equal(("2024", "3"), (new InfocarVersion { RegistrationStart = 202403 }.YearFirstRegistration, new InfocarVersion { RegistrationStart = 202403 }.MonthFirstRegistration));
            Assert.Equal("11", new InfocarVersion { RegistrationStart = 202411 }.MonthFirstRegistration);
            Assert.Null(new InfocarVersion { RegistrationStart = 2024 }.YearFirstRegistration);

            var families = new[]
            {
                new InfocarFamilies { ModelGroup = "PUMA", BodyStyleCode = "SUV", VersionCode = 1 },
                new InfocarFamilies { ModelGroup = "PUMA", BodyStyleCode = "SUV", VersionCode = 2 },
                new InfocarFamilies { ModelGroup = "PUMA", BodyStyleCode = "VAN" }
            };
            // Families are distinct by model group and body style, and the first entry is kept:
            // VersionCodes 1 and 0 survive, and the second SUV is dropped.
            Assert.Equal(new[] { 1f, 0f }, families.Distinct(new InfocarFamiliesComparer()).Select(f => f.VersionCode));

            var sheets = new[]
            {
                new InfocarSpecSheet { VersionCode = 1, YearXX = 2024, MonthXX = 3, Version = "a" },
                new InfocarSpecSheet { VersionCode = 1, YearXX = 2024, MonthXX = 3, Version = "b" },
                new InfocarSpecSheet { VersionCode = 1, YearXX = 2024, MonthXX = 4, Version = "c" }
            };
            // Spec sheets are distinct by version, year and month, so "b" is dropped as a repeat
            // of "a", while "c", with month 4, is kept.
            Assert.Equal(new[] { "a", "c" }, sheets.Distinct(new InfocarSpecSheetComparer()).Select(s => s.Version));
        }
    }
}
