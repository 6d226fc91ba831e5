/*
 * Pairs a source string key with optional format arguments, both fixed at construction and exposed
 * read-only.
 */
namespace Alvario.Common.Shared
{
    public class CmpcFormattableString
    {

        /// <summary>
        /// Leaves Arguments null, so readers must handle a missing array.
        /// </summary>
        public CmpcFormattableString(string sourceStringKey)
        {
            this.SourceStringKey = sourceStringKey;
        }

        public CmpcFormattableString(string sourceStringKey, object[] arguments)
        {
            this.SourceStringKey = sourceStringKey;
            this.Arguments = arguments;
        }

        public string SourceStringKey { get; }

        public object[] Arguments { get; }

    }

}
