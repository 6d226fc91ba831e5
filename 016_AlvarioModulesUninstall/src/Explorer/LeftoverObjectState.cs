namespace Alvario.Modules.Uninstall.Explorer
{
    /// <summary>
    /// What became of a program's leftovers.
    /// </summary>
    public enum LeftoverObjectState
    {
        NotFound,
        Found,
        Removed,
        NotRemoved
    }
}
