/*
 * Tree node for leftover items. Each node has a parent, sortable children, a size and count, a
 * three-state check box and a TrashType. SetIsChecked takes separate flags that choose whether a
 * change is pushed down to the children and up to the parent. Sort orders the children by a key
 * selector in the direction that SortEnum picks, and RemoveLeftover hands the affected node to a
 * callback.
 */
using System;
using Alvario.Infrastructure.Collections;

namespace Alvario.Infrastructure.Uninstall.Interfaces
{
    public interface ILeftoverItemHierarchicalModel
    {
        SortableObservableCollection<ILeftoverItemHierarchicalModel> Children { get; set; }
        int Count { get; set; }
        Alvario.Infrastructure.Uninstall.Leftovers.ILeftoverItemModel Id { get; set; }
        bool? IsChecked { get; set; }
        bool IsExpanded { get; set; }
        bool IsSelected { get; set; }
        string Name { get; set; }
        ILeftoverItemHierarchicalModel Parent { get; set; }
        Action RaiseIsChecked { get; set; }
        long Size { get; set; }
        TrashType TrashType { get; set; }
        string UninstallString { get; set; }
        void AddChild(ILeftoverItemHierarchicalModel child);
        void Initialize();
        void RemoveLeftover(Action<ILeftoverItemHierarchicalModel> onDeleteAction);
        void SetIsChecked(bool? value, bool updateChildren, bool updateParent);
        void Sort(Func<ILeftoverItemHierarchicalModel, object> keySelecto, SortEnum enumr);
        void VerifyCheckState();
    }

    /// <summary>
    /// Both SortEnum and TrashType are numbered from 1, so a default value of 0 matches no named
    /// member of either enum.
    /// </summary>
    public enum SortEnum
    {
        OrderBy = 1,
        OrderByDescending = 2
    }

    public enum TrashType
    {
        RootFolder = 1,
        RootRegistry = 2,
        Folder = 3,
        File = 4,
        Key = 5,
        Value = 6,
        ApplicationRoot = 7,
        Directory = 8,
        Registry = 9,
        StartMenu = 10,
        DesktopFile = 11,
        None = 12,
        Other = 13,
        Process = 14,
        Wmi = 15,
        Service = 16,
    }
}
