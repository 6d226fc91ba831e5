/*
 * Checks whether the text form of a value contains a configured substring, either anywhere or
 * anchored at its start or end, using a configurable StringComparison.
 */
using System;

namespace Common.Filtration
{

  public class ContainsAsStringFilterExpression : AsStringSimpleFilterExpression
  {

    public enum SubstringLocation
    {

      Anywhere,
      StartsWith,
      EndsWith,

    }

    private string valueToContain;
    /// <summary>
    /// Ordinal by default, so matching is case-sensitive unless a case-insensitive comparison is
    /// set.
    /// </summary>
    private StringComparison comparisonType = StringComparison.Ordinal;
    private SubstringLocation containingValueLocation;


    public ContainsAsStringFilterExpression() : base()
    {
    }


    public string ValueToContain
    {
      get { return valueToContain; }
      set { valueToContain = value; }
    }

    public StringComparison ComparisonType
    {
      get { return comparisonType; }
      set { comparisonType = value; }
    }

    public SubstringLocation ContainingValueLocation
    {
      get { return containingValueLocation; }
      set { containingValueLocation = value; }
    }


    public override bool IsMatch(string value)
    {
      // Because this starts at true, an unlisted location value matches everything. ValueToContain
      // must be set before matching, because these string calls reject a null search value. An
      // empty search value matches every input.
      bool isMatch = true;
      StringComparison comp = comparisonType;
      string etalon = valueToContain;
      switch (containingValueLocation)
      {
        case SubstringLocation.Anywhere:
          isMatch = (value.IndexOf(etalon, comp) >= 0);
          break;
        case SubstringLocation.StartsWith:
          isMatch = value.StartsWith(etalon, comp);
          break;
        case SubstringLocation.EndsWith:
          isMatch = value.EndsWith(etalon, comp);
          break;
      }
      return isMatch;
    }

  }

}
