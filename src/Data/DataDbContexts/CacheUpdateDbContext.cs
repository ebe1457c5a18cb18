/*
 * Entity Framework Core context over a single set of cache update records. How CacheUpdateData is
 * stored comes from CacheUpdateDataMap, which is applied after the base model setup when EF Core
 * builds the model.
 */
using Microsoft.EntityFrameworkCore;
using Zalrador.Core.Data.Mapping;
using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.DataDbContexts
{
    public class CacheUpdateDbContext : DbContext
    {
        public DbSet<CacheUpdateData> CacheUpdatesData { get; set; }

        public CacheUpdateDbContext(DbContextOptions<CacheUpdateDbContext> options)
            : base(options)
        {
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            modelBuilder.ApplyConfiguration(new CacheUpdateDataMap());
        }
    }
}
