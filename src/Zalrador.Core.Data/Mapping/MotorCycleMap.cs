/*
 * Tells Entity Framework Core how the MotorCycle entity lines up with the
 * CPW_BIKE_DettaglioVeicoli table. It sets the key, the column each property reads and writes, and
 * the SQL type of the two price columns. It also sets how the stato integer turns into a State
 * value, and which properties stay out of the table. EF Core runs Configure while it builds the
 * model, so any change here affects every MotorCycle query and save.
 */
using Zalrador.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Zalrador.Core.Data.Mapping {
	public class MotorCycleMap : IEntityTypeConfiguration<MotorCycle> {
		public void Configure(EntityTypeBuilder<MotorCycle> builder) {
			builder.ToTable("CPW_BIKE_DettaglioVeicoli");

			// UID alone identifies a row, so EF Core tracks each MotorCycle by it and updates go
			// to the row whose Uid column matches.
			builder.HasKey(mc => mc.UID);

			builder.Property(mc => mc.UID).HasColumnName("Uid");
			builder.Property(mc => mc.CodConc).HasColumnName("CodConc");
			// Most property names differ from their column names. LINQ queries use the property
			// names, while raw SQL against this table must use the column names given here.
			builder.Property(mc => mc.Brand).HasColumnName("Marca");
			builder.Property(mc => mc.Model).HasColumnName("Modello");
			builder.Property(mc => mc.Version).HasColumnName("Allestimento");
			builder.Property(mc => mc.Description).HasColumnName("NomeCompleto");
			builder.Property(mc => mc.DossierID).HasColumnName("Pratica");
			// decimal(10,2) keeps two digits after the point and at most eight before it. For
			// example, 12345678.99 fits but 123456789.00 does not.
			builder.Property(mc => mc.SalePrice)
				.HasColumnName("prezzovendita")
				.HasColumnType("decimal(10,2)");
			builder.Property(mc => mc.Km).HasColumnName("Km");
			builder.Property(mc => mc.Colour).HasColumnName("COLORE");
			// ColourClass is stored in the column named Description, while the Description
			// property reads NomeCompleto. Keep the two apart when renaming either one.
			builder.Property(mc => mc.ColourClass).HasColumnName("Description");
			builder.Property(mc => mc.KWPower).HasColumnName("PotenzaKW");
			builder.Property(mc => mc.HP).HasColumnName("PotenzaCV");
			builder.Property(mc => mc.RegistrationDate).HasColumnName("dataimmatricolazione");
			builder.Property(mc => mc.Fuel).HasColumnName("Alimentazione");
			builder.Property(mc => mc.LicensePlate).HasColumnName("Targa");
			builder.Property(mc => mc.LicenseCode).HasColumnName("codicepatente");
			builder.Property(mc => mc.License).HasColumnName("Patente");
			builder.Property(mc => mc.ChassisID).HasColumnName("Telaio");
			builder.Property(mc => mc.ClaimableVAT).HasColumnName("IVADeducibile");
			builder.Property(mc => mc.BrandCode).HasColumnName("CODMAR");
			builder.Property(mc => mc.ModelCode).HasColumnName("CODMOD");
			builder.Property(mc => mc.VersionCode).HasColumnName("CODALL");
			builder.Property(mc => mc.Transmission).HasColumnName("Cambio");
			builder.Property(mc => mc.BodyStyle).HasColumnName("Carrozzeria");
			builder.Property(mc => mc.EmissionClass).HasColumnName("Emissioni");
			builder.Property(mc => mc.EmissionClassCode).HasColumnName("CodiceEmissioni");
			builder.Property(mc => mc.MacroUsageCode).HasColumnName("TipologiaDescrizione");
			builder.Property(mc => mc.UsageTypeCode).HasColumnName("Tipologia");
			builder.Property(mc => mc.CilynderCapacity).HasColumnName("Cilindrata");
			builder.Property(mc => mc.Notes).HasColumnName("Note");
			builder.Property(mc => mc.Mass).HasColumnName("Massa");
			// Additional Columns for MotorCycles.
			builder.Property(mc => mc.RetailPrice)
				.HasColumnName("PrezzoListino")
				.HasColumnType("decimal(10,2)");
			builder.Property(mc => mc.Owners).HasColumnName("NumeroProprietari");
			builder.Property(mc => mc.InsertionDate).HasColumnName("DataInserimento");
			builder.Property(mc => mc.LastUpdate).HasColumnName("DataModifica");
			builder.Property(mc => mc.IsPromo).HasColumnName("promo");
			builder.Property(mc => mc.WarrantyCode).HasColumnName("CodiceGaranzia");
			builder.Property(mc => mc.CodiceEurotax).HasColumnName("CodiceEurotax");
			builder.Property(mc => mc.VehicleType).HasColumnName("TipoVettura");
			builder.Property(mc => mc.CoppiaNm).HasColumnName("CoppiaNm");
			builder.Property(mc => mc.CoppiaGiri).HasColumnName("CoppiaGiri");
			builder.Property(mc => mc.PotenzaGiri).HasColumnName("PotenzaGiri");
			builder.Property(mc => mc.AltezzaSella).HasColumnName("AltezzaSella");
			builder.Property(mc => mc.Larghezza).HasColumnName("Larghezza");
			builder.Property(mc => mc.Lunghezza).HasColumnName("Lunghezza");
			builder.Property(mc => mc.CapacitaSerbatoio).HasColumnName("CapacitaSerbatoio");
			builder.Property(mc => mc.Motore).HasColumnName("Motore");
			// The location and contact values are plain columns of the same row, with no related
			// entity configured for them.
			builder.Property(car => car.Location).HasColumnName("NomeUbicazione");
			builder.Property(car => car.LocationAddress).HasColumnName("IndirizzoUbicazione");
			builder.Property(car => car.LocationCity).HasColumnName("CittaUbicazione");
			builder.Property(car => car.LocationFax).HasColumnName("FaxUbicazione");
			builder.Property(car => car.LocationEMail).HasColumnName("EmailUbicazione");
			builder.Property(car => car.LocationPhone).HasColumnName("TelefonoUbicazione");
			builder.Property(car => car.LocationProvince).HasColumnName("ProvinciaUbicazione");
			builder.Property(car => car.LocationZIPCode).HasColumnName("CAPUbicazione");
			builder.Property(car => car.Latitude).HasColumnName("Latitudine");
			builder.Property(car => car.Longitude).HasColumnName("Longitudine");
			builder.Property(car => car.AlternativeCodConc).HasColumnName("AlternativeCodConc");
			// Writes store the enum's integer value unchanged. Reads turn the stored integers of
			// State.Published and State.Booked into State.Unknown and cast every other integer
			// straight to State. So a motorcycle saved as Published loads back as Unknown. An
			// integer with no matching State member still loads, because an enum cast does not
			// check its value.
			builder
				.Property(mc => mc.State)
				.HasColumnName("stato")
				.HasConversion(
					v => (int) v,
					v =>
						(v == (int) State.Published || v == (int) State.Booked)
							? State.Unknown
							: (State) v);
			builder.Property(mc => mc.CanBeOrdered).HasColumnName("InOrdine");

			// These four properties have no column, so EF Core neither loads nor saves them. Any
			// code that needs them must fill them after the query.
			builder.Ignore(mc => mc.HasPhoto);
			builder.Ignore(mc => mc.Warranty);
			builder.Ignore(mc => mc.OptionalAccessories);
			builder.Ignore(mc => mc.FreeAccessories);
		}
	}
}
