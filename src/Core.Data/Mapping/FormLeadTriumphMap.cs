/*
 * Gives FormLead a second table, FormLeadsTriumph, with the same database-generated ID key as
 * FormLeadMap.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.Mapping
{
    /// <summary>
    /// Mapping class
    /// </summary>
    public class FormLeadTriumphMap : IEntityTypeConfiguration<FormLead>
    {
        /// <summary>
        /// Configure EF
        /// </summary>
        /// <param name="builder">Entity builder</param>
        public void Configure(EntityTypeBuilder<FormLead> builder)
        {
            // Only the table name differs from FormLeadMap, so a context that applies this
            // configuration reads and writes leads in FormLeadsTriumph instead.
            builder.ToTable("FormLeadsTriumph");
            builder.HasKey(item => item.ID);
            builder.Property(item => item.ID).ValueGeneratedOnAdd();
        }
    }
}
