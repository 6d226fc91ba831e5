namespace Common
{
    /// <summary>
    /// Shell special-folder ids, as SHGetFolderPath takes them.
    /// </summary>
    public enum CSIDL
    {
        CSIDL_FONTS = 0x0014
    }
}
