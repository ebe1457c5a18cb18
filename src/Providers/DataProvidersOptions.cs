/*
 * Holds the two SQL Server connection strings that the raw-query image and booking providers
 * receive through IOptions.
 */
namespace Zalrador.Core.Data.Providers
{
    public class DataProvidersOptions
    {
        public string ImagesDataConnectionString { get; set; }

        public string MotorCycleImagesDataConnectionString { get; set; }
    }
}
