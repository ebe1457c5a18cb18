/*
 * Entity Framework Core context combining spec sheets and car models in one model.
 * InfocarSpecSheetMap and CarModelMap are both applied when the model is built, so table, key or
 * relationship changes for either entity belong in those classes.
 */
using Microsoft.EntityFrameworkCore;
using Zalrador.Core.Data.Mapping;
using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.DataDbContexts
{
    public class InfocarDataDbContext : DbContext
    {
        public DbSet<InfocarSpecSheet> InfocarSpecSheets { get; set; }
        public DbSet<CarModel> CarModels { get; set; }

        public InfocarDataDbContext(DbContextOptions<InfocarDataDbContext> options)
            : base(options)
        {
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            modelBuilder.ApplyConfiguration(new InfocarSpecSheetMap());
            modelBuilder.ApplyConfiguration(new CarModelMap());
        }
    }
}
