/*
 * Answers make, model, version and family lookups over the Infocar spec-sheet table through one
 * injected EF context. Each public query builds a filtered IQueryable that runs in the database
 * and is turned into an array or list. Version queries project rows into InfocarVersion and drop
 * duplicates, since many spec sheets can share one version code and date. Family queries share
 * GetMakeSpecSheets for filtering and GetFamilies for projection, ordering and de-duplication.
 */
using Zalrador.Core.Data.DataDbContexts;
using Zalrador.Core.Data.Interfaces;
using Zalrador.Core.Data.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalrador.Core.Data.Providers
{
    public class InfocarDataProvider : IInfocarDataProvider
    {
        private InfocarDataDbContext db;
        public InfocarDataProvider(InfocarDataDbContext infocarDataDbContext)
        {
            db = infocarDataDbContext;
        }
        /// <summary>
        /// Family and the optional group are matched without regard to case, by lowering both
        /// sides. An empty or whitespace group skips the group filter.
        /// </summary>
        public InfocarVersion[] GetVersions(int makeCode, string modelFamily, string modelGroup = "")
        {
            IQueryable<InfocarSpecSheet> query = db.InfocarSpecSheets.Where(v => v.MakeCode == makeCode && v.ModelFamily.ToLower() == modelFamily.ToLower());
            if (!string.IsNullOrWhiteSpace(modelGroup))
            {
                query = query.Where(v => v.ModelGroup.ToLower() == modelGroup.ToLower());
            }
            return query.Select(s => new InfocarVersion { Code = (int)s.VersionCode, YearXX = (int)s.YearXX, MonthXX = (int)s.MonthXX, Description = s.Version })
                .Distinct().ToArray();
        }
        public InfocarVersion[] GetVersions(int makeCode, string modelGroup)
        {
            return db.InfocarSpecSheets.Where(v => v.MakeCode == makeCode && v.ModelGroup.ToLower() == modelGroup.ToLower())
                .Select(s => new InfocarVersion { Code = (int)s.VersionCode, YearXX = (int)s.YearXX, MonthXX = (int)s.MonthXX, Description = s.Version })
                .Distinct().ToArray();
        }
        /// <summary>
        /// Keeps sheets that cover the whole requested span: a sheet must start at or before
        /// registrationStart and end at or after registrationEnd, and an end of 0 counts as open.
        /// For example, a sheet with start 10 and end 0 matches a request of 12 to 14, while one
        /// ending at 13 does not.
        /// </summary>
        public InfocarVersion[] GetVersions(int makeCode, string modelGroup, float registrationStart, float registrationEnd, string fuelCode = "")
        {
            IQueryable<InfocarSpecSheet> query = db.InfocarSpecSheets.Where(v => v.MakeCode == makeCode && v.ModelGroup.ToLower() == modelGroup.ToLower() && v.RegistrationStartN <= registrationStart
                && (v.RegistrationEndN == 0 || v.RegistrationEndN >= registrationEnd));
            // Fuel codes are compared upper-cased on both sides. An empty or whitespace code
            // leaves fuel unfiltered.
            if (!string.IsNullOrWhiteSpace(fuelCode))
            {
                query = query.Where(v => v.FuelCode.ToUpper() == fuelCode.ToUpper());
            }
            return query.Select(s => new InfocarVersion { Code = (int)s.VersionCode, YearXX = (int)s.YearXX, MonthXX = (int)s.MonthXX, Description = s.Version })
                .Distinct().ToArray();
        }
        /// <summary>
        /// Unlike the other overloads, this one also fills RegistrationStart, so two rows that
        /// differ only there stay separate after Distinct.
        /// </summary>
        public InfocarVersion[] GetVersions(int makeCode, int modelCode)
        {
            return db.InfocarSpecSheets.Where(v => v.MakeCode == makeCode && v.ModelCode == modelCode)
                .Select(s => new InfocarVersion { Code = (int)s.VersionCode, YearXX = (int)s.YearXX, MonthXX = (int)s.MonthXX, Description = s.Version, RegistrationStart = s.RegistrationStartN })
                .Distinct().ToArray();
        }
        public InfocarModel[] GetModels(int makeCode)
        {
            return db.InfocarSpecSheets.Where(v => v.MakeCode == makeCode)
                .Select(s => new InfocarModel { Code = (int)s.ModelCode, Description = s.Model })
                .Distinct().ToArray();
        }
        /// <summary>
        /// Returns null when no sheet matches. SingleOrDefault throws if more than one row shares
        /// the version, year and month.
        /// </summary>
        public InfocarSpecSheet GetSpecSheet(int versionCode, int yearxx, int monthxx)
        {
            return db.InfocarSpecSheets.SingleOrDefault(s => s.VersionCode == versionCode && s.YearXX == yearxx && s.MonthXX == monthxx);
        }
        public List<InfocarSpecSheet> GetSpecSheets(int versionCode)
        {
            return db.InfocarSpecSheets.Where(s => s.VersionCode == versionCode).ToList();
        }
        public InfocarFamilies[] GetAllFamilies()
        {
            return GetFamilies(db.InfocarSpecSheets);
        }
        /// <summary>
        /// Keeps only sheets whose RegistrationEndN is 0. GetFamilyOldModelsIncluded applies the
        /// same make and kind filters without that limit.
        /// </summary>
        public InfocarFamilies[] GetFamily(int makeCode, string type = "")
        {
            return GetFamilies(GetMakeSpecSheets(makeCode, type).Where(s => s.RegistrationEndN == 0));
        }
        public InfocarFamilies[] GetFamilyOldModelsIncluded(int makeCode, string type = "")
        {
            return GetFamilies(GetMakeSpecSheets(makeCode, type));
        }
        /// <summary>
        /// An empty or whitespace type leaves VehicleKind unfiltered; otherwise VehicleKind must
        /// match it exactly.
        /// </summary>
        private IQueryable<InfocarSpecSheet> GetMakeSpecSheets(int makeCode, string type)
        {
            IQueryable<InfocarSpecSheet> query = db.InfocarSpecSheets.Where(s => s.MakeCode == makeCode);
            if (!string.IsNullOrWhiteSpace(type))
            {
                query = query.Where(s => s.VehicleKind == type);
            }
            return query;
        }
        private InfocarFamilies[] GetFamilies(IQueryable<InfocarSpecSheet> query)
        {
            // Order comes from a correlated CarModels lookup on make description and model group,
            // and takes its default value when nothing matches. ToList runs the query before
            // Distinct, so InfocarFamiliesComparer removes duplicates in memory. The results are
            // then sorted by Order and, where Order is equal, by ModelGroup.
            return query.Select(s => new InfocarFamilies
            {
                MakeCode = (int)s.MakeCode,
                MakeDescription = s.Make,
                ModelGroup = s.ModelGroup,
                ModelFamily = s.ModelFamily,
                ModelCode = s.ModelCode,
                BodyStyleCode = s.BodyStyleCode,
                BodyStyleDescription = s.BodyStyleDescription,
                YearXX = s.YearXX,
                VersionCode = s.VersionCode,
                RegistrationStartN = s.RegistrationStartN,
                RegistrationEndN = s.RegistrationEndN,
                Order = db.CarModels.Where(m => m.MakeDescription == s.Make && m.ModelGroupCode == s.ModelGroup).Select(m => m.Order).FirstOrDefault()
            }).ToList()
                .Distinct(new InfocarFamiliesComparer())
                .OrderBy(f => f.Order).ThenBy(f => f.ModelGroup)
                .ToArray();
        }
    }
}
