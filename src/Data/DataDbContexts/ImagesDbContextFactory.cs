/*
 * Design-time factory that ignores its arguments and always returns an ImagesDbContext bound to
 * one fixed SQL Server connection string. MotorCycleImagesDbContextFactory uses that same server
 * and database.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;

namespace Zalrador.Core.Data.DataDbContexts
{
    public class ImagesDbContextFactory : IDesignTimeDbContextFactory<ImagesDbContext>
    {
        public ImagesDbContext CreateDbContext(string[] args)
        {
            var optionsBuilder = new DbContextOptionsBuilder<ImagesDbContext>();

            var ctx = new ImagesDbContext(optionsBuilder
                .UseSqlServer("Server=sql-balancer.example;Persist Security Info=True;User ID=cars-dbreader;database=vehiclesdb;Password=<password>")
                .Options);

            return ctx;
        }
    }
}
