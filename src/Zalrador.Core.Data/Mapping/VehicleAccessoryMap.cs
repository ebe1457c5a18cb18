/*
 * Maps VehicleAccessory to View_ListaAccessori, renaming DealerID, Description, Type and Price to
 * their columns.
 */
using Zalrador.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Zalrador.Core.Data.Mapping {
	public class VehicleAccessoryMap : IEntityTypeConfiguration<VehicleAccessory> {
		public void Configure(EntityTypeBuilder<VehicleAccessory> builder) {
			builder.ToTable("View_ListaAccessori");

			// ID and CODQRT get no HasColumnName, so EF Core expects columns with those exact
			// names. All three key parts together identify one row.
			builder.HasKey(car => new {car.ID, car.DealerID, car.CODQRT});

			builder.Property(car => car.DealerID).HasColumnName("CodConc");
			builder.Property(car => car.Description).HasColumnName("Descrizione");
			builder.Property(car => car.Type).HasColumnName("Tipo");
			builder.Property(car => car.Price).HasColumnName("prezzo");
		}
	}
}
