namespace CleanMyPC
{
    /// <summary>
    /// The program's hidden strings, read by number. The code keeps these strings hidden from a
    /// reader, and under the owner's rule they are neither decoded nor written out here: a number
    /// reads as a marker naming it ("StringResources#" and the number), distinct for each number,
    /// so a name registered and resolved under the same number still meets.
    /// </summary>
    public static class StringResources
    {
        public static string Get(int id)
        {
            return "StringResources#" + id;
        }
    }
}
