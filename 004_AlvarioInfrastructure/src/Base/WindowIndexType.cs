namespace Alvario.Infrastructure.Base
{
    /// <summary>
    /// Which of the application's windows a CleanMyPcWindowBase is; None until the program sets it.
    /// </summary>
    public enum WindowIndexType
    {
        None,
        ApplicationAdmin
    }
}
