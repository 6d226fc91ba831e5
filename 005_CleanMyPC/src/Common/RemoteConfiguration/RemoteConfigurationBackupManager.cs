namespace CleanMyPC.Common.RemoteConfiguration
{
    using System;
    using System.IO;

    /// <summary>
    /// Keeps the last remote settings document in a file, so it can be applied again when a
    /// later fetch fails.
    /// </summary>
    public class RemoteConfigurationBackupManager
    {
        public bool Save(string path, string value)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, value);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Load(string path, out string value)
        {
            value = null;
            try
            {
                if (!File.Exists(path))
                {
                    return false;
                }

                value = File.ReadAllText(path);
                return !string.IsNullOrWhiteSpace(value);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
