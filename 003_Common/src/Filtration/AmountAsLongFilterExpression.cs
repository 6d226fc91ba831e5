/*
 * Tests a whole-number value against one reference value, using the comparison chosen by
 * AmountFiltration. The base class converts the raw looked-up value to long before IsMatch(long)
 * runs, so this class only compares numbers.
 */
namespace Common.Filtration
{

  public class AmountAsLongFilterExpression : AsLongSimleFilterExpression
  {

    public enum AmountFiltrationType
    {

      ValueEquals,
      ValueNotEquals,
      ValueGreater,
      ValueGreaterOrEquals,
      ValueLess,
      ValueLessOrEquals,

    }

    /// <summary>
    /// Reference value that the input is compared against. It defaults to 0.
    /// </summary>
    private long etalonValue;
    /// <summary>
    /// Defaults to ValueEquals, so a newly built instance matches only the value 0.
    /// </summary>
    private AmountFiltrationType amountFiltration;


    public AmountAsLongFilterExpression()
      : base()
    {
    }


    public long EtalonValue
    {
      get { return etalonValue; }
      set { etalonValue = value; }
    }

    public AmountFiltrationType AmountFiltration
    {
      get { return amountFiltration; }
      set { amountFiltration = value; }
    }


    public override bool IsMatch(long value)
    {
      // Because this starts at true, an AmountFiltration value outside the six named members
      // matches every input.
      bool isMatch = true;
      switch (amountFiltration)
      {
        case AmountFiltrationType.ValueEquals:
          isMatch = (value == etalonValue);
          break;
        case AmountFiltrationType.ValueNotEquals:
          isMatch = (value != etalonValue);
          break;
        case AmountFiltrationType.ValueGreater:
          isMatch = (value > etalonValue);
          break;
        case AmountFiltrationType.ValueGreaterOrEquals:
          isMatch = (value >= etalonValue);
          break;
        case AmountFiltrationType.ValueLess:
          isMatch = (value < etalonValue);
          break;
        case AmountFiltrationType.ValueLessOrEquals:
          isMatch = (value <= etalonValue);
          break;
      }
      return isMatch;
    }

  }

}
