/*
 * Bridges tree evaluation to single-value tests. It calls the Transformer with ValueKey and passes
 * the result to IsMatch(object).
 */
namespace Common.Filtration
{

  public abstract class SimpleFilterExpression : FilterExpression
  {

    public abstract bool IsMatch(object value);


    protected SimpleFilterExpression()
      : base()
    {
    }


    public override bool IsMatch(Transformer lazyValuesGetter)
    {
      return IsMatch(lazyValuesGetter(ValueKey));
    }

  }

}
