/*
 * Maps vehicle image records to their table and links each one to at most one blob row that shares
 * the same IDImage.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.Mapping
{
    public class VehicleImageDataMap : IEntityTypeConfiguration<VehicleImageData>
    {
        public void Configure(EntityTypeBuilder<VehicleImageData> builder)
        {
            builder.ToTable("VehiclesImages");
            // The blob's key is also its foreign key to this IDImage, so a blob saved with its
            // image row takes the generated key.
            builder.HasKey(item => item.IDImage);

            // Gestisce i valori generati dal database (es. IDENTITY)
            builder.Property(item => item.IDImage).ValueGeneratedOnAdd();

            // Definizione della relazione One-to-One con VehicleImageBlob
            builder.HasOne(data => data.ImageBlob).WithOne(blob => blob.ImageData).HasForeignKey<VehicleImageBlob>(b => b.IDImage);
        }
    }
}
