using System.Text;

namespace Common.Extensions
{
    public static class ByteArrayExtensions
    {
        /// <summary>
        /// The bytes as hex digits, two per byte, in upper or lower case.
        /// </summary>
        public static string ToHex(this byte[] bytes, bool upperCase)
        {
            var hex = new StringBuilder(bytes.Length * 2);
            foreach (var b in bytes)
                hex.Append(b.ToString(upperCase ? "X2" : "x2"));
            return hex.ToString();
        }
    }
}
