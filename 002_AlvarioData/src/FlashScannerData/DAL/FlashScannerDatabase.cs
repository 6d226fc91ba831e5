using System.Data.SQLite;
using System.IO;

namespace Alvario.Data.FlashScannerData.DAL
{
    /// <summary>
    /// Opens the junk-definition database; a file that does not exist yet is created from the
    /// script shipped in this assembly (FlashScannerData.sql).
    /// </summary>
    public static class FlashScannerDatabase
    {
        public static SQLiteConnection Open(string databasePath)
        {
            var isNew = !File.Exists(databasePath);
            var connection = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = databasePath }.ConnectionString);
            connection.Open();
            if (isNew)
            {
                using (var stream = typeof(FlashScannerDatabase).Assembly.GetManifestResourceStream("FlashScannerData.sql"))
                using (var reader = new StreamReader(stream))
                using (var command = new SQLiteCommand(reader.ReadToEnd(), connection))
                {
                    command.ExecuteNonQuery();
                }
            }
            return connection;
        }
    }
}
