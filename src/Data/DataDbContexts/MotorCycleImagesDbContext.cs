/*
 * Entity Framework Core context for motorcycle images, exposing image data records and image link
 * records as two sets. MotorCycleImageDataMap and MotorCycleImageLinkMap configure them after the
 * base model setup runs.
 */
using Microsoft.EntityFrameworkCore;
using Zalrador.Core.Data.Mapping;
using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.DataDbContexts
{
    public class MotorCycleImagesDbContext : DbContext
    {
        public DbSet<MotorCycleImageData> MotorCyclesImagesData { get; set; }
        public DbSet<MotorCycleImageLink> MotorCycleImagesLink { get; set; }

        public MotorCycleImagesDbContext(DbContextOptions<MotorCycleImagesDbContext> options)
            : base(options)
        {
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            modelBuilder.ApplyConfiguration(new MotorCycleImageDataMap());
            modelBuilder.ApplyConfiguration(new MotorCycleImageLinkMap());
        }
    }
}
