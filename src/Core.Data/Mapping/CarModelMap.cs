/*
 * Maps CarModel onto an existing table whose column names differ from the property names. The
 * table uses a three-part composite key instead of a single identity column.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.Mapping
{
    /// <summary>
    /// Car model map
    /// </summary>
    public class CarModelMap : IEntityTypeConfiguration<CarModel>
    {
        /// <summary>
        /// Configure method
        /// </summary>
        /// <param name="builder">Builder</param>
        public void Configure(EntityTypeBuilder<CarModel> builder)
        {
            builder.ToTable("Modelli");

            // Make description, model group code and order together identify a row, so rows that
            // share make and group must differ in Order.
            builder.HasKey(car => new 
            {
                car.MakeDescription,
                car.ModelGroupCode,
                car.Order
            });

            builder.Property(v => v.MakeDescription).HasColumnName("DESMAR");
            builder.Property(v => v.ModelGroupCode).HasColumnName("GRPMOD");
            builder.Property(v => v.Order).HasColumnName("Ordine");
            builder.Property(v => v.ModelCode).HasColumnName("CODMOD");
            // decimal(7,2) keeps two decimals and five integer digits, so the largest value it can
            // store is 99999.99.
            builder.Property(v => v.OnTheRoad).HasColumnName("MessaInStrada").HasColumnType("decimal(7,2)");
            builder.Property(v => v.OriginalHomeCode).HasColumnName("CODCAS");
            builder.Property(v => v.RealModelGroupCode).HasColumnName("GRPMODREAL");
        }
    }
}
