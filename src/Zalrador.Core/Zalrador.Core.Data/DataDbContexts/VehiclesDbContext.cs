/*
 * An Entity Framework Core context over vehicles, their accessories, standard accessories, spec
 * sheets and car models. Each entity's table mapping lives in its own configuration class, and all
 * of them are applied when the model is built. It implements the shared vehicle interface, so
 * callers written against that interface can use it or the sold-entities variant.
 */
using Microsoft.EntityFrameworkCore;
using Zalrador.Core.Data.Mapping;
using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.DataDbContexts
{
    public class VehiclesDbContext : DbContext, IVehiclesDbContext
    {
        public DbSet<Vehicle> Vehicles { get; set; }
        public DbSet<VehicleAccessory> VehicleAccessory { get; set; }
        public DbSet<VehicleAccessoryStandard> VehicleAccessoryStandard { get; set; }
        public DbSet<InfocarSpecSheet> InfocarSpecSheets { get; set; }
        public DbSet<CarModel> CarModels { get; set; }

        /// <summary>
        /// The options carry the database provider and connection settings and are passed unchanged
        /// to DbContext.
        /// </summary>
        public VehiclesDbContext(DbContextOptions<VehiclesDbContext> options) : base(options)
        {

        }
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            modelBuilder.ApplyConfiguration(new VehicleMap());
            modelBuilder.ApplyConfiguration(new VehicleAccessoryMap());
            modelBuilder.ApplyConfiguration(new VehicleAccessoryStandardMap());
            modelBuilder.ApplyConfiguration(new InfocarSpecSheetMap());
            modelBuilder.ApplyConfiguration(new CarModelMap());
        }
    }
}
