using SQLite;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace DalroTia.Repositories
{
    /// <summary>
    /// Access to the local table of T. The ...WithChildren members also read or write the rows
    /// of T's one-to-many lists.
    /// </summary>
    public interface ISQLiteRepository<T> where T : new()
    {
        Task<List<T>> Get();
        /// <summary>
        /// Returns null when no row has this key.
        /// </summary>
        Task<T> Get(int id);
        Task<List<T>> Get<TValue>(Expression<Func<T, bool>> predicate = null, Expression<Func<T, TValue>> orderBy = null);
        Task<List<T>> GetWithChildren<TValue>(Expression<Func<T, bool>> predicate = null, Expression<Func<T, TValue>> orderBy = null);
        /// <summary>
        /// Returns the number of rows added; an auto-increment key is written back into entity.
        /// </summary>
        Task<int> Insert(T entity);
        Task<int> InsertOrReplace(T entity);
        Task InsertWithChildren(T entity);
        Task InsertAllWithChildren(List<T> entities);
        Task InsertOrReplaceAllWithChildren(List<T> entities);
        Task<int> Update(T entity);
        Task<int> Delete(T entity);
        Task<int> DeleteAll(TableMapping map);
    }
}
