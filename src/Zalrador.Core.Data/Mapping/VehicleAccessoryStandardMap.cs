/*
 * Maps VehicleAccessoryStandard to View_ListaAccessoriSerie in the same way as
 * VehicleAccessoryMap, but with no price column.
 */
using Zalrador.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Zalrador.Core.Data.Mapping {
	public class VehicleAccessoryStandardMap : IEntityTypeConfiguration<VehicleAccessoryStandard> {
		public void Configure(EntityTypeBuilder<VehicleAccessoryStandard> builder) {

			builder.ToTable("View_ListaAccessoriSerie");

			// ID, DealerID and CODQRT together must be unique per row. ID and CODQRT use their
			// property names as column names.
			builder.HasKey(car => new {car.ID, car.DealerID, car.CODQRT});

			builder.Property(car => car.DealerID).HasColumnName("CodConc");
			builder.Property(car => car.Description).HasColumnName("Descrizione");
			builder.Property(car => car.Type).HasColumnName("Tipo");
		}
	}
}
