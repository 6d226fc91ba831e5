/*
 * Defines the root of a composable filter tree. Every node answers IsMatch for a Transformer, a
 * delegate that leaf nodes call with their ValueKey to fetch the value they test. The operators !,
 * &, | and ^ build the tree by wrapping nodes in FilterExpressionInverter or
 * FilterExpressionGroup. Groups evaluate their children against the same Transformer. CompareTo
 * reuses matching, so a node can be compared with a Transformer.
 */
using System;

namespace Common.Filtration
{

  public abstract class FilterExpression : IComparable
  {
    /// <summary>
    /// Key that leaf nodes hand to the Transformer. Groups and inverters carry one but do not use
    /// it when matching.
    /// </summary>
    private object valueKey;

    public abstract bool IsMatch(Transformer lazyValuesGetter);


    protected FilterExpression() { }


    public virtual object ValueKey
    {
      get { return valueKey; }
      set { valueKey = value; }
    }


    /// <summary>
    /// Never returns 0. A Transformer that matches compares as 1 and one that does not compares as
    /// -1. Any other argument, including null, throws.
    /// </summary>
    public int CompareTo(object value)
    {
      var filter = value as Transformer;
      if (filter != null)
      {
        if (!IsMatch(filter))
          return -1;
        else
          return 1;
      }
      else
      {
        throw new InvalidCastException("Expected: Filtration.Filter !");
      }
    }


    #region Operators Overriding

    public static FilterExpression operator !(FilterExpression expressionToInvert)
    {
      FilterExpression result = null;
      FilterExpressionInverter inverter = expressionToInvert as FilterExpressionInverter;
      // Inverting an inverter unwraps it instead of nesting, so !!x returns the original x object.
      if (inverter != null)
        result = inverter.ExpressionToInvert;
      else
      {
        inverter = new FilterExpressionInverter();
        inverter.ExpressionToInvert = expressionToInvert;
        // The wrapper takes the inner node's key, so it reports the same ValueKey.
        inverter.ValueKey = expressionToInvert.ValueKey;
        result = inverter;
      }
      return result;
    }

    public static FilterExpressionGroup operator &(FilterExpression filterExpr1, FilterExpression filterExpr2)
    {
      return CombineInGroup(filterExpr1, filterExpr2, FilterExpressionGroup.GroupFilterType.And);
    }

    public static FilterExpressionGroup operator |(FilterExpression filterExpr1, FilterExpression filterExpr2)
    {
      return CombineInGroup(filterExpr1, filterExpr2, FilterExpressionGroup.GroupFilterType.Or);
    }

    public static FilterExpressionGroup operator ^(FilterExpression filterExpr1, FilterExpression filterExpr2)
    {
      return CombineInGroup(filterExpr1, filterExpr2, FilterExpressionGroup.GroupFilterType.Xor);
    }


    /// <summary>
    /// Flattens groups of the same type: (a &amp; b) &amp; c yields one And group with children a,
    /// b and c rather than a nested group. A group of a different type, as in (a | b) &amp; c,
    /// stays a single child. Child lists are copied into a new list, so the operands' lists are not
    /// shared, but the child nodes themselves are.
    /// </summary>
    public static FilterExpressionGroup CombineInGroup(FilterExpression filterExpr1, FilterExpression filterExpr2, FilterExpressionGroup.GroupFilterType groupFilter)
    {
      FilterExpressionGroup filter = new FilterExpressionGroup();
      filter.GroupFilter = groupFilter;
      var group1 = filterExpr1 as FilterExpressionGroup;
      var group2 = filterExpr2 as FilterExpressionGroup;
      bool filter1_isCombinedWith2 = (group1 != null && group1.GroupFilter == groupFilter);
      bool filter2_isCombinedWith1 = (group2 != null && group2.GroupFilter == groupFilter);
      if (filter1_isCombinedWith2)
        filter.ChildFilterExpressions.AddRange(group1.ChildFilterExpressions);
      else
        filter.ChildFilterExpressions.Add(filterExpr1);
      if (filter2_isCombinedWith1)
        filter.ChildFilterExpressions.AddRange(group2.ChildFilterExpressions);
      else
        filter.ChildFilterExpressions.Add(filterExpr2);
      return filter;
    }

    #endregion

  }

}
