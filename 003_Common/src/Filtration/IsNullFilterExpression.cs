/*
 * Matches only when the value fetched for ValueKey is null.
 */
namespace Common.Filtration
{

  public class IsNullFilterExpression : SimpleFilterExpression
  {

    public IsNullFilterExpression()
      : base()
    {
    }


    public override bool IsMatch(object value)
    {
      return (value == null);
    }

  }

}
