/*
 * Entity Framework Core context over the same FormLead type as FormLeadsDbContext. Here the entity
 * is configured through FormLeadTriumphMap, so its mapping follows that class instead of
 * FormLeadMap.
 */
using Microsoft.EntityFrameworkCore;
using Zalrador.Core.Data.Mapping;
using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.DataDbContexts
{
    public class FormLeadsTriumphDbContext : DbContext
    {

        public DbSet<FormLead> FormLeads { get; set; }

        public FormLeadsTriumphDbContext(DbContextOptions<FormLeadsTriumphDbContext> options)
            : base(options)
        {
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            modelBuilder.ApplyConfiguration(new FormLeadTriumphMap());

        }
    }
}
