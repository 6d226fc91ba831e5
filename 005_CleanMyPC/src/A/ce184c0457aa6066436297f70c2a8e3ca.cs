namespace A
{
    /// <summary>
    /// The program's table of strings kept by number. Its texts are hidden and stay so: nothing is
    /// decoded, and each number stands for itself, so two lookups of one number give the same key
    /// and different numbers never collide.
    /// </summary>
    internal static class ce184c0457aa6066436297f70c2a8e3ca
    {
        public static string cc66d88d31806e4b79aee7f101e3721bb(int number)
        {
            return "#" + number;
        }
    }
}
