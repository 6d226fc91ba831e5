/*
 * Produces a plain-text display path for a trash group, a data source, or both. It collects the
 * Name values from the root group down and joins them with an arrow. It follows the same token
 * order as ScannerModelsNameLocalizationProvider but yields raw strings.
 */
using System.Collections.Generic;
using TrashGroup = Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.TrashGroup;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;

namespace Alvario.Modules.MyComputer.Core.ModelsUtilities
{
    public class ScannerModelsNameProvider
    {
        public string GetFullName(TrashGroup trashGroup)
        {
            return GetFullName(GetFullNameTokens(trashGroup));
        }
        public string GetFullName(TrashDataSource trashDataSource)
        {
            return GetFullName(GetFullNameTokens(trashDataSource));
        }
        public string GetFullName(TrashGroup trashGroup, TrashDataSource trashDataSource, string name = "")
        {
            return GetFullName(GetFullNameTokens(trashGroup, trashDataSource, name));
        }
        public string GetFullName(IEnumerable<string> tokens)
        {
            // For example, the tokens A, B, Source and file give "A → B → Source → file". An empty
            // sequence gives an empty string.
            return string.Join(" → ", tokens);
        }

        public IEnumerable<string> GetFullNameTokens(TrashGroup trashGroup)
        {
            // Walking Parent links collects the leaf first, and the stack turns that into
            // root-first order.
            var tokens = new Stack<string>();
            TrashGroup? currentTrashGroup = trashGroup;
            while (currentTrashGroup != null)
            {
                tokens.Push(currentTrashGroup.Name);
                currentTrashGroup = currentTrashGroup.Parent;
            }
            return tokens;
        }
        public IEnumerable<string> GetFullNameTokens(TrashDataSource trashDataSource)
        {
            return new string[] { trashDataSource.Name };
        }
        public IEnumerable<string> GetFullNameTokens(TrashGroup trashGroup, TrashDataSource trashDataSource, string name = "")
        {
            var tokens = new List<string>();
            tokens.AddRange(GetFullNameTokens(trashGroup));
            tokens.AddRange(GetFullNameTokens(trashDataSource));
            // The optional trailing name is appended only when it is non-empty.
            if (!string.IsNullOrEmpty(name))
            {
                tokens.Add(name);
            }
            return tokens;
        }
    }
}
