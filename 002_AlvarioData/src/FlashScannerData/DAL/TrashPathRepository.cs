using System.Data.SQLite;
using Alvario.Data.FlashScannerData.Entities;

namespace Alvario.Data.FlashScannerData.DAL
{
    public class TrashPathRepository : SQLiteEntityRepository<TrashPathEntity>
    {
        public TrashPathRepository(SQLiteConnection databaseConnection) : base(databaseConnection)
        {
        }

        protected override string TableName => "TrashPath";

        protected override string[] Columns { get; } = { "TrashDataSourceId", "DirectoryPath", "SearchPattern", "ActionKey" };

        protected override TrashPathEntity Read(SQLiteDataReader reader)
        {
            return new TrashPathEntity
            {
                TrashDataSourceId = reader.GetInt64(2),
                DirectoryPath = GetString(reader, 3),
                SearchPattern = GetString(reader, 4),
                ActionKey = GetString(reader, 5)
            };
        }

        protected override object[] GetValues(TrashPathEntity entity)
        {
            return new object[] { entity.TrashDataSourceId, entity.DirectoryPath, entity.SearchPattern, entity.ActionKey };
        }
    }
}
