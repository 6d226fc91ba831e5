/*
 * Generic storage contract for BaseEntity records, keyed by id or name; it mirrors the abstract
 * SQLite repository's members but offers Insert instead of InsertOrUpdate.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Alvario.Common.Uninstall.Data;

namespace Alvario.Data.LeftoversData
{
    public interface IRepository<T> where T : BaseEntity
    {
        T GetById(object id);

        T GetByName(string name);

        int Insert(T entity);

        void Update(T entity);

        void Delete(T entity);

        IEnumerable<T> GetAll();

        IEnumerable<T> GetAllByName(string name);

        IEnumerable<T> GetAllLikeName(string name);
    }
}
