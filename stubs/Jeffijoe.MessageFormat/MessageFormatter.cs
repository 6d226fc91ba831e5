// Stand-in for the Jeffijoe.MessageFormat package (ICU message patterns), which the registry does
// not serve. Only what the program calls: Format(pattern, arguments, locale) with plain
// arguments {name}, {name, number}, {name, plural, =N {..} one {..} other {..}} (# is the number)
// and {name, select, key {..} other {..}}; the plural forms follow the locale's language.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Jeffijoe.MessageFormat
{
    public static class MessageFormatter
    {
        public static string Format(string pattern, IDictionary<string, object> args, string locale)
        {
            if (pattern == null)
            {
                throw new ArgumentNullException(nameof(pattern));
            }

            CultureInfo culture;
            try
            {
                culture = string.IsNullOrEmpty(locale) ? CultureInfo.InvariantCulture : new CultureInfo(locale);
            }
            catch (CultureNotFoundException)
            {
                culture = CultureInfo.InvariantCulture;
            }

            return FormatPart(pattern, args ?? new Dictionary<string, object>(), culture, null);
        }

        private static string FormatPart(string pattern, IDictionary<string, object> args, CultureInfo culture, string number)
        {
            var result = new StringBuilder();
            for (int i = 0; i < pattern.Length; i++)
            {
                char c = pattern[i];
                if (c == '#' && number != null)
                {
                    result.Append(number);
                }
                else if (c == '{')
                {
                    int end = FindClosing(pattern, i);
                    result.Append(FormatArgument(pattern.Substring(i + 1, end - i - 1), args, culture));
                    i = end;
                }
                else
                {
                    result.Append(c);
                }
            }

            return result.ToString();
        }

        private static string FormatArgument(string body, IDictionary<string, object> args, CultureInfo culture)
        {
            string[] head = body.Split(new[] { ',' }, 3);
            string name = head[0].Trim();
            if (!args.TryGetValue(name, out object value))
            {
                throw new FormatException("No value for the argument '" + name + "'.");
            }

            string type = head.Length > 1 ? head[1].Trim() : string.Empty;
            if (type == "plural" || type == "select")
            {
                Dictionary<string, string> cases = ReadCases(head.Length > 2 ? head[2] : string.Empty);
                if (type == "select")
                {
                    string key = Convert.ToString(value, culture);
                    return FormatPart(cases.ContainsKey(key) ? cases[key] : Other(cases, name), args, culture, null);
                }

                decimal n = Convert.ToDecimal(value, culture);
                string text = n.ToString(culture);
                string exact = "=" + n.ToString(CultureInfo.InvariantCulture);
                string category = PluralCategory(n, culture.TwoLetterISOLanguageName);
                string chosen = cases.ContainsKey(exact) ? cases[exact] : cases.ContainsKey(category) ? cases[category] : Other(cases, name);
                return FormatPart(chosen, args, culture, text);
            }

            return type == "number" ? Convert.ToDecimal(value, culture).ToString("N0", culture) : Convert.ToString(value, culture);
        }

        private static string Other(Dictionary<string, string> cases, string name)
        {
            if (!cases.TryGetValue("other", out string text))
            {
                throw new FormatException("The argument '" + name + "' has no 'other' case.");
            }

            return text;
        }

        private static Dictionary<string, string> ReadCases(string text)
        {
            var cases = new Dictionary<string, string>();
            int i = 0;
            while (i < text.Length)
            {
                int open = text.IndexOf('{', i);
                if (open < 0)
                {
                    break;
                }

                int close = FindClosing(text, open);
                cases[text.Substring(i, open - i).Trim()] = text.Substring(open + 1, close - open - 1);
                i = close + 1;
            }

            return cases;
        }

        private static int FindClosing(string text, int open)
        {
            int depth = 0;
            for (int i = open; i < text.Length; i++)
            {
                if (text[i] == '{')
                {
                    depth++;
                }
                else if (text[i] == '}' && --depth == 0)
                {
                    return i;
                }
            }

            throw new FormatException("Unbalanced braces in the pattern.");
        }

        /// <summary>
        /// Whole numbers by the language's plural rule; a fraction is "other".
        /// </summary>
        private static string PluralCategory(decimal n, string language)
        {
            if (n != decimal.Truncate(n))
            {
                return "other";
            }

            long i = (long)Math.Abs(n);
            switch (language)
            {
                case "ja":
                case "zh":
                case "ko":
                    return "other";
                case "fr":
                case "pt":
                    return i <= 1 ? "one" : "other";
                case "ru":
                case "uk":
                case "pl":
                    if (i % 10 == 1 && i % 100 != 11)
                    {
                        return language == "pl" && i != 1 ? "many" : "one";
                    }

                    if (i % 10 >= 2 && i % 10 <= 4 && (i % 100 < 12 || i % 100 > 14))
                    {
                        return "few";
                    }

                    return "many";
                default:
                    return i == 1 ? "one" : "other";
            }
        }
    }
}
