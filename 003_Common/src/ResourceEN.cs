namespace Common
{
    /// <summary>
    /// The library's own texts and generated-name parts.
    /// </summary>
    public static class ResourceEN
    {
        public const string ANIMATIONS_ELEMENT_MISSING_ASSOCIATED_VIEW = "The element has no name in a view that could run its animations.";
        public const string GENERIC_RENDER_TRANSFORM_NAME = "_RenderTransform";
        public const string GENERIC_LAYOUT_TRANSFORM_NAME = "_LayoutTransform";
    }
}
