/*
 * Base for SQLite-backed repositories of one FlashScannerDataEntity type: derived classes supply
 * lookup by id or name, insert-or-update, update, delete and listing, all working through the
 * connection given to the constructor.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics.CodeAnalysis;
using Alvario.Data.FlashScannerData.Entities;

namespace Alvario.Data.FlashScannerData.DAL
{
    public abstract class FlashScannerDataEntityRepository<T> where T : FlashScannerDataEntity
    {
        public abstract T GetById(object id);
        public abstract T GetByName(string name);
        public abstract int InsertOrUpdate(T entity);
        public abstract void Update(T entity);
        public abstract void Delete(T entity);

        public abstract IEnumerable<T> GetAll();
        public abstract IEnumerable<T> GetAllByName(string name);
        public abstract IEnumerable<T> GetAllLikeName(string name);

        /// <summary>
        /// The connection is only stored here; this class neither opens, checks nor disposes it, so
        /// its lifetime stays with the caller.
        /// </summary>
        protected FlashScannerDataEntityRepository(SQLiteConnection databaseConnection)
        {
            DatabaseConnection = databaseConnection;
        }

        /// <summary>
        /// Read-only after construction, so every derived query uses the same connection.
        /// </summary>
        protected SQLiteConnection DatabaseConnection { get; }
    }
}
