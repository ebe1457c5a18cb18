/*
 * A query contract for current and sold vehicles and their accessories. It also declares the
 * accessory-type filter used by the motorcycle provider and a sort-order enum.
 */
using Zalrador.Core.Data.Models;
using System.Collections.Generic;

namespace Zalrador.Core.Data.Interfaces
{
    public interface IVehiclesProvider
    {
        /// <summary>
        /// Returns the matching vehicles and also passes a count back through the out parameter.
        /// </summary>
        IList<Vehicle> GetVehicles(int dealerID, out int count, CPWQuery cpwQuery);

        Vehicle GetVehicleSold(long? uid = null, int? id = null, int? dealerID = null);

        /// <summary>
        /// Every lookup key is optional and defaults to null, so a caller supplies whichever of
        /// uid, id and dealer it has.
        /// </summary>
        Vehicle GetVehicle(long? uid = null, int? id = null, int? dealerID = null);

        IList<VehicleAccessoryStandard> GetAccessoriesStandard(int id, int dealerID);

        IList<VehicleAccessory> GetAccessories(int id, int dealerID, VehicleAccessoryType type = VehicleAccessoryType.All);
    }
    public enum VehicleAccessoryType
    {
        All,
        Standard,
        Optional,
        Free
    }

    /// <summary>
    /// The values pair each field's two directions, with even numbers ascending and odd numbers
    /// descending; for example, 4 sorts by selling price ascending and 5 sorts it descending.
    /// </summary>
    public enum VehiclesOrder
    {
        DescriptionNameAscending = 0,
        DescriptionNameDescending = 1,
        RegistrationYearAscending = 2,
        RegistrationYearDescending = 3,
        SellingPriceAscending = 4,
        SellingPriceDescending = 5,
        KmAscending = 6,
        KmDescending = 7
    }
}
