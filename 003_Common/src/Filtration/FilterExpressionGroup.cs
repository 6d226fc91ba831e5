/*
 * Combines child filters with And, Or or Xor, evaluating each child against the same Transformer
 * in list order.
 */
using System;
using System.Collections.Generic;

namespace Common.Filtration
{

  public class FilterExpressionGroup : FilterExpression
  {

    public enum GroupFilterType
    {

      And,
      Or,
      Xor,

    }

    /// <summary>
    /// Never null, because the setter rejects null, so IsMatch can iterate without a check.
    /// </summary>
    private List<FilterExpression> childFilterExpressions = new List<FilterExpression>();
    private GroupFilterType groupFilter;


    public FilterExpressionGroup()
    {
    }


    public List<FilterExpression> ChildFilterExpressions
    {
      get { return childFilterExpressions; }
      set 
      {
        if (value == null)
          throw new NullReferenceException("The value cannot be null!");
        childFilterExpressions = value; 
      }
    }

    public GroupFilterType GroupFilter
    {
      get { return groupFilter; }
      set { groupFilter = value; }
    }


    public override bool IsMatch(Transformer lazyValuesGetter)
    {
      // Seed value: true for And and Or, false for Xor. An empty group returns this seed, so an
      // empty Or group matches.
      bool isMatch = (groupFilter != GroupFilterType.Xor);
      for (int i = 0; i < childFilterExpressions.Count; i++)
      {
        bool innerResult = childFilterExpressions[i].IsMatch(lazyValuesGetter);
        // And stops at the first false child and Or at the first true one, so later children are
        // not evaluated. Xor flips on each true child and ends true for an odd count; for example,
        // true, true, false gives false.
        if (groupFilter == GroupFilterType.And)
          if (!innerResult)
          {
            isMatch = false;
            break;
          }
          else isMatch = true;
        else
          if (groupFilter == GroupFilterType.Or)
            if (innerResult)
            {
              isMatch = true;
              break;
            }
            else isMatch = false;
          else
            isMatch = (innerResult != isMatch);
      }
      return isMatch;
    }

  }

}
