/*
 * Maps Vehicle to the USATO2013_ListaVetture table; all other configuration comes from
 * ConfigureBase, which VehicleWithSoldEntitiesMap also uses.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.Mapping
{
    public class VehicleMap : VehicleMapBase, IEntityTypeConfiguration<Vehicle>
    {
        public void Configure(EntityTypeBuilder<Vehicle> builder)
        {
            builder.ToTable("USATO2013_ListaVetture");
            ConfigureBase(builder);
        }
    }
}
