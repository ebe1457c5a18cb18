/*
 * Holds one sitemap text per CodConc value with its last update time.
 */
using System;

namespace Zalrador.Core.Data.Models
{
    public class SitemapModel
    {
        public int CodConc { get; set; }

        public string Sitemap { get; set; }

        public DateTime LastUpdate { get; set; }
    }
}
