/*
 * Returns the same stored value for every key, including both sentinel keys, and returns null
 * until a value is assigned.
 */
namespace Common.Filtration.Transformers
{
    public class OneValueIgnoringKeyGetter : KeyToValueTransformerBase
    {
        private object singleValue;
        public OneValueIgnoringKeyGetter() : 
                base()
        {
        }

        #region Public Propetries
        
        public object SingleValue
        {
            get
            {
                return this.singleValue;
            }

            set
            {
                this.singleValue = value;
            }
        }
        
        #endregion

        public override object GetValue(object key)
        {
            return this.singleValue;
        }
    }
}
