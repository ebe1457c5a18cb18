/*
 * Entity Framework Core context with a single set of sitemap models, configured by SitemapModelMap
 * when the model is built. The database it reaches depends entirely on the options the caller
 * passes in.
 */
using Microsoft.EntityFrameworkCore;
using Zalrador.Core.Data.Mapping;
using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.DataDbContexts
{
    public class SitemapsDbContext : DbContext
    {
        public DbSet<SitemapModel> SitemapModels { get; set; }

        public SitemapsDbContext(DbContextOptions<SitemapsDbContext> options)
            : base(options)
        {
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            modelBuilder.ApplyConfiguration(new SitemapModelMap());
        }
    }
}
