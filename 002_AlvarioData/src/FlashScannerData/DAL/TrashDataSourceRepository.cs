using System.Data.SQLite;
using Alvario.Data.FlashScannerData.Entities;

namespace Alvario.Data.FlashScannerData.DAL
{
    public class TrashDataSourceRepository : SQLiteEntityRepository<TrashDataSourceEntity>
    {
        public TrashDataSourceRepository(SQLiteConnection databaseConnection) : base(databaseConnection)
        {
        }

        protected override string TableName => "TrashDataSource";

        protected override string[] Columns { get; } = { "TrashGroupId", "NameLocalizationKey" };

        protected override TrashDataSourceEntity Read(SQLiteDataReader reader)
        {
            return new TrashDataSourceEntity
            {
                TrashGroupId = reader.GetInt64(2),
                NameLocalizationKey = GetString(reader, 3)
            };
        }

        protected override object[] GetValues(TrashDataSourceEntity entity)
        {
            return new object[] { entity.TrashGroupId, entity.NameLocalizationKey };
        }
    }
}
