using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Common;
using Xunit;

namespace Tests.Common
{
    public class XmlParserTests : IDisposable
    {
        public class PlainSettings : XmlParser<PlainSettings>
        {
            public string Name { get; set; }
            public int Level { get; set; }
        }

        public class SecretSettings : XmlParser<SecretSettings>, IXmlParser
        {
            [XmlIgnore]
            public override bool Crypt => true;

            public string Name { get; set; }
            public int Level { get; set; }
        }

        private readonly string root = Path.Combine(Path.GetTempPath(), "XmlParserTests-" + Guid.NewGuid().ToString("N"));

        public XmlParserTests()
        {
            Directory.CreateDirectory(root);
            PlainSettings.PathToSaveBackup = Path.Combine(root, "backup");
            SecretSettings.PathToSaveBackup = Path.Combine(root, "backup");
        }

        public void Dispose()
        {
            // A restore also starts a backup write on its own thread, which may still hold the folder.
            try
            {
                Directory.Delete(root, true);
            }
            catch (IOException)
            {
            }
        }

        private static bool Holds(string path, string text)
        {
            return Encoding.UTF8.GetString(File.ReadAllBytes(path)).Contains(text);
        }

        [Fact]
        public void PlainSettings_SaveAndLoad()
        {
            var path = Path.Combine(root, "settings", "plain.xml");
            PlainSettings.SaveObject(new PlainSettings { Name = "visible-name", Level = 7 }, path, false);

            var loaded = PlainSettings.GetObject(path);

            Assert.Equal("visible-name", loaded.Name);
            Assert.Equal(7, loaded.Level);
            Assert.True(Holds(path, "visible-name"));
        }

        [Fact]
        public void CryptSettings_SaveEncrypted_AndLoad()
        {
            var path = Path.Combine(root, "secret.xml");
            SecretSettings.SaveObject(new SecretSettings { Name = "hidden-name", Level = 3 }, path, false);

            var loaded = SecretSettings.GetObject(path);

            Assert.Equal("hidden-name", loaded.Name);
            Assert.Equal(3, loaded.Level);
            Assert.False(Holds(path, "hidden-name"));
        }

        [Fact]
        public void MissingFile_IsRestoredFromTheBackup()
        {
            var path = Path.Combine(root, "restored.xml");
            SecretSettings.SaveObject(new SecretSettings { Name = "kept" }, Path.Combine(root, "backup", "restored.xml.0.bk"), false);

            var loaded = SecretSettings.GetObject(path);

            Assert.Equal("kept", loaded.Name);
            Assert.Equal(LoadSettings.BackUp, loaded.LoadSettings);
            Assert.True(File.Exists(path));
        }
    }
}
