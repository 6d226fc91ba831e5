/*
 * The region names are produced by nameof, so each string equals its identifier and renaming a
 * constant also changes its string value.
 */
namespace Alvario.Infrastructure
{
    public static class RegionNames
    {
        public const string MainRegion = nameof(MainRegion);
        public const string SecondRegion = nameof(SecondRegion);
        public const string HeaderRegion = nameof(HeaderRegion);
        public const string MenuRegion = nameof(MenuRegion);
    }
}
