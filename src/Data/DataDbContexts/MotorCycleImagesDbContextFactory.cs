/*
 * Design-time factory that ignores its arguments. It always builds a MotorCycleImagesDbContext on
 * the same fixed SQL Server connection string that ImagesDbContextFactory uses, so tooling for
 * both contexts runs against one database.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;

namespace Zalrador.Core.Data.DataDbContexts
{
    public class MotorCycleImagesDbContextFactory : IDesignTimeDbContextFactory<MotorCycleImagesDbContext>
    {
        public MotorCycleImagesDbContext CreateDbContext(string[] args)
        {
            var optionsBuilder = new DbContextOptionsBuilder<MotorCycleImagesDbContext>();

            var ctx = new MotorCycleImagesDbContext(optionsBuilder
                .UseSqlServer("Server=sql-balancer.example;Persist Security Info=True;User ID=cars-dbreader;database=vehiclesdb;Password=<password>")
                .Options);

            return ctx;
        }
    }
}
