/*
 * Keeps a queue of cache-update requests in CacheUpdateDbContext. Store adds a pending row and
 * saves it at once, Read returns every row not yet marked done, and Delete removes one row by ID.
 */
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;
using Zalrador.Core.Data.Interfaces;
using Zalrador.Core.Data.Models;
using Zalrador.Core.Data.DataDbContexts;

namespace Zalrador.Core.Data.Providers
{
    public class CacheUpdateProvider : ICacheUpdateProvider
    {
        private CacheUpdateDbContext _db;

        public CacheUpdateProvider(CacheUpdateDbContext context)
        {
            _db = context;
        }

        public void Store(string Context, string IDDealers)
        {
            _db.CacheUpdatesData.Add(new CacheUpdateData { Context = Context, IDDealers = IDDealers, IsDone = false });
            _db.SaveChanges();
        }

        public IList<CacheUpdateData> Read()
        {
            // Rows come back untracked, so editing them saves nothing. Nothing in this class sets
            // IsDone, so a row stays pending until it is deleted.
            return _db.CacheUpdatesData.AsNoTracking().Where(c => !c.IsDone).ToList();
        }

        public void Delete(int ID)
        {
            CacheUpdateData data = _db.CacheUpdatesData.FirstOrDefault(c => c.ID == ID);
            if (data != null)
            {
                _db.CacheUpdatesData.Remove(data);
                _db.SaveChanges();
            }
        }
    }
}
