/*
 * Maps MotorCycleAccessory to the CPW_BIKE_ListaAccessori table, keyed on UID.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.Mapping
{
  public class MotorCycleAccessoryMap: IEntityTypeConfiguration<MotorCycleAccessory>
  {
    public void Configure(EntityTypeBuilder<MotorCycleAccessory> builder)
    {
      builder.ToTable("CPW_BIKE_ListaAccessori");
      // UID, not ID, is the key. ID is an ordinary column, so this mapping does not stop two rows
      // from sharing an ID.
      builder.HasKey(mc => mc.UID);
      builder.Property(mc => mc.ID).HasColumnName("ID");
      builder.Property(car => car.Description).HasColumnName("Descrizione");
      builder.Property(car => car.Type).HasColumnName("categoria");
    }
  }
}
