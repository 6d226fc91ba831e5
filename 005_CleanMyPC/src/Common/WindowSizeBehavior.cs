namespace CleanMyPC.Common
{
    public static class WindowSizeBehavior
    {
        /// <summary>
        /// The scale the program's windows are drawn at, the same on both axes; 1 draws them at
        /// their designed size.
        /// </summary>
        public static double _scaleXY = 1.0;
    }
}
