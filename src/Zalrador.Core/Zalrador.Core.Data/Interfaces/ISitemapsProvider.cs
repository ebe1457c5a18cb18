using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.Interfaces
{
    public interface ISitemapsProvider
    {
        /// <summary>
        /// Returns the sitemap for a single CodConc.
        /// </summary>
        SitemapModel GetSitemap(int CodConc);
    }
}
