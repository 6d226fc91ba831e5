using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using Alvario.Data.FlashScannerData.Entities;

namespace Alvario.Data.FlashScannerData.DAL
{
    /// <summary>
    /// The queries of a table with an Id and a Name column; a subclass names the table and its
    /// other columns and maps a row to an entity and back.
    /// </summary>
    public abstract class SQLiteEntityRepository<T> : FlashScannerDataEntityRepository<T> where T : FlashScannerDataEntity
    {
        protected SQLiteEntityRepository(SQLiteConnection databaseConnection) : base(databaseConnection)
        {
        }

        protected abstract string TableName { get; }
        /// <summary>
        /// The columns besides Id and Name, in the order of GetValues.
        /// </summary>
        protected abstract string[] Columns { get; }
        protected abstract T Read(SQLiteDataReader reader);
        protected abstract object[] GetValues(T entity);

        public override T GetById(object id)
        {
            return Query("Id = @value", id).FirstOrDefault();
        }

        public override T GetByName(string name)
        {
            return Query("Name = @value", name).FirstOrDefault();
        }

        public override IEnumerable<T> GetAll()
        {
            return Query(null, null);
        }

        public override IEnumerable<T> GetAllByName(string name)
        {
            return Query("Name = @value", name);
        }

        public override IEnumerable<T> GetAllLikeName(string name)
        {
            return Query("Name LIKE @value", name);
        }

        /// <summary>
        /// An entity with Id 0 is inserted and gets its new id; any other replaces the row with
        /// that id.
        /// </summary>
        public override int InsertOrUpdate(T entity)
        {
            var names = new[] { "Name" }.Concat(Columns).ToList();
            if (entity.Id != 0)
            {
                names.Insert(0, "Id");
            }
            using (var command = CreateCommand(entity,
                $"INSERT OR REPLACE INTO {TableName} ({string.Join(", ", names)}) VALUES ({string.Join(", ", names.Select(name => "@" + name))})"))
            {
                var result = command.ExecuteNonQuery();
                if (entity.Id == 0)
                {
                    entity.Id = DatabaseConnection.LastInsertRowId;
                }
                return result;
            }
        }

        public override void Update(T entity)
        {
            var assignments = new[] { "Name" }.Concat(Columns).Select(name => $"{name} = @{name}");
            using (var command = CreateCommand(entity, $"UPDATE {TableName} SET {string.Join(", ", assignments)} WHERE Id = @Id"))
            {
                command.ExecuteNonQuery();
            }
        }

        public override void Delete(T entity)
        {
            using (var command = new SQLiteCommand($"DELETE FROM {TableName} WHERE Id = @Id", DatabaseConnection))
            {
                command.Parameters.AddWithValue("@Id", entity.Id);
                command.ExecuteNonQuery();
            }
        }

        private SQLiteCommand CreateCommand(T entity, string sql)
        {
            var command = new SQLiteCommand(sql, DatabaseConnection);
            command.Parameters.AddWithValue("@Id", entity.Id);
            command.Parameters.AddWithValue("@Name", entity.Name);
            var values = GetValues(entity);
            for (var i = 0; i < Columns.Length; i++)
            {
                command.Parameters.AddWithValue("@" + Columns[i], values[i]);
            }
            return command;
        }

        private List<T> Query(string condition, object value)
        {
            var sql = $"SELECT Id, Name, {string.Join(", ", Columns)} FROM {TableName}" + (condition == null ? string.Empty : " WHERE " + condition) + " ORDER BY Id";
            using (var command = new SQLiteCommand(sql, DatabaseConnection))
            {
                command.Parameters.AddWithValue("@value", value);
                using (var reader = command.ExecuteReader())
                {
                    var entities = new List<T>();
                    while (reader.Read())
                    {
                        var entity = Read(reader);
                        entity.Id = reader.GetInt64(0);
                        entity.Name = reader.IsDBNull(1) ? null : reader.GetString(1);
                        entities.Add(entity);
                    }
                    return entities;
                }
            }
        }

        protected static string GetString(SQLiteDataReader reader, int column)
        {
            return reader.IsDBNull(column) ? null : reader.GetString(column);
        }
    }
}
