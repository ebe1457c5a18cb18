/*
 * Maps MotorCycleImageLink to the CPW_BIKE_ListaVeicoli_Immagini table, which pairs an image with
 * a vehicle UID.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.Mapping
{
  public class MotorCycleImageLinkMap: IEntityTypeConfiguration<MotorCycleImageLink>  
  {
    public void Configure(EntityTypeBuilder<MotorCycleImageLink> builder)
    {
      builder.ToTable("CPW_BIKE_ListaVeicoli_Immagini");
      // IDImage is both the key and the foreign key to the image, so each image has at most one
      // link row, while a vehicle UID may appear in many.
      builder.HasKey(item => item.IDImage);
      builder.Property(item => item.IDImage).HasColumnName("IDFile");
      builder.Property(item => item.UIDVehicle).HasColumnName("UidVettura");
    }
  }
}
