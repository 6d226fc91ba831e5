namespace Alvario.Infrastructure.LocalizationUtilities
{
    /// <summary>
    /// A text with the key it is translated by; without a key the text is shown as it is.
    /// </summary>
    public class LocalizationPropertyItem
    {
        public LocalizationPropertyItem(string name, string localizationKey)
        {
            Name = name;
            LocalizationKey = localizationKey;
        }

        public string Name { get; }
        public string LocalizationKey { get; }
    }
}
