using System.Data.SQLite;
using Alvario.Data.FlashScannerData.Entities;

namespace Alvario.Data.FlashScannerData.DAL
{
    public class TrashGroupRepository : SQLiteEntityRepository<TrashGroupEntity>
    {
        public TrashGroupRepository(SQLiteConnection databaseConnection) : base(databaseConnection)
        {
        }

        protected override string TableName => "TrashGroup";

        protected override string[] Columns { get; } =
            { "ParentId", "TrashKey", "NameLocalizationKey", "Description", "DescriptionLocalizationKey", "IconData" };

        // Columns are read from index 2: 0 and 1 are Id and Name.
        protected override TrashGroupEntity Read(SQLiteDataReader reader)
        {
            return new TrashGroupEntity
            {
                ParentId = reader.IsDBNull(2) ? (long?)null : reader.GetInt64(2),
                TrashKey = GetString(reader, 3),
                NameLocalizationKey = GetString(reader, 4),
                Description = GetString(reader, 5),
                DescriptionLocalizationKey = GetString(reader, 6),
                IconData = GetString(reader, 7)
            };
        }

        protected override object[] GetValues(TrashGroupEntity entity)
        {
            return new object[] { entity.ParentId, entity.TrashKey, entity.NameLocalizationKey, entity.Description, entity.DescriptionLocalizationKey, entity.IconData };
        }
    }
}
