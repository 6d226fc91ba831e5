/*
 * Treats the value as a boolean via Convert.ToBoolean. Null gives false, nonzero numbers give
 * true, and unconvertible values give false instead of throwing.
 */
using System;

namespace Common.Filtration
{

  public class ValueAsBoolFilterExpression : SimpleFilterExpression
  {

    public ValueAsBoolFilterExpression()
      : base()
    {
    }


    public override bool IsMatch(object value)
    {
      try
      {
        return Convert.ToBoolean(value);
      }
      catch
      {
        return false;
      }
    }

  }

}
