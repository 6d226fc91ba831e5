namespace Singletons
{
    /// <summary>
    /// The program's own string table, read by number. The code keeps these strings hidden from a
    /// reader, and under the owner's rule they are neither decoded nor written out here: an id
    /// reads as a marker naming that id ("StringTable#" and the number), distinct for each id, so
    /// the code that reads the table compiles and runs but gets none of the hidden text.
    /// </summary>
    public static class StringTable
    {
        public static string ReadString(int id)
        {
            return "StringTable#" + id;
        }
    }
}
