/*
 * Resolves keys by looking them up in an assignable dictionary. The container sentinel key returns
 * the dictionary itself, a null dictionary throws, and missing keys give null.
 */
using System.Collections.Generic;

namespace Common.Filtration.Transformers
{
    public class DictionaryValueGetter<TKey, TValue> : KeyToValueTransformerBase
    {
        private IDictionary<TKey, TValue> container;
        public DictionaryValueGetter() : 
                base()
        {
        }

        #region Public Propetries

        public IDictionary<TKey, TValue> Container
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
            // The sentinel is checked before the null check, so asking for the container never
            // throws, even while it is unset.
            if ("This|>Container".Equals(key))
            {
                return this.container;
            }

            if (this.container == null)
            {
                throw new System.Exception("Dictionary object was not defined");
            }

            TValue result;

            // A key of the wrong type throws InvalidCastException at this cast. A missing key
            // returns null even when TValue is a value type, because the result is boxed to
            // object.
            if (this.container.TryGetValue((TKey)key, out result))
            {
                return result;
            }

            return null;
        }
    }
}
