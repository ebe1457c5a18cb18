/*
 * Read-only lookups over Infocar catalogue data: families, models and versions for a make code,
 * and spec sheets for a version code.
 */
using Zalrador.Core.Data.Models;
using System.Collections.Generic;

namespace Zalrador.Core.Data.Interfaces
{
    public interface IInfocarDataProvider
    {

        InfocarFamilies[] GetAllFamilies();
        InfocarFamilies[] GetFamily(int makeCode, string type = "");
        InfocarFamilies[] GetFamilyOldModelsIncluded(int makeCode, string type = "");
        InfocarModel[] GetModels(int makeCode);
        /// <summary>
        /// Selects one spec sheet for a version at the given year and month; GetSpecSheets below
        /// returns every sheet for that version.
        /// </summary>
        InfocarSpecSheet GetSpecSheet(int versionCode, int yearxx, int monthxx);
        List<InfocarSpecSheet> GetSpecSheets(int versionCode);
        InfocarVersion[] GetVersions(int makeCode, int modelCode);
        InfocarVersion[] GetVersions(int makeCode, string modelGroup);
        InfocarVersion[] GetVersions(int makeCode, string modelFamily, string modelGroup = "");
        /// <summary>
        /// Narrows the versions by a registration range passed as floats, with an optional fuel
        /// code that defaults to an empty string.
        /// </summary>
        InfocarVersion[] GetVersions(int makeCode, string modelGroup, float registrationStart, float registrationEnd, string fuelCode = "");
    }
}
