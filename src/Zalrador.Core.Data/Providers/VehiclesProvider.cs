/*
 * Reads dealer cars through two contexts: IVehiclesDbContext for stock and accessories, and
 * VehiclesSoldDbContext for sold cars. GetVehicles combines one predicate from the dealer and the
 * filled CPWQuery fields, counts the matches, then orders and pages them. GetVehicle and
 * GetVehicleSold share FindVehicle, so the same optional keys narrow either table. Every query
 * uses AsNoTracking, so the returned entities are not change-tracked and editing them saves
 * nothing.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Zalrador.Core.Data.Interfaces;
using Zalrador.Core.Data.Models;
using Zalrador.Core.Data.DataDbContexts;

namespace Zalrador.Core.Data.Providers
{
    public class VehiclesProvider : IVehiclesProvider
    {
        private IVehiclesDbContext _db;
        private VehiclesSoldDbContext _dbSold;

        public VehiclesProvider(IVehiclesDbContext context, VehiclesSoldDbContext soldContext)
        {
            _db = context;
            _dbSold = soldContext;
        }

        #region Private methods

        /// <summary>
        /// Any VehiclesOrder value not listed here sorts by SalePrice ascending.
        /// </summary>
        private IOrderedQueryable<Vehicle> ApplyOrder(IQueryable<Vehicle> query, VehiclesOrder order)
        {
            switch (order)
            {
                case VehiclesOrder.DescriptionNameAscending: return query.OrderBy(c => c.Description);
                case VehiclesOrder.DescriptionNameDescending: return query.OrderByDescending(c => c.Description);
                case VehiclesOrder.RegistrationYearAscending: return query.OrderBy(c => c.RegistrationYear);
                case VehiclesOrder.RegistrationYearDescending: return query.OrderByDescending(c => c.RegistrationYear);
                case VehiclesOrder.SellingPriceDescending: return query.OrderByDescending(c => c.SalePrice);
                case VehiclesOrder.KmAscending: return query.OrderBy(c => c.Km);
                case VehiclesOrder.KmDescending: return query.OrderByDescending(c => c.Km);
                default: return query.OrderBy(c => c.SalePrice);
            }
        }

        /// <summary>
        /// Starts from an always-true predicate and ANDs in the dealer filter, then one clause per
        /// filled field. Strings that are null, empty or whitespace, and range bounds without a
        /// value, add nothing. cpwQuery must not be null, or the first check throws. Range bounds
        /// are inclusive; for example, FromKm 10000 and ToKm 20000 keep a car with 15000 km.
        /// </summary>
        private Expression<Func<Vehicle, bool>> BuildAllPredicates(int dealerID, CPWQuery cpwQuery)
        {
            Expression<Func<Vehicle, bool>> predicatesExpr = PredicateBuilder.True<Vehicle>();
            predicatesExpr = predicatesExpr.And(d => d.CodConc == dealerID);

            if (!String.IsNullOrWhiteSpace(cpwQuery.Brand))
            {
                // Both sides are upper-cased, so matching ignores case and "ford" finds "FORD". A
                // row with a null Brand never matches.
                predicatesExpr = predicatesExpr.And(c => c.Brand.ToUpper() == cpwQuery.Brand.ToUpper());
            }

            if (!String.IsNullOrWhiteSpace(cpwQuery.ModelGroup))
            {
                predicatesExpr = predicatesExpr.And(c => c.ModelGroup.ToUpper() == cpwQuery.ModelGroup.ToUpper());
            }

            if (!String.IsNullOrWhiteSpace(cpwQuery.FuelCode))
            {
                predicatesExpr = predicatesExpr.And(c => c.FuelCode.ToUpper() == cpwQuery.FuelCode.ToUpper());
            }

            if (!String.IsNullOrWhiteSpace(cpwQuery.TransmissionCode))
            {
                predicatesExpr = predicatesExpr.And(c => c.TransmissionCode.ToUpper() == cpwQuery.TransmissionCode.ToUpper());
            }

            if (!String.IsNullOrWhiteSpace(cpwQuery.MacroUsageCode))
            {
                predicatesExpr = predicatesExpr.And(c => c.MacroUsageCode.ToUpper() == cpwQuery.MacroUsageCode.ToUpper());
            }

            if (!String.IsNullOrWhiteSpace(cpwQuery.VehicleType))
            {
                predicatesExpr = predicatesExpr.And(c => c.VehicleType.ToUpper() == cpwQuery.VehicleType.ToUpper());
            }

            if (cpwQuery.FromRegistrationYear.HasValue)
            {
                // A car with no registration year fails both year bounds, because a comparison
                // with null is false.
                predicatesExpr = predicatesExpr.And(c => c.RegistrationYear >= cpwQuery.FromRegistrationYear);
            }

            if (cpwQuery.ToRegistrationYear.HasValue)
            {
                predicatesExpr = predicatesExpr.And(c => c.RegistrationYear <= cpwQuery.ToRegistrationYear);
            }

            if (cpwQuery.FromSalePrice.HasValue)
            {
                predicatesExpr = predicatesExpr.And(c => c.SalePrice >= cpwQuery.FromSalePrice);
            }

            if (cpwQuery.ToSalePrice.HasValue)
            {
                predicatesExpr = predicatesExpr.And(c => c.SalePrice <= cpwQuery.ToSalePrice);
            }

            if (cpwQuery.FromKm.HasValue)
            {
                predicatesExpr = predicatesExpr.And(c => c.Km >= cpwQuery.FromKm);
            }

            if (cpwQuery.ToKm.HasValue)
            {
                predicatesExpr = predicatesExpr.And(c => c.Km <= cpwQuery.ToKm);
            }

            return predicatesExpr;
        }

        /// <summary>
        /// Each key that has a value adds a Where, so uid, id and dealer combine with AND. If no
        /// row matches, the result is null. With all three keys null, it returns whichever row
        /// comes first, since there is no ordering.
        /// </summary>
        private static Vehicle FindVehicle(IQueryable<Vehicle> vehicles, long? uid, int? id, int? dealerID)
        {
            if (uid.HasValue)
            {
                vehicles = vehicles.Where(v => v.UID == uid.Value);
            }
            if (id.HasValue)
            {
                vehicles = vehicles.Where(v => v.ID == id.Value);
            }
            if (dealerID.HasValue)
            {
                vehicles = vehicles.Where(v => v.CodConc == dealerID.Value);
            }
            return vehicles.FirstOrDefault();
        }
        #endregion

        public IList<Vehicle> GetVehicles(int dealerID, out int count, CPWQuery cpwQuery)
        {
            IQueryable<Vehicle> queryResult = _db.Vehicles.AsNoTracking().Where(BuildAllPredicates(dealerID, cpwQuery));
            // The count is taken before ordering and paging, so it is the total number of matches.
            // With 25 matches, Skip 20 and Max 10, count is 25 and 5 cars come back.
            count = queryResult.Count();

            IOrderedQueryable<Vehicle> orderedResult = ApplyOrder(queryResult, cpwQuery.Order);

            // A missing Skip starts at the first row, and a missing Max below returns every row
            // after it.
            int skip = cpwQuery.Skip.HasValue ? cpwQuery.Skip.Value : 0;

            if (cpwQuery.Max.HasValue)
            {
                return orderedResult.Skip(skip).Take(cpwQuery.Max.Value).ToList();
            }
            return orderedResult.Skip(skip).ToList();
        }

        public Vehicle GetVehicle(long? uid = null, int? id = null, int? dealerID = null)
        {
            return FindVehicle(_db.Vehicles.AsNoTracking(), uid, id, dealerID);
        }

        /// <summary>
        /// Takes the same keys as GetVehicle but searches the sold vehicles' context.
        /// </summary>
        public Vehicle GetVehicleSold(long? uid = null, int? id = null, int? dealerID = null)
        {
            return FindVehicle(_dbSold.VehiclesSold.AsNoTracking(), uid, id, dealerID);
        }

        public IList<VehicleAccessoryStandard> GetAccessoriesStandard(int id, int dealerID)
        {
            return _db.VehicleAccessoryStandard.AsNoTracking().Where(a => a.ID == id && a.DealerID == dealerID).ToList();
        }

        /// <summary>
        /// Type letters are trimmed and upper-cased before matching, so " s" counts as Standard.
        /// All, and any value not listed, applies no type filter.
        /// </summary>
        public IList<VehicleAccessory> GetAccessories(int id, int dealerID, VehicleAccessoryType type = VehicleAccessoryType.All)
        {
            var query = _db.VehicleAccessory.AsNoTracking().Where(a => a.ID == id && a.DealerID == dealerID);
            switch (type)
            {
                case VehicleAccessoryType.Standard: query = query.Where(va => va.Type.Trim().ToUpper() == "S"); break;
                case VehicleAccessoryType.Optional: query = query.Where(va => va.Type.Trim().ToUpper() == "O"); break;
                case VehicleAccessoryType.Free: query = query.Where(va => va.Type.Trim().ToUpper() == "L"); break;
            }

            return query.ToList();
        }
    }
}
