/*
 * Gives each caller its own SQLite file under a GUID name, builds EF contexts on it and runs raw
 * SQL against it. Dispose deletes the file.
 */
using System;
using System.IO;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;

namespace Zalrador.Core.Data.Tests
{
    /// <summary>
    /// A SQLite file in the temporary folder, with the DbContexts a caller builds on it
    /// </summary>
    public sealed class TestDb : IDisposable
    {
        public string FilePath { get; } = Path.Combine(Path.GetTempPath(), "zalrador-" + Guid.NewGuid().ToString("N") + ".db");

        public string ConnectionString => "Data Source=" + FilePath;

        public T Create<T>() where T : DbContext
        {
            var options = new DbContextOptionsBuilder<T>().UseSqlite(ConnectionString).Options;
            // T needs a constructor taking its options. EnsureCreated leaves an existing schema
            // alone, so repeated Create calls share the seeded tables.
            var context = (T)Activator.CreateInstance(typeof(T), options);
            context.Database.EnsureCreated();
            return context;
        }

        public void Execute(string sql)
        {
            using (var connection = new SqliteConnection(ConnectionString))
            {
                connection.Open();
                using (var command = new SqliteCommand(sql, connection))
                {
                    command.ExecuteNonQuery();
                }
            }
        }

        public void Dispose()
        {
            // Pooled connections would otherwise keep the file open and block File.Delete.
            SqliteConnection.ClearAllPools();
            File.Delete(FilePath);
        }
    }
}
