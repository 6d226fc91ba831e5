using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.Service
{
    public class LanguageContainer : ILanguageContainer
    {
        public LanguageContainer(ILanguageOperation operation)
        {
            LanguageOperation = operation;
        }

        public ILanguageOperation LanguageOperation { get; }
    }
}
