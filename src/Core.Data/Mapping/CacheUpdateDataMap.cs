/*
 * Configures how Entity Framework Core stores CacheUpdateData: the CacheUpdates table, with ID as
 * its key.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.Mapping
{

    /// <summary>
    /// Mapping class
    /// </summary>
    public class CacheUpdateDataMap : IEntityTypeConfiguration<CacheUpdateData>
    {
        /// <summary>
        /// Configure EF
        /// </summary>
        /// <param name="builder">Entity builder</param>
        public void Configure(EntityTypeBuilder<CacheUpdateData> builder)
        {
            builder.ToTable("CacheUpdates");
            builder.HasKey(item => item.ID);
            // The database assigns ID on insert, which matches the autoincrement column that the
            // cache-update migration creates.
            builder.Property(item => item.ID).ValueGeneratedOnAdd();
        }
    }
}
