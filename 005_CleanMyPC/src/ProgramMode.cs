namespace CleanMyPC
{
    /// <summary>
    /// Modes the program is started in by an argument of the mode's name.
    /// </summary>
    public enum ProgramMode
    {
        /// <summary>
        /// Only the report window, as its own copy of the program.
        /// </summary>
        Report
    }
}
