/*
 * Maps the image blob entity to its table; its key IDImage also serves as the foreign key set up
 * by the image data mapping.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.Mapping
{
    public class VehicleImageBlobMap : IEntityTypeConfiguration<VehicleImageBlob>
    {
        public void Configure(EntityTypeBuilder<VehicleImageBlob> builder)
        {
            builder.ToTable("VehiclesImagesBlobs");
            builder.HasKey(item => item.IDImage);
        }
    }
}
