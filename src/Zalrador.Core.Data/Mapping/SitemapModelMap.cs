/*
 * Maps SitemapModel to the Sitemaps table, keyed by CodConc, so each CodConc value holds one
 * Sitemap and LastUpdate. CodConc uses its property name as the column name.
 */
using Zalrador.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Zalrador.Core.Data.Mapping {
	public class SitemapModelMap : IEntityTypeConfiguration<SitemapModel> {
		public void Configure(
			EntityTypeBuilder<SitemapModel> builder) {

			builder.ToTable("Sitemaps");

			builder.HasKey(v => v.CodConc);

			builder.Property(v => v.Sitemap).HasColumnName("Sitemap");
			builder.Property(v => v.LastUpdate).HasColumnName("LastUpdate");
		}
	}
}
