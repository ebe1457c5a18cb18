/*
 * Looks up the sitemap record for a numeric code through the injected Entity Framework context,
 * returning the first match or null.
 */
using System.Linq;
using Zalrador.Core.Data.DataDbContexts;
using Zalrador.Core.Data.Interfaces;
using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.Providers
{
    public class SitemapsDataProvider : ISitemapsProvider
    {
        private SitemapsDbContext db;
        public SitemapsDataProvider(SitemapsDbContext sitemapDbContext)
        {
            db = sitemapDbContext;
        }

        public SitemapModel GetSitemap(int CodConc)
        {
            // Several rows sharing the code yield only the first one.
            return db.SitemapModels.Where(s => s.CodConc == CodConc).FirstOrDefault();
        }
    }
}
