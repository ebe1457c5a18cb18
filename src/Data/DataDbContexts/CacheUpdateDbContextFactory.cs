/*
 * Builds a CacheUpdateDbContext for EF Core design-time tools such as migrations. It ignores its
 * arguments and points the context at SQLite through a fixed connection string.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;

namespace Zalrador.Core.Data.DataDbContexts
{
    public class CacheUpdateDbContextFactory : IDesignTimeDbContextFactory<CacheUpdateDbContext>
    {
        public CacheUpdateDbContext CreateDbContext(string[] args)
        {
            var optionsBuilder = new DbContextOptionsBuilder<CacheUpdateDbContext>();
            // The file path is relative, so SQLite resolves it against the working directory of
            // the process running the tool.
            optionsBuilder.UseSqlite("Data Source=cacheupdate.db");

            return new CacheUpdateDbContext(optionsBuilder.Options);
        }
    }
}
