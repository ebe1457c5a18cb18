/*
 * Maps VehicleAccessoryAS24 rows of ListaAccessori_AS24 onto properties whose names differ from
 * their columns.
 */
using Zalrador.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Zalrador.Core.Data.Mapping {
	public class VehicleAccessoryAS24Map : IEntityTypeConfiguration<VehicleAccessoryAS24> {
		public void Configure(EntityTypeBuilder<VehicleAccessoryAS24> builder) {

			builder.ToTable("ListaAccessori_AS24");

			// The key joins Uid, CodConc and CodAccAS24. One Uid may carry many accessory codes,
			// and the same Uid under another CodConc is a separate row.
			builder.HasKey(car => new { car.ID, car.DealerID, car.CODAS24 });

			builder.Property(car => car.DealerID).HasColumnName("CodConc");
			builder.Property(car => car.ID).HasColumnName("Uid");
			builder.Property(car => car.CODAS24).HasColumnName("CodAccAS24");
		}
	}
}
