/*
 * Entity Framework Core context holding two sets for vehicle images: image data records and image
 * blobs. Each set is shaped by its own mapping class, applied in OnModelCreating after the base
 * setup.
 */
using Microsoft.EntityFrameworkCore;
using Zalrador.Core.Data.Mapping;
using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.DataDbContexts
{
    public class ImagesDbContext : DbContext
    {
        public DbSet<VehicleImageData> VehicleImagesData { get; set; }
        public DbSet<VehicleImageBlob> VehicleImagesBlob { get; set; }

        public ImagesDbContext(DbContextOptions<ImagesDbContext> options)
            : base(options)
        {
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            modelBuilder.ApplyConfiguration(new VehicleImageDataMap());
            modelBuilder.ApplyConfiguration(new VehicleImageBlobMap());
        }
    }
}
