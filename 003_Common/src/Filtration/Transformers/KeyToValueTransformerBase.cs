/*
 * Abstract base for key-to-value lookups. It defines the sentinel keys that subclasses handle
 * specially and an implicit conversion to a Transformer built from the instance's GetValue method.
 */
namespace Common.Filtration.Transformers
{
    public abstract class KeyToValueTransformerBase
    {
        public const string ContainerKey = "This|>Container";
        public const string DefaultValueKey = "This|>Default";

        protected KeyToValueTransformerBase()
        {
        }

        public abstract object GetValue(object key);

        /// <summary>
        /// The Transformer keeps a reference to this instance, so later changes to its container
        /// are seen by the Transformer.
        /// </summary>
        public static implicit operator Transformer(KeyToValueTransformerBase keyToValueTransformerObj)
        {
            return new Transformer(keyToValueTransformerObj.GetValue);
        }
    }
}
