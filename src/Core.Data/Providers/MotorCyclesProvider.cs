/*
 * Reads motorcycle stock from an Entity Framework context and answers listing, counting, range and
 * facet queries for one dealer. Each query method builds a filter with BuildAllPredicates from a
 * CPWQuery, then sorts it with ApplyOrder, pages it with Skip and Max, and projects the field
 * named by DistinctField. GetMinMaxRange first passes the query through
 * ForceBusinessRuleToQueryParameters, which overwrites some lower bounds on the caller's object.
 * Every read uses AsNoTracking, so the returned entities are not tracked for saving. The accessory
 * methods filter a separate table by vehicle UID and by a one-letter type code.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using Zalrador.Core.Data.Interfaces;
using System.Linq.Expressions;
using Zalrador.Core.Data.Models;
using Zalrador.Core.Data.DataDbContexts;

namespace Zalrador.Core.Data.Providers
{
    /// <summary>
    /// Provider with no state except the injected context, so the result of each call depends only
    /// on its arguments and the database.
    /// </summary>
    public class MotorCyclesProvider : IMotorCyclesProvider
    {
        /// <summary>
        /// The context is received from the caller and is never disposed here, so its lifetime
        /// belongs to whoever created it.
        /// </summary>
        private MotorCyclesDbContext _db;

        public MotorCyclesProvider(MotorCyclesDbContext context)
        {
            _db = context;
        }

        #region Private methods

        /// <summary>
        /// Turns a short usage code into a filter on MacroUsageCode, comparing uppercased text so
        /// case does not matter on either side. For example "uk" becomes "UK" and matches rows
        /// whose code is USATO or KM ZERO.
        /// </summary>
        private Expression<Func<MotorCycle, bool>> MatchMacroUsageCode(string macroUsageCode)
        {
            switch (macroUsageCode.ToUpper())
            {
                case "N": return (c) => c.MacroUsageCode.ToUpper() == "NUOVO";
                case "U": return (c) => c.MacroUsageCode.ToUpper() == "USATO";
                case "K": return (c) => c.MacroUsageCode.ToUpper() == "KM ZERO";
                case "UK": return (c) => c.MacroUsageCode.ToUpper() == "USATO" || c.MacroUsageCode.ToUpper() == "KM ZERO";
                case "A": return (c) => c.MacroUsageCode.ToUpper() == "AZIENDALE";
                case "D": return (c) => c.MacroUsageCode.ToUpper() == "DEMO";
                case "CV": return (c) => c.MacroUsageCode.ToUpper() == "CONTO VENDITA";
                case "S": return (c) => c.MacroUsageCode.ToUpper() == "SEMESTRALE";
                // Any unrecognised code yields a condition that is true for every row, so the
                // usage filter does not narrow the result.
                default: return (c) => c.MacroUsageCode != null || c.MacroUsageCode == null;

            }
        }
        /// <summary>
        /// Returns an ordered query so callers can page with Skip and Take over a stable order;
        /// every branch assigns a value, so the result is never null.
        /// </summary>
        private IOrderedQueryable<MotorCycle> ApplyOrder(IQueryable<MotorCycle> query, VehiclesOrder order)
        {
            IOrderedQueryable<MotorCycle> outputQuery = null;
            switch (order)
            {
                case VehiclesOrder.DescriptionNameAscending: outputQuery = query.OrderBy(c => c.Description); break;
                case VehiclesOrder.DescriptionNameDescending: outputQuery = query.OrderByDescending(c => c.Description); break;
                case VehiclesOrder.RegistrationYearAscending: outputQuery = query.OrderBy(c => c.RegistrationDate); break;
                case VehiclesOrder.RegistrationYearDescending: outputQuery = query.OrderByDescending(c => c.RegistrationDate); break;
                case VehiclesOrder.SellingPriceAscending: outputQuery = query.OrderBy(c => c.SalePrice); break;
                case VehiclesOrder.SellingPriceDescending: outputQuery = query.OrderByDescending(c => c.SalePrice); break;
                case VehiclesOrder.KmAscending: outputQuery = query.OrderBy(c => c.Km); break;
                case VehiclesOrder.KmDescending: outputQuery = query.OrderByDescending(c => c.Km); break;
                // An order value with no case of its own falls back to ascending sale price.
                default: outputQuery = query.OrderBy(c => c.SalePrice); break;
            }
            return outputQuery;
        }
        /// <summary>
        /// Starts from PredicateBuilder.True and adds each active filter with And. Blank strings
        /// and null bounds add nothing, so an empty CPWQuery still limits rows to the dealer.
        /// </summary>
        private Expression<Func<MotorCycle, bool>> BuildAllPredicates(int dealerID, CPWQuery cpwQuery)
        {
            Expression<Func<MotorCycle, bool>> predicatesExpr = PredicateBuilder.True<MotorCycle>();
            // The dealer condition is added unconditionally, so no query built here can return
            // another dealer's vehicles.
            predicatesExpr = predicatesExpr.And(d => d.CodConc == dealerID);

            if (!String.IsNullOrWhiteSpace(cpwQuery.Brand))
            {
                // Both sides are uppercased so brand, model, fuel and transmission matches ignore
                // case.
                predicatesExpr = predicatesExpr.And(c => c.Brand.ToUpper() == cpwQuery.Brand.ToUpper());
            }

            if (!String.IsNullOrWhiteSpace(cpwQuery.ModelGroup))
            {
                predicatesExpr = predicatesExpr.And(c => c.Model.ToUpper() == cpwQuery.ModelGroup.ToUpper());
            }

            if (!String.IsNullOrWhiteSpace(cpwQuery.FuelCode))
            {
                predicatesExpr = predicatesExpr.And(c => c.Fuel.ToUpper() == cpwQuery.FuelCode.ToUpper());
            }

            if (cpwQuery.FromRegistrationYear.HasValue)
            {
                // Year bounds are inclusive and compare only the year part of RegistrationDate;
                // FromRegistrationYear 2015 keeps a bike registered in any month of 2015.
                predicatesExpr = predicatesExpr.And(c => c.RegistrationDate.Value.Year >= cpwQuery.FromRegistrationYear);
            }

            if (cpwQuery.ToRegistrationYear.HasValue)
            {
                predicatesExpr = predicatesExpr.And(c => c.RegistrationDate.Value.Year <= cpwQuery.ToRegistrationYear);
            }

            if (cpwQuery.FromSalePrice.HasValue)
            {
                // Price bounds are cast to decimal to match the SalePrice column type; both bounds
                // are inclusive.
                predicatesExpr = predicatesExpr.And(c => c.SalePrice >= (decimal)cpwQuery.FromSalePrice);
            }

            if (cpwQuery.ToSalePrice.HasValue)
            {
                predicatesExpr = predicatesExpr.And(c => c.SalePrice <= (decimal)cpwQuery.ToSalePrice);
            }

            if (cpwQuery.FromKm.HasValue)
            {
                predicatesExpr = predicatesExpr.And(c => c.Km >= cpwQuery.FromKm);
            }

            if (cpwQuery.ToKm.HasValue)
            {
                predicatesExpr = predicatesExpr.And(c => c.Km <= cpwQuery.ToKm);
            }

            if (!String.IsNullOrWhiteSpace(cpwQuery.MacroUsageCode))
            {
                // The usage code is mapped to a full description by MatchMacroUsageCode rather
                // than compared directly.
                predicatesExpr = predicatesExpr.And(MatchMacroUsageCode(cpwQuery.MacroUsageCode));
            }

            if (!String.IsNullOrWhiteSpace(cpwQuery.TransmissionCode))
            {
                predicatesExpr = predicatesExpr.And(c => c.Transmission.ToUpper() == cpwQuery.TransmissionCode.ToUpper());
            }

            return predicatesExpr;
        }
        /// <summary>
        /// Raises lower bounds in place on the passed object and returns the same instance, so the
        /// caller's CPWQuery stays changed after GetMinMaxRange. A null query is returned
        /// unchanged.
        /// </summary>
        private CPWQuery ForceBusinessRuleToQueryParameters(CPWQuery cpwQuery)
        {
            if (cpwQuery != null)
            {
                // && binds tighter than ||, so the bound is forced to 1900 when it is below 1900,
                // or whenever the distinct field is registrationyear, even if no bound was given.
                if (cpwQuery.FromRegistrationYear.HasValue && cpwQuery.FromRegistrationYear.Value < 1900d || cpwQuery.DistinctField.ToLower() == "registrationyear")
                {
                    cpwQuery.FromRegistrationYear = 1900.0d;
                }

                // Example: FromSalePrice 0.5 becomes 2; with DistinctField "SalePrice" and no
                // FromSalePrice, FromSalePrice is also set to 2.
                if (cpwQuery.FromSalePrice.HasValue && cpwQuery.FromSalePrice.Value < 2d || cpwQuery.DistinctField.ToLower() == "saleprice")
                {
                    cpwQuery.FromSalePrice = 2d;
                }

                if (cpwQuery.FromKm.HasValue && cpwQuery.FromKm.Value < 2d || cpwQuery.DistinctField.ToLower() == "km")
                {
                    cpwQuery.FromKm = 2d;
                }
            }
            return cpwQuery;
        }
        #endregion
        /// <summary>
        /// A group value, when present, replaces the dealer filter entirely, and dealerID is then
        /// ignored.
        /// </summary>
        public IList<MotorCycle> GetVehicles(int dealerID, int? GroupedCodConc)
        {
            if (GroupedCodConc.HasValue)
            {
                return _db.MotorCycles.AsNoTracking().Where(w => w.GroupedCodConc == GroupedCodConc).ToList();
            }
            else
            {
                return _db.MotorCycles.AsNoTracking().Where(w => w.CodConc == dealerID).ToList();
            }
        }

        public List<string> GetBrands()
        {
            return GetBrands(null);
        }

        /// <summary>
        /// With a dealer, returns the distinct brands of that dealer; with null, the distinct
        /// brands of all stock. Order is whatever the database returns.
        /// </summary>
        public List<string> GetBrands(int? dealerID)
        {
            if (dealerID != null)
            {
                return _db.MotorCycles.AsNoTracking().Where(v => v.CodConc == dealerID.Value)
                    .Select(v => v.Brand)
                    .Distinct()
                    .ToList();
            }
            else
            {
                return _db.MotorCycles.AsNoTracking()
                    .Select(v => v.Brand)
                    .Distinct()
                    .ToList();
            }
        }

        /// <summary>
        /// Counts with the full filter but without the bound clamping, ordering or paging applied
        /// in GetMinMaxRange.
        /// </summary>
        public int GetVehicleCount(int dealerID, CPWQuery cpwQuery)
        {
            return _db.MotorCycles.AsNoTracking().Where(BuildAllPredicates(dealerID, cpwQuery)).Count();
        }

        /// <summary>
        /// Returns null when the UID exists but belongs to another dealer, since both conditions
        /// must match.
        /// </summary>
        public MotorCycle GetVehicle(long uid, int dealerID)
        {
            return _db.MotorCycles.AsNoTracking().FirstOrDefault(c => c.UID == uid && c.CodConc == dealerID);
        }

        public int GetVehiclesTotal(int dealerID)
        {
            return _db.MotorCycles.AsNoTracking().Where(c => c.CodConc == dealerID).Count();
        }

        /// <summary>
        /// Returns the smallest and largest value of the field named by DistinctField within the
        /// filtered, ordered and paged rows. A null query, an unknown property name or an
        /// unsupported type gives empty strings.
        /// </summary>
        public MinMaxValue GetMinMaxRange(int dealerID, CPWQuery cpwQuery)
        {
            if (cpwQuery == null)
            {
                return new MinMaxValue
                {
                    Field = "",
                    Min = "",
                    Max = ""
                };
            }

            // Finds the property by name ignoring case, so "saleprice" and "SalePrice" select the
            // same property.
            System.Reflection.PropertyInfo minMaxProp = typeof(MotorCycle).GetProperties().FirstOrDefault(info => info.Name.ToLower() == cpwQuery.DistinctField.ToLower());

            if (minMaxProp != null)
            {
                // Clamping runs before the predicates are built, so the raised bounds take part in
                // the filter.
                cpwQuery = ForceBusinessRuleToQueryParameters(cpwQuery);

                Expression<Func<MotorCycle, bool>> predicatesExpr = BuildAllPredicates(dealerID, cpwQuery);

                IQueryable<MotorCycle> queryResult = _db.MotorCycles.AsNoTracking().Where(predicatesExpr);

                IOrderedQueryable<MotorCycle> orderedResult = ApplyOrder(queryResult, cpwQuery.Order);

                // Skip defaults to 0; with Skip 20 and Max 10 the range is taken over rows 21 to
                // 30 of the sorted result, not over all matches.
                int skip = cpwQuery.Skip.HasValue ? cpwQuery.Skip.Value : 0;

                if (cpwQuery.Max.HasValue)
                {
                    queryResult = orderedResult.Skip(skip).Take(cpwQuery.Max.Value);
                }
                else
                {
                    queryResult = orderedResult.Skip(skip);
                }

                // Only one of these selectors is set by the switch; the type checks below choose
                // which one to run.
                Expression<Func<MotorCycle, double?>> doubleExpr = null;
                Expression<Func<MotorCycle, string>> stringExpr = null;
                Expression<Func<MotorCycle, int?>> intExpr = null;
                Expression<Func<MotorCycle, decimal?>> decimalExpr = null;
                Expression<Func<MotorCycle, float?>> floatExpr = null;

                // The case names must equal the lowercased property name found above, and the
                // property's declared type must match the selector type, or no branch below runs.
                switch (minMaxProp.Name.ToLower())
                {
                    case "description": stringExpr = e => e.Description; break;
                    case "colour": stringExpr = e => e.Colour; break;
                    case "brand": stringExpr = e => e.Brand; break;
                    case "model": stringExpr = e => e.Model; break;
                    case "version": stringExpr = e => e.Version; break;
                    case "bodystyle": stringExpr = e => e.BodyStyle; break;
                    case "fuelcode": stringExpr = e => e.Fuel; break;
                    case "fuel": stringExpr = e => e.Fuel; break;
                    case "transmission": stringExpr = e => e.Transmission; break;
                    case "macrousagecode": stringExpr = e => e.MacroUsageCode; break;
                    case "warranty": stringExpr = e => e.Warranty; break;
                    
                    case "usagetypecode": intExpr = e => e.UsageTypeCode; break;
                    
                    // The year is an int widened to double so it fits the double selector; it is
                    // only used if the property found has type double?.
                    case "registrationyear": doubleExpr = e => e.RegistrationDate.Value.Year; break;
                    case "km": doubleExpr = e => e.Km; break;

                    case "saleprice": decimalExpr = e => e.SalePrice; break;
                    case "retailprice": decimalExpr = e => e.RetailPrice; break;

                    case "cilyndercapacity": floatExpr = e => e.CilynderCapacity; break;
                    case "warrantycode": intExpr = e => e.WarrantyCode; break;

                    default: break;
                }

                // String min and max are text order, and a null result, such as from an empty
                // page, becomes an empty string.
                if (minMaxProp.PropertyType == typeof(string) && stringExpr != null)
                {
                    var resultQuery = queryResult.Select(stringExpr);
                    return new MinMaxValue
                    {
                        Field = minMaxProp.Name,
                        Min = resultQuery.Min() ?? "",
                        Max = resultQuery.Max() ?? ""
                    };
                }
                else if (minMaxProp.PropertyType == typeof(int?) && intExpr != null)
                {
                    // For nullable numbers, Min and Max return null on an empty selection, and
                    // ToString on a null nullable gives an empty string.
                    var resultQuery = queryResult.Select(intExpr);
                    return new MinMaxValue
                    {
                        Field = minMaxProp.Name,
                        Min = resultQuery.Min().ToString(),
                        Max = resultQuery.Max().ToString()
                    };
                }
                else if (minMaxProp.PropertyType == typeof(double?) && doubleExpr != null)
                {
                    var resultQuery = queryResult.Select(doubleExpr);
                    return new MinMaxValue
                    {
                        Field = minMaxProp.Name,
                        Min = resultQuery.Min().ToString(),
                        Max = resultQuery.Max().ToString()
                    };
                }
                else if (minMaxProp.PropertyType == typeof(float?) && floatExpr != null)
                {
                    var resultQuery = queryResult.Select(floatExpr);
                    return new MinMaxValue
                    {
                        Field = minMaxProp.Name,
                        Min = resultQuery.Min().ToString(),
                        Max = resultQuery.Max().ToString()
                    };
                }
                else if (minMaxProp.PropertyType == typeof(decimal?) && decimalExpr != null)
                {
                    var resultQuery = queryResult.Select(decimalExpr);
                    return new MinMaxValue
                    {
                        Field = minMaxProp.Name,
                        Min = resultQuery.Min().ToString(),
                        Max = resultQuery.Max().ToString()
                    };
                }

                // Here Field is left unset, unlike the successful results.
                return new MinMaxValue
                {
                    Min = "",
                    Max = ""
                };
            }
            else
            {
                return new MinMaxValue
                {
                    Min = "",
                    Max = ""
                };
            }
        }

        /// <summary>
        /// Returns the distinct values of one field within the filtered, ordered and paged rows,
        /// and reports how many there are through count. Unknown or unsupported field names give an
        /// empty list with count 0.
        /// </summary>
        public List<DistinctValue> GetDistinct(int dealerID, out int count, CPWQuery cpwQuery)
        {
            count = 0;

            // Matching ignores case, as in GetMinMaxRange, but this method does not clamp the
            // bounds first.
            System.Reflection.PropertyInfo distinctProp = typeof(MotorCycle).GetProperties().FirstOrDefault(info => info.Name.ToLower() == cpwQuery.DistinctField.ToLower());

            if (distinctProp != null)
            {
                Expression<Func<MotorCycle, bool>> predicatesExpr = BuildAllPredicates(dealerID, cpwQuery);

                IQueryable<MotorCycle> queryResult = _db.MotorCycles.AsNoTracking().Where(predicatesExpr);
                IOrderedQueryable<MotorCycle> orderedResult = ApplyOrder(queryResult, cpwQuery.Order);

                int skip = cpwQuery.Skip.HasValue ? cpwQuery.Skip.Value : 0;

                if (cpwQuery.Max.HasValue)
                {
                    queryResult = orderedResult.Skip(skip).Take(cpwQuery.Max.Value);
                }
                else
                {
                    queryResult = orderedResult.Skip(skip);
                }

                Expression<Func<MotorCycle, DistinctValue>> distinctFieldExpr = null;

                switch (distinctProp.Name.ToLower())
                {
                    // Each projection keeps the requested spelling in Field and uses the same
                    // column for key and value, except usagetypecode.
                    case "brand": distinctFieldExpr = v => new DistinctValue { Field = "Brand", KeyObj = v.Brand, Value = v.Brand }; break;
                    case "modelgroup": distinctFieldExpr = v => new DistinctValue { Field = "ModelGroup", KeyObj = v.Model, Value = v.Model }; break;
                    case "bodystylecode": distinctFieldExpr = v => new DistinctValue { Field = "BodyStyleCode", KeyObj = v.BodyStyle, Value = v.BodyStyle }; break;
                    case "fuelcode": distinctFieldExpr = v => new DistinctValue { Field = "FuelCode", KeyObj = v.Fuel, Value = v.Fuel }; break;
                    case "transmissioncode": distinctFieldExpr = v => new DistinctValue { Field = "TransmissionCode", KeyObj = v.Transmission, Value = v.Transmission }; break;
                    // The key is the numeric usage type and the value is the macro usage
                    // description, so Distinct works on the pair.
                    case "usagetypecode": distinctFieldExpr = v => new DistinctValue { Field = "UsageTypeCode", KeyObj = v.UsageTypeCode, Value = v.MacroUsageCode }; break;
                    // A property that exists but has no projection here returns an empty list,
                    // with count still 0.
                    default: return new List<DistinctValue>();
                }

                // Distinct is applied after paging, so it sees only the rows on the requested
                // page.
                IQueryable<DistinctValue> distinctValues = queryResult.Select(distinctFieldExpr).Distinct();
                // Count and ToList each run the query on the database, so the count and the list
                // come from separate queries.
                count = distinctValues.Count();
                return distinctValues.ToList();
            }
            else
            {
                return new List<DistinctValue>();
            }
        }
        /// <summary>
        /// Returns the accessories of one vehicle, narrowed by type code after trimming and
        /// uppercasing, so " s" matches Standard.
        /// </summary>
        public List<MotorCycleAccessory> GetAccessories(long uid, VehicleAccessoryType type = VehicleAccessoryType.All)
        {
            var query = _db.MotorCyclesAccessory.AsNoTracking().Where(p => p.UID == uid);
            // All, and any value without a case, add no type filter and return every accessory of
            // the vehicle.
            switch (type)
            {
                case VehicleAccessoryType.Standard: query = query.Where(va => va.Type.Trim().ToUpper() == "S"); break;
                case VehicleAccessoryType.Optional: query = query.Where(va => va.Type.Trim().ToUpper() == "O"); break;
                case VehicleAccessoryType.Free: query = query.Where(va => va.Type.Trim().ToUpper() == "L"); break;
            }

            return query.ToList();
        }
        /// <summary>
        /// These wrappers fix the type argument and return the list from GetAccessories as an
        /// enumerable.
        /// </summary>
        public IEnumerable<MotorCycleAccessory> GetFreeAccessories(long uid)
        {
            return GetAccessories(uid, VehicleAccessoryType.Free);
        }
        public IEnumerable<MotorCycleAccessory> GetOptionalAccessories(long uid)
        {
            return GetAccessories(uid, VehicleAccessoryType.Optional);
        }
        public IEnumerable<MotorCycleAccessory> GetStandardAccessories(long uid)
        {
            return GetAccessories(uid, VehicleAccessoryType.Standard);
        }
    }
}
