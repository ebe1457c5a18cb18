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
        public InfocarVersion[] GetVersions(int makeCode, string modelGroup, float registrationStart, float registrationEnd, string fuelCode = "")
        {
            IQueryable<InfocarSpecSheet> query = db.InfocarSpecSheets.Where(v => v.MakeCode == makeCode && v.ModelGroup.ToLower() == modelGroup.ToLower() && v.RegistrationStartN <= registrationStart
                && (v.RegistrationEndN == 0 || v.RegistrationEndN >= registrationEnd));
            if (!string.IsNullOrWhiteSpace(fuelCode))
            {
                query = query.Where(v => v.FuelCode.ToUpper() == fuelCode.ToUpper());
            }
            return query.Select(s => new InfocarVersion { Code = (int)s.VersionCode, YearXX = (int)s.YearXX, MonthXX = (int)s.MonthXX, Description = s.Version })
                .Distinct().ToArray();
        }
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
        public InfocarSpecSheet GetSpecSheet(int versionCode, int yearxx, int monthxx)
        {
            return db.InfocarSpecSheets.SingleOrDefault(s => s.VersionCode == versionCode && s.YearXX == yearxx && s.MonthXX == monthxx);
        }
        public List<InfocarSpecSheet> GetSpecSheets(int versionCode)
        {
            return db.InfocarSpecSheets.Where(s => s.VersionCode == versionCode).ToList();
        }
    }
}
