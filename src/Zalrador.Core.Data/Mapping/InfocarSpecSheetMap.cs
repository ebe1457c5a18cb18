/*
 * Maps InfocarSpecSheet entities to the AUTO2013_SchedeTecniche table, with one composite key and
 * an explicit column name for each listed property. Configure only describes the mapping: it runs
 * while EF Core builds the model, not per query. If a database column is renamed, it must be
 * renamed here too, or queries for that property will target a column that no longer exists.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.Mapping
{
  public class InfocarSpecSheetMap : IEntityTypeConfiguration<InfocarSpecSheet>
  {
    public void Configure(EntityTypeBuilder<InfocarSpecSheet> builder)
    {
      // The table name is set here instead of being taken from the entity or DbSet name, so
      // queries use this table whatever the class is called.
      builder.ToTable("AUTO2013_SchedeTecniche");
      // A row is identified by version code plus year and month, so the same version can appear
      // once per month, and make and model codes are not part of the key. EF Core uses the order
      // version, year, month as the key order, for example in Find.
      builder.HasKey(s => new { s.VersionCode, s.YearXX, s.MonthXX });
      // Each column below is bound by name only. A property of the entity not listed here still
      // maps by EF Core convention to a column named after the property.
      builder.Property(s => s.MakeCode).HasColumnName("CODMAR");
      builder.Property(s => s.ModelCode).HasColumnName("CODMOD");
      builder.Property(s => s.VersionCode).HasColumnName("CODALL");
      builder.Property(s => s.YearXX).HasColumnName("ANNOXX");
      builder.Property(s => s.MonthXX).HasColumnName("MESEXX");
      builder.Property(s => s.RegistrationStartN).HasColumnName("INIIMM");
      builder.Property(s => s.RegistrationEndN).HasColumnName("FINIMM");
      builder.Property(s => s.SaleStartN).HasColumnName("INIVEN");
      builder.Property(s => s.SaleEndN).HasColumnName("FINVEN");
      builder.Property(s => s.Make).HasColumnName("Marca");
      builder.Property(s => s.Model).HasColumnName("Modello");
      builder.Property(s => s.ModelGroup).HasColumnName("GruppoModello");
      builder.Property(s => s.ModelFamily).HasColumnName("FamigliaModello");
      builder.Property(s => s.Version).HasColumnName("Allestimento");
      // No value converter is set on any property, so each column's value reaches its property
      // unchanged, including these Str-suffixed ones.
      builder.Property(s => s.DoorsStr).HasColumnName("Porte");
      builder.Property(s => s.SeatsStr).HasColumnName("Posti");
      builder.Property(s => s.MinBaggageStr).HasColumnName("BagagliaioMin");
      builder.Property(s => s.MaxBaggageStr).HasColumnName("BagagliaioMax");
      builder.Property(s => s.MassStr).HasColumnName("Massa");
      builder.Property(s => s.LengthStr).HasColumnName("Lunghezza");
      builder.Property(s => s.WidthStr).HasColumnName("Larghezza");
      builder.Property(s => s.HeightStr).HasColumnName("Altezza");
      builder.Property(s => s.PaceStr).HasColumnName("Passo");
      builder.Property(s => s.CilyndersStr).HasColumnName("NumeroCilindri");
      builder.Property(s => s.CilynderCapacity).HasColumnName("Cilindrata");
      builder.Property(s => s.KWPower).HasColumnName("PotenzaKW");
      builder.Property(s => s.HP).HasColumnName("PotenzaCV");
      builder.Property(s => s.TaxHP).HasColumnName("PotenzaFis");
      builder.Property(s => s.MinCarryingCapacityStr).HasColumnName("PortataMin");
      builder.Property(s => s.MaxCarryingCapacityStr).HasColumnName("PortataMax");
      builder.Property(s => s.TowableMassStr).HasColumnName("MassaRimorchiabile");
      builder.Property(s => s.MaxSpeedStr).HasColumnName("VelocitaMax");
      builder.Property(s => s.Kmh100AccelerationTimeStr).HasColumnName("TempoAccelerazione100");
      builder.Property(s => s.EmissionClass).HasColumnName("ClasseEmissioni");
      builder.Property(s => s.UrbanConsumptionStr).HasColumnName("ConsumoUrbano");
      builder.Property(s => s.ExtraurbanConsumptionStr).HasColumnName("ConsumoExtraurbano");
      builder.Property(s => s.MixedConsumptionStr).HasColumnName("ConsumoMisto");
      // Codes and their descriptions are mapped as separate columns of this same row for body
      // style, traction, fuel and gearbox, with no relationship to any lookup table configured.
      builder.Property(s => s.BodyStyleCode).HasColumnName("CodiceCarrozzeria");
      builder.Property(s => s.BodyStyleDescription).HasColumnName("Carrozzeria");
      builder.Property(s => s.TractionCode).HasColumnName("CodiceTrazione");
      builder.Property(s => s.TractionDescription).HasColumnName("Trazione");
      builder.Property(s => s.FuelCode).HasColumnName("CodiceCombustibile");
      builder.Property(s => s.FuelDescription).HasColumnName("Combustibile");
      builder.Property(s => s.GearboxCode).HasColumnName("CodiceCambio");
      builder.Property(s => s.GearboxDescription).HasColumnName("Cambio");
      builder.Property(s => s.GearboxDescription).HasColumnName("Cambio");
      builder.Property(s => s.Gears).HasColumnName("Marce");
      builder.Property(s => s.CO2UrbanEmissionsStr).HasColumnName("EmissioniCO2Urbano");
      builder.Property(s => s.CO2ExtraurbanEmissionsStr).HasColumnName("EmissioniCO2Extraurbano");
      builder.Property(s => s.CO2CombinedEmissionsStr).HasColumnName("EmissioniCO2Comb");
      builder.Property(s => s.VehicleKind).HasColumnName("TipoVettura");
      builder.Property(s => s.ModelNameFlag).HasColumnName("FlagNomeModello");
    }
  }
}
