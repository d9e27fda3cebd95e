using DalroTia.Utils;
using SQLite;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;

namespace DalroTia.Repositories
{
    /// <summary>
    /// Repository over the app's database (GalleTecLiteDB.Current). A one-to-many list of T is a
    /// List&lt;TChild&gt; property marked [Ignore] whose item type has an int column named after T
    /// plus "Id" (Question.Propositions and Proposition.QuestionId); the ...WithChildren members
    /// follow that link.
    /// </summary>
    public class SQLiteRepository<T> : ISQLiteRepository<T> where T : new()
    {
        private static readonly List<(PropertyInfo List, Type ItemType, PropertyInfo ForeignKey)> children =
            typeof(T).GetProperties()
                .Where(p => p.GetCustomAttribute<IgnoreAttribute>() != null && p.PropertyType.IsGenericType
                    && p.PropertyType.GetGenericTypeDefinition() == typeof(List<>))
                .Select(p => new { List = p, ItemType = p.PropertyType.GetGenericArguments()[0] })
                .Select(c => (c.List, c.ItemType, ForeignKey: c.ItemType.GetProperty(typeof(T).Name + "Id")))
                .Where(c => c.ForeignKey != null)
                .ToList();

        private static async Task<SQLiteAsyncConnection> Database()
        {
            await GalleTecLiteDB.Current.TablesCreated;
            return GalleTecLiteDB.Current.Database;
        }

        public async Task<List<T>> Get()
        {
            return await (await Database()).Table<T>().ToListAsync();
        }

        public async Task<T> Get(int id)
        {
            return await (await Database()).FindAsync<T>(id);
        }

        public async Task<List<T>> Get<TValue>(Expression<Func<T, bool>> predicate = null, Expression<Func<T, TValue>> orderBy = null)
        {
            var query = (await Database()).Table<T>();
            if (predicate != null)
                query = query.Where(predicate);
            if (orderBy != null)
                query = query.OrderBy(orderBy);
            return await query.ToListAsync();
        }

        public async Task<List<T>> GetWithChildren<TValue>(Expression<Func<T, bool>> predicate = null, Expression<Func<T, TValue>> orderBy = null)
        {
            var db = await Database();
            var entities = await Get(predicate, orderBy);
            var key = (await db.GetMappingAsync<T>()).PK;
            foreach (var child in children)
            {
                var map = await db.GetMappingAsync(child.ItemType);
                var column = map.FindColumnWithPropertyName(child.ForeignKey.Name).Name;
                foreach (var entity in entities)
                {
                    var sql = "select * from \"" + map.TableName + "\" where \"" + column + "\" = ?";
                    var rows = await db.QueryAsync(map, sql, key.GetValue(entity));
                    var list = (IList)Activator.CreateInstance(child.List.PropertyType);
                    foreach (var row in rows)
                        list.Add(row);
                    child.List.SetValue(entity, list);
                }
            }
            return entities;
        }

        public async Task<int> Insert(T entity)
        {
            return await (await Database()).InsertAsync(entity);
        }

        public async Task<int> InsertOrReplace(T entity)
        {
            return await (await Database()).InsertOrReplaceAsync(entity);
        }

        public async Task InsertWithChildren(T entity)
        {
            await InsertWithChildren(entity, false);
        }

        public async Task InsertAllWithChildren(List<T> entities)
        {
            foreach (var entity in entities)
                await InsertWithChildren(entity, false);
        }

        public async Task InsertOrReplaceAllWithChildren(List<T> entities)
        {
            foreach (var entity in entities)
                await InsertWithChildren(entity, true);
        }

        public async Task<int> Update(T entity)
        {
            return await (await Database()).UpdateAsync(entity);
        }

        public async Task<int> Delete(T entity)
        {
            return await (await Database()).DeleteAsync(entity);
        }

        public async Task<int> DeleteAll(TableMapping map)
        {
            return await (await Database()).DeleteAllAsync(map);
        }

        /// <summary>
        /// Writes the entity first, so its key (auto-increment included) is known, then each child
        /// row with its foreign key set to that key.
        /// </summary>
        private async Task InsertWithChildren(T entity, bool replace)
        {
            var db = await Database();
            if (replace)
                await db.InsertOrReplaceAsync(entity);
            else
                await db.InsertAsync(entity);
            var key = (await db.GetMappingAsync<T>()).PK.GetValue(entity);
            foreach (var child in children)
            {
                if (!(child.List.GetValue(entity) is IList items))
                    continue;
                foreach (var item in items)
                {
                    child.ForeignKey.SetValue(item, key);
                    if (replace)
                        await db.InsertOrReplaceAsync(item);
                    else
                        await db.InsertAsync(item);
                }
            }
        }
    }
}
