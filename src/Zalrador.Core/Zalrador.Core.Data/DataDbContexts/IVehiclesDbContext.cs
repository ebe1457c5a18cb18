/*
 * Declares the five entity sets shared by the two vehicle contexts that implement it, so callers
 * can query vehicles, accessories, spec sheets and car models without depending on either concrete
 * context.
 */
using Microsoft.EntityFrameworkCore;
using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.DataDbContexts
{
    public interface IVehiclesDbContext
    {
        DbSet<Vehicle> Vehicles { get; set; }
        DbSet<VehicleAccessory> VehicleAccessory { get; set; }
        DbSet<VehicleAccessoryStandard> VehicleAccessoryStandard { get; set; }
        DbSet<InfocarSpecSheet> InfocarSpecSheets { get; set; }
        DbSet<CarModel> CarModels { get; set; }
    }
}
