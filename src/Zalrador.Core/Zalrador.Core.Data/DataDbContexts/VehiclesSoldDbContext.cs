/*
 * A separate EF Core context that exposes only vehicles, through the VehiclesSold set. It maps
 * them with its own sold-vehicle configuration instead of the main vehicle mapping, and it does
 * not implement the shared vehicle interface.
 */
using Microsoft.EntityFrameworkCore;
using Zalrador.Core.Data.Mapping;
using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.DataDbContexts
{
    public class VehiclesSoldDbContext : DbContext
    {
        public DbSet<Vehicle> VehiclesSold { get; set; }

        public VehiclesSoldDbContext(DbContextOptions<VehiclesSoldDbContext> options) : base(options)
        {
     
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            modelBuilder.ApplyConfiguration(new VehicleSoldMap());
        }
    }
}
