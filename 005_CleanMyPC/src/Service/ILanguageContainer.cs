using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.Service
{
    /// <summary>
    /// Hands on the language module's operation.
    /// </summary>
    public interface ILanguageContainer
    {
        ILanguageOperation LanguageOperation { get; }
    }
}
