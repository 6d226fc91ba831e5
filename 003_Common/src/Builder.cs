namespace Common
{
    /// <summary>
    /// Which build this is; a build for the Rallaro target defines RALLARO.
    /// </summary>
    public static class Builder
    {
        public static bool RallaroTarget()
        {
#if RALLARO
            return true;
#else
            return false;
#endif
        }
    }
}
