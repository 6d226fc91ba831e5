/*
 * Matches a value equal to EtalonValue. A null etalon matches only null.
 */
namespace Common.Filtration
{

  public class EqualsFilterExpression : SimpleFilterExpression
  {

    private object etalonValue;


    public EqualsFilterExpression()
      : base()
    {

    }


    public object EtalonValue
    {
      get { return etalonValue; }
      set { etalonValue = value; }
    }


    public override bool IsMatch(object value)
    {
      // Equality uses the etalon's own Equals, so a boxed int 5 does not equal a boxed long 5.
      return (etalonValue == null ? (value == null) : etalonValue.Equals(value));
    }

  }

}
