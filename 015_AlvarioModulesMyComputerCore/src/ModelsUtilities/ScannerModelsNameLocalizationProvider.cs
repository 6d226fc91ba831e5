/*
 * Builds the name path of a trash group, a data source, or both as localizable tokens, ordered
 * from the root group down. Each GetFullName overload only forwards to the matching
 * GetFullNameTokens. The combined form chains the group path, then the data source, then an
 * optional literal name.
 */
using System.Collections.Generic;
using Alvario.Infrastructure.LocalizationUtilities;
using Alvario.Infrastructure.MyComputer.FlashScanner.MetaData;
using TrashGroup = Alvario.Infrastructure.MyComputer.FlashScanner.MetaData.TrashGroup;

namespace Alvario.Modules.MyComputer.Core.ModelsUtilities
{
    public class ScannerModelsNameLocalizationProvider
    {
        public IEnumerable<LocalizationPropertyItem> GetFullName(TrashGroup trashGroup)
        {
            return GetFullNameTokens(trashGroup);
        }
        public IEnumerable<LocalizationPropertyItem> GetFullName(TrashDataSource trashDataSource)
        {
            return GetFullNameTokens(trashDataSource);
        }
        public IEnumerable<LocalizationPropertyItem> GetFullName(TrashGroup trashGroup, TrashDataSource trashDataSource, string name = "")
        {
            return GetFullNameTokens(trashGroup, trashDataSource, name);
        }
        public IEnumerable<LocalizationPropertyItem> GetFullNameTokens(TrashGroup trashGroup)
        {
            // The walk follows Parent links from the given group upward, and the stack reverses
            // that order so enumeration yields the root first. For example, C with parent B with
            // parent A gives A, B, C.
            var tokens = new Stack<LocalizationPropertyItem>();
            // A null group skips the loop and yields an empty sequence.
            TrashGroup? currentTrashGroup = trashGroup;
            while (currentTrashGroup != null)
            {
                var localizationPropertyItem = new LocalizationPropertyItem(currentTrashGroup.Name, currentTrashGroup.NameLocalizationKey);
                tokens.Push(localizationPropertyItem);
                currentTrashGroup = currentTrashGroup.Parent;
            }
            return tokens;
        }
        public IEnumerable<LocalizationPropertyItem> GetFullNameTokens(TrashDataSource trashDataSource)
        {
            return new LocalizationPropertyItem[] { new LocalizationPropertyItem(trashDataSource.Name, trashDataSource.NameLocalizationKey) };
        }
        public IEnumerable<LocalizationPropertyItem> GetFullNameTokens(TrashGroup trashGroup, TrashDataSource trashDataSource, string name = "")
        {
            var tokens = new List<LocalizationPropertyItem>();
            tokens.AddRange(GetFullNameTokens(trashGroup));
            tokens.AddRange(GetFullNameTokens(trashDataSource));
            // A null or empty name adds nothing. Otherwise the name is appended with a null key,
            // so it stays literal text rather than being looked up.
            if (!string.IsNullOrEmpty(name))
            {
                tokens.Add(new LocalizationPropertyItem(name, null));
            }
            return tokens;
        }
    }
}
