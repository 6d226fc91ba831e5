/*
 * Negates the result of one wrapped filter. The ! operator on FilterExpression creates these and
 * unwraps them again on double negation.
 */
namespace Common.Filtration
{

  public class FilterExpressionInverter : FilterExpression
  {

    private FilterExpression expressionToInvert;


    public FilterExpressionInverter()
    {
    }


    public FilterExpression ExpressionToInvert
    {
      get { return expressionToInvert; }
      set { expressionToInvert = value; }
    }


    public override bool IsMatch(Transformer lazyValuesGetter)
    {
      // An inverter with no inner filter throws instead of matching.
      if (expressionToInvert == null)
        throw new System.InvalidOperationException("Attention: ExpressionToInvert == null !");
      return !(expressionToInvert.IsMatch(lazyValuesGetter));
    }

  }

}
