/*
 * Matches values whose text form is null or empty. With TrimString set, it also matches
 * whitespace-only text.
 */
using System;

namespace Common.Filtration
{

  public class IsEmptyAsStringFilterExpression : AsStringSimpleFilterExpression
  {

    private bool trimString;


    public IsEmptyAsStringFilterExpression()
      : base()
    {
    }


    public bool TrimString
    {
      get { return trimString; }
      set { trimString = value; }
    }


    public override bool IsMatch(string value)
    {
      // Example: "  " fails without trimming but matches with TrimString, because it trims to an
      // empty string.
      if (!trimString)
        return String.IsNullOrEmpty(value);
      else
        if (value != null)
          return (value.Trim() == string.Empty);
        else
          return true;
    }

  }

}
