/*
 * Resolves keys as property names read by reflection from an assignable container object. The
 * container sentinel returns the object itself, a null container throws, and unknown names give
 * null.
 */
namespace Common.Filtration.Transformers
{
    using System;
    using System.Reflection;

    public class ObjectPropertyGetter : KeyToValueTransformerBase
    {
        /// <summary>
        /// By default the container is a plain object with no properties, so every ordinary key
        /// returns null until a container is assigned.
        /// </summary>
        private object container = new object();
        
        public ObjectPropertyGetter() : 
                base()
        {
        }

        #region Public Propetries

        public object Container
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

        public Type ContainerType
        {
            // This throws a NullReferenceException if the container is null. GetValue checks for
            // null before using it.
            get { return this.container.GetType(); }
        }

        #endregion

        public override object GetValue(object key)
        {
            // Convert.ToString turns a null key into an empty string, which matches no property
            // and therefore returns null.
            var keyStr = Convert.ToString(key);

            if (keyStr == "This|>Container")
            {
                return this.container;
            }

            if (this.container == null)
            {
                throw new System.Exception("Container object was not defined");
            }

            // The complemented flags drop Static and DeclaredOnly, so instance members of any visibility match, including inherited ones.
            var propertyInfoObj = this.ContainerType.GetProperty(keyStr, ~(BindingFlags.Static | BindingFlags.DeclaredOnly));

            if (propertyInfoObj != null)
            {
                return propertyInfoObj.GetValue(this.container, null);
            }

            return null;
        }

    }
}
