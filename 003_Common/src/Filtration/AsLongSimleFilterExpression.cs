/*
 * Adapts untyped matching to numbers by passing the raw value through Convert.ToInt64, so null
 * becomes 0 and 3.7 rounds to 4.
 */
using System;

namespace Common.Filtration
{

  public abstract class AsLongSimleFilterExpression : SimpleFilterExpression
  {

    public abstract bool IsMatch(long value);


    protected AsLongSimleFilterExpression() : base()
    {
    }


    public override bool IsMatch(object value)
    {
      return IsMatch(Convert.ToInt64(value));
    }

  }

}
