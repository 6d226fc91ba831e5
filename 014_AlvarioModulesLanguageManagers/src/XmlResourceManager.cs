namespace Alvario.Modules.Language.Managers
{
    using System.Linq;
    using System.Reflection;
    using System.Xml.Serialization;
    
    /// <summary>
    /// XmlSerializer maps this type to a "Locale" root element.
    /// </summary>
    [XmlRoot("Locale")]
    public class XmlResourceManager : LocaleProperty
    {
        private readonly PropertyInfo[] propertyInfos;

        public XmlResourceManager()
        {
            // Caches public instance properties, inherited ones included, once per instance so
            // each lookup reuses the array.
            this.propertyInfos = typeof(XmlResourceManager).GetProperties(BindingFlags.Instance | BindingFlags.Public);
        }

        public object GetString(string key)
        {
            // Matches keys case-insensitively, so "title" finds a property named Title; the first
            // match wins.
            var propertyInfo = this.propertyInfos.FirstOrDefault(item => item.Name.Equals(key, System.StringComparison.InvariantCultureIgnoreCase));

            if (propertyInfo != null)
            {
                return propertyInfo.GetValue(this, null);
            }

            // Keys with no matching property yield an empty string.
            return string.Empty;
        }
    }
}
