/*
 * Creates a FormLeadsDbContext for EF Core design-time tooling. It picks one of two fixed SQL
 * Server connection strings based on a command-line flag, and both strings name the same database.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using System.Linq;

namespace Zalrador.Core.Data.DataDbContexts
{
    public class FormLeadsDbContextFactory : IDesignTimeDbContextFactory<FormLeadsDbContext>
    {
        public FormLeadsDbContext CreateDbContext(string[] args)
        {
            var optionsBuilder = new DbContextOptionsBuilder<FormLeadsDbContext>();
            FormLeadsDbContext ctx = null;
            // Any argument exactly equal to "localContext" selects the first connection string. A
            // null args array, an empty one, or one without that flag falls through to the second.
            if (args?.FirstOrDefault(s => s == "localContext") != null)
            {
                ctx = new FormLeadsDbContext(optionsBuilder
                .UseSqlServer("Server=sql-local.example;Persist Security Info=True;User ID=sa;database=leadsdb;Password=<password>;TrustServerCertificate=True")
                .Options);
            }
            else
            {
                ctx = new FormLeadsDbContext(optionsBuilder
               .UseSqlServer("Server=sql.example;Persist Security Info=True;User ID=appuser;database=leadsdb;Password=<password>;TrustServerCertificate=True")
               .Options);
            }

            return ctx;
        }
    }
}
