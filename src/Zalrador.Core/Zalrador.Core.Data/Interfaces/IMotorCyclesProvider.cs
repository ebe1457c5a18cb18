/*
 * A query contract for motorcycle listings by dealer. It covers vehicles, totals, brands and
 * accessories by type, plus distinct values, counts and min/max ranges for a CPWQuery filter.
 */
using Zalrador.Core.Data.Models;
using System.Collections.Generic;

namespace Zalrador.Core.Data.Interfaces
{
    public interface IMotorCyclesProvider
    {
        /// <summary>
        /// The type defaults to All, from the accessory enum declared next to IVehiclesProvider.
        /// </summary>
        List<MotorCycleAccessory> GetAccessories(long uid, VehicleAccessoryType type = VehicleAccessoryType.All);

        List<string> GetBrands();

        List<string> GetBrands(int? dealerID);

        /// <summary>
        /// Returns the distinct values for the query and also passes a count back through the out
        /// parameter, so a single call yields both.
        /// </summary>
        List<DistinctValue> GetDistinct(int dealerID, out int count, CPWQuery cpwQuery);

        IEnumerable<MotorCycleAccessory> GetFreeAccessories(long uid);

        MinMaxValue GetMinMaxRange(int dealerID, CPWQuery cpwQuery);

        IEnumerable<MotorCycleAccessory> GetOptionalAccessories(long uid);

        IEnumerable<MotorCycleAccessory> GetStandardAccessories(long uid);

        MotorCycle GetVehicle(long uid, int dealerID);

        int GetVehicleCount(int dealerID, CPWQuery cpwQuery);

        IList<MotorCycle> GetVehicles(int dealerID, int? GroupedCodConc);

        int GetVehiclesTotal(int dealerID);
    }

}
