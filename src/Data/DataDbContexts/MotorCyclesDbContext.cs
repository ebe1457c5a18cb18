/*
 * Entity Framework Core context over motorcycles and their accessories. Each entity type gets its
 * configuration from a dedicated map class in OnModelCreating, which EF Core runs when it first
 * builds the model for this context type.
 */
using Microsoft.EntityFrameworkCore;
using Zalrador.Core.Data.Mapping;
using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.DataDbContexts
{
    public class MotorCyclesDbContext : DbContext
    {
        public DbSet<MotorCycle> MotorCycles { get; set; }
        public DbSet<MotorCycleAccessory> MotorCyclesAccessory { get; set; }

        public MotorCyclesDbContext(DbContextOptions<MotorCyclesDbContext> options)
            : base(options)
        {
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            modelBuilder.ApplyConfiguration(new MotorCycleMap());
            modelBuilder.ApplyConfiguration(new MotorCycleAccessoryMap());
        }
    }
}
