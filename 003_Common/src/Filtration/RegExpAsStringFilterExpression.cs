/*
 * Matches when the configured regular expression finds a match anywhere in the value's text form,
 * unless the pattern itself is anchored.
 */
using System.Text.RegularExpressions;

namespace Common.Filtration
{

  public class RegExpAsStringFilterExpression : AsStringSimpleFilterExpression
  {

    private Regex regExpToMatch;


    public RegExpAsStringFilterExpression()
      : base()
    {
    }


    public Regex RegExpToMatch
    {
      get { return regExpToMatch; }
      set { regExpToMatch = value; }
    }


    public override bool IsMatch(string value)
    {
      // Matching requires a Regex. Without one, this throws InvalidOperationException.
      if (regExpToMatch == null)
        throw new System.InvalidOperationException("Attention: RegExpToMatch == null !");

      return regExpToMatch.IsMatch(value);
    }

  }

}
