using System;

namespace Alvario.Modules.Uninstall.Explorer
{
    /// <summary>
    /// Share of the found programs already shown in the list, from 0 to 100.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(double progressArea)
        {
            ProgressArea = progressArea;
        }

        public double ProgressArea { get; }
    }
}
