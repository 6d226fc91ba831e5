using System.Collections;
using Alvario.Modules.MyComputer.FlashScanner.InfectedItems.ViewModel;
using Alvario.Modules.MyComputer.ViewModel.TrashItem;

namespace Alvario.Modules.MyComputer.FlashScanner.Model
{
    /// <summary>
    /// Hands the result tree to a tree list: the children of null are the top categories.
    /// </summary>
    public class ScannerResultTreeModel
    {
        private readonly TrashHeaderResultViewModel root;

        public ScannerResultTreeModel()
        {
        }

        public ScannerResultTreeModel(TrashHeaderResultViewModel root)
        {
            this.root = root;
        }

        public IEnumerable GetChildren(object parent)
        {
            if (parent is TrashItemViewModel trashItemViewModel)
            {
                return trashItemViewModel.Children;
            }
            return (IEnumerable)root?.Children ?? new object[0];
        }

        public bool HasChildren(object parent)
        {
            return parent is TrashItemViewModel trashItemViewModel && trashItemViewModel.Children.Count > 0;
        }
    }
}
