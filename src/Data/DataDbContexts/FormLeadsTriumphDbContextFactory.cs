/*
 * Design-time factory for FormLeadsTriumphDbContext. It repeats the flag-based choice of
 * FormLeadsDbContextFactory with the same two connection strings, so both lead contexts point at
 * one database.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using System.Linq;

namespace Zalrador.Core.Data.DataDbContexts
{
    public class FormLeadsTriumphDbContextFactory : IDesignTimeDbContextFactory<FormLeadsTriumphDbContext>
    {
        public FormLeadsTriumphDbContext CreateDbContext(string[] args)
        {
            var optionsBuilder = new DbContextOptionsBuilder<FormLeadsTriumphDbContext>();
            FormLeadsTriumphDbContext ctx = null;
            // Matching is exact and case-sensitive. For example, args { "--verbose",
            // "localContext" } selects the first string, while { "LocalContext" } or a null array
            // selects the second.
            if(args?.FirstOrDefault(s => s == "localContext") != null)
            {
                ctx = new FormLeadsTriumphDbContext(optionsBuilder
                .UseSqlServer("Server=sql-local.example;Persist Security Info=True;User ID=sa;database=leadsdb;Password=<password>;TrustServerCertificate=True")
                .Options);
            }
            else
            {
                ctx = new FormLeadsTriumphDbContext(optionsBuilder
               .UseSqlServer("Server=sql.example;Persist Security Info=True;User ID=appuser;database=leadsdb;Password=<password>;TrustServerCertificate=True")
               .Options);
            }

            return ctx;
        }
    }
}
