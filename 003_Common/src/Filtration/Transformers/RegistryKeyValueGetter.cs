/*
 * Resolves keys as value names under an assignable registry key. The container sentinel returns
 * the key itself, and the default sentinel returns the array of value names. A missing name or a
 * read failure gives null.
 */
namespace Common.Filtration.Transformers
{
    using Microsoft.Win32;

    public class RegistryKeyValueGetter : KeyToValueTransformerBase
    {
        private RegistryKey container;

        public RegistryKeyValueGetter() : 
                base()
        {
        }

        #region Public Propetries
        
        public RegistryKey Container
        {
            get
            {
                return this.container;
            }

            set
            {
                this.container = value;
            }
        }

        #endregion

        public override object GetValue(object key)
        {
            string keyStr = System.Convert.ToString(key);

            // This comes before the null check, so the container can be read back even while it is
            // unset.
            if (keyStr == "This|>Container")
            {
                return this.container;
            }

            if (this.container == null)
            {
                throw new System.Exception("RegistryKey object was not defined");
            }

            // This sentinel returns every value name of the key rather than a single value.
            if (keyStr == "This|>Default")
            {
                return this.container.GetValueNames();
            }

            try
            {
                // RegistryKey.GetValue returns null for a name that does not exist. A null key
                // becomes an empty string, which reads the key's unnamed default value.
                return this.container.GetValue(keyStr);
            }
            catch (System.Exception)
            {
                // Failures such as a closed key or denied access also give null, so callers cannot
                // tell them apart from a missing value.
                return null;
            }
        }
    }
}
