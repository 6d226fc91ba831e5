/*
 * Adapts untyped matching to text by passing the raw value through Convert.ToString, which turns a
 * null object into an empty string.
 */
using System;

namespace Common.Filtration
{

  public abstract class AsStringSimpleFilterExpression : SimpleFilterExpression
  {

    public abstract bool IsMatch(string value);


    protected AsStringSimpleFilterExpression()
      : base()
    {
    }


    public override bool IsMatch(object value)
    {
      return IsMatch(Convert.ToString(value));
    }

  }

}
