/*
 * Records the current CacheUpdateDbContext model. Entity Framework Core compares this snapshot
 * with the live model when a new migration is added, and emits only the differences.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Zalrador.Core.Data.DataDbContexts;

namespace Zalrador.Core.Data.Migrations
{
    [DbContext(typeof(CacheUpdateDbContext))]
    class CacheUpdateDbContextModelSnapshot : ModelSnapshot
    {
        protected override void BuildModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasAnnotation("ProductVersion", "2.0.1-rtm-125");

            // The properties, key and table here match the target model of the initial
            // cache-update migration, so the two must change together when the entity changes.
            modelBuilder.Entity("Zalrador.Core.Data.Models.CacheUpdateData", b =>
                {
                    b.Property<int>("ID")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("Context");

                    b.Property<string>("IDDealers");

                    b.Property<bool>("IsDone");

                    b.HasKey("ID");

                    b.ToTable("CacheUpdates");
                });
        }
    }
}
