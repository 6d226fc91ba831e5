namespace Alvario.Modules.Language.Providers
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;
    using Alvario.Modules.Language.Managers;

    /// <summary>
    /// Reads the texts of a language from "&lt;folder&gt;/&lt;culture name&gt;.xml", a Locale file
    /// that XmlResourceManager reads. Each file is read once.
    /// </summary>
    public class XmlTranslationProvider : ITranslationProvider
    {
        private readonly string folder;
        private readonly Dictionary<string, XmlResourceManager> resources = new Dictionary<string, XmlResourceManager>();

        public XmlTranslationProvider(string folder)
        {
            this.folder = folder;
        }

        public IEnumerable<CultureInfo> Languages =>
            Directory.Exists(this.folder)
                ? Directory.GetFiles(this.folder, "*.xml").Select(file => new CultureInfo(Path.GetFileNameWithoutExtension(file)))
                : Enumerable.Empty<CultureInfo>();

        public bool ExistLanguage(CultureInfo language) => File.Exists(this.GetPath(language));

        /// <summary>
        /// Null when the language has no file.
        /// </summary>
        public object Translate(string key, CultureInfo currentLanguage)
        {
            XmlResourceManager resource;

            lock (this.resources)
            {
                if (!this.resources.TryGetValue(currentLanguage.Name, out resource) && this.ExistLanguage(currentLanguage))
                {
                    using (FileStream stream = File.OpenRead(this.GetPath(currentLanguage)))
                    {
                        resource = (XmlResourceManager)new XmlSerializer(typeof(XmlResourceManager)).Deserialize(stream);
                    }

                    this.resources[currentLanguage.Name] = resource;
                }
            }

            return resource?.GetString(key);
        }

        private string GetPath(CultureInfo language) => Path.Combine(this.folder, language.Name + ".xml");
    }
}
