/*
 * Creates and drops the CacheUpdates table for CacheUpdateDbContext, and records the model that
 * this migration leaves behind. The migrations tooling runs Up and Down as inverse steps.
 * BuildTargetModel describes the same entity shape that CacheUpdateDataMap configures and that the
 * context snapshot records.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Zalrador.Core.Data.DataDbContexts;

namespace Zalrador.Core.Data.Migrations
{
    [DbContext(typeof(CacheUpdateDbContext))]
    [Migration("20171214085043_CacheUpdateInitialMigration")]
    public class CacheUpdateInitialMigration : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // ID uses SQLite autoincrement. Context and IDDealers allow null, while IsDone must
            // always hold a value.
            migrationBuilder.CreateTable(
                name: "CacheUpdates",
                columns: table => new
                {
                    ID = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Context = table.Column<string>(nullable: true),
                    IDDealers = table.Column<string>(nullable: true),
                    IsDone = table.Column<bool>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_CacheUpdates", x => x.ID);
                });
        }

        /// <summary>
        /// Reverting drops the whole table, so any stored cache-update rows are lost.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "CacheUpdates");
        }

        /// <summary>
        /// Describes the model as it stands after Up has run, with the entity identified by its
        /// full type name as a string.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasAnnotation("ProductVersion", "2.0.1-rtm-125");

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
