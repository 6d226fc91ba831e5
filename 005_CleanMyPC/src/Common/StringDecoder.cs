namespace CleanMyPC.Common
{
    /// <summary>
    /// Decodes the program's hidden strings by number. Under the owner's rule nothing is decoded
    /// and no plain text is held: a number reads as a marker naming it ("StringDecoder#" and the
    /// number), distinct for each number.
    /// </summary>
    public static class StringDecoder
    {
        public static string Decode(int id)
        {
            return "StringDecoder#" + id;
        }
    }
}
