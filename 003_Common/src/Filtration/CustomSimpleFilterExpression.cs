/*
 * Lets a caller supply the matching rule as a Predicate<object>, which receives the raw value
 * looked up by ValueKey.
 */
using System;

namespace Common.Filtration
{

  public class CustomSimpleFilterExpression : SimpleFilterExpression
  {

    private Predicate<object> filterDelegate;


    public CustomSimpleFilterExpression() : base()
    {
    }


    public Predicate<object> FilterDelegate
    {
      get { return filterDelegate; }
      set { filterDelegate = value; }
    }


    public override bool IsMatch(object value)
    {
      // Matching without a delegate throws instead of defaulting to true or false.
      if (filterDelegate == null)
        throw new InvalidOperationException("Attention: FilterDelegate == null !");
      
      return filterDelegate(value);
    }

  }

}
