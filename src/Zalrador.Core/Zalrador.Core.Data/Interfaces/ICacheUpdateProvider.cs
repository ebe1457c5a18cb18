/*
 * A contract for storing cache-update records by context and dealer string, reading them back, and
 * deleting each one by ID.
 */
using Zalrador.Core.Data.Models;
using System.Collections.Generic;

namespace Zalrador.Core.Data.Interfaces
{
    public interface ICacheUpdateProvider
    {
        void Store(string Context, string IDDealers);

        IList<CacheUpdateData> Read();

        void Delete(int ID);
    }
}
