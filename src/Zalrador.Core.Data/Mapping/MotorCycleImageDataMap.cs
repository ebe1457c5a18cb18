/*
 * Maps MotorCycleImageData to the CPW_Immagini table and ties each image row to at most one
 * MotorCycleImageLink.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.Mapping
{
  public class MotorCycleImageDataMap: IEntityTypeConfiguration<MotorCycleImageData>
  {
    public void Configure(EntityTypeBuilder<MotorCycleImageData> builder)
    {
      builder.ToTable("CPW_Immagini");
      builder.HasKey(item => item.IDImage);
      // The database supplies IDFile on insert, so a new image's real key is known only after
      // SaveChanges.
      builder.Property(item => item.IDImage).ValueGeneratedOnAdd().HasColumnName("IDFile");
      builder.Property(item => item.Image).HasColumnName("Immagine");
      builder.Property(item => item.ImageOrder).HasColumnName("Ordine");
      builder.Property(item => item.LastUpdate).HasColumnName("DataAggiornamento");
      builder.Property(item => item.MimeType).HasColumnName("MimeType");
      builder.Property(item => item.Thumb).HasColumnName("Thumb");
      // This is a one-to-one relationship in which the link is the dependent side: its IDImage is
      // the foreign key to this image, so a link row needs an existing image.
      builder.HasOne(data => data.ImageLink)
        .WithOne(link => link.ImageData)
        .HasForeignKey<MotorCycleImageLink>(b => b.IDImage);
    }
  }
}
