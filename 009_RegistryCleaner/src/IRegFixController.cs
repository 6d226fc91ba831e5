namespace RegistryCleaner
{
    /// <summary>
    /// Asked by Deleter before each checked error is fixed; a false answer ends the cleaning run.
    /// </summary>
    public interface IRegFixController
    {
        bool ReportWantFixError();
    }
}
