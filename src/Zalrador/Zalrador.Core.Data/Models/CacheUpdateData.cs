/*
 * Records a cache update entry: a Context, the IDDealers values packed into one string, and an
 * IsDone flag.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Zalrador.Core.Data.Models
{
    public class CacheUpdateData
    {
        public int ID { get; set; }

        public string Context { get; set; }

        public String IDDealers { get; set; }

        public bool IsDone { get; set; }
    }
}
