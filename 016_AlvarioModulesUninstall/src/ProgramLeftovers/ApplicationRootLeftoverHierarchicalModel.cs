using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Infrastructure.Uninstall.Leftovers;
using Alvario.Modules.Uninstall.Explorer;

namespace Alvario.Modules.Uninstall.ProgramLeftovers
{
    /// <summary>
    /// The top node of one program's leftovers, holding a folders group and a registry group
    /// (each only when it has items), sorted by name.
    /// </summary>
    public class ApplicationRootLeftoverHierarchicalModel : LeftoverItemHierarchicalModel
    {
        public ApplicationRootLeftoverHierarchicalModel(IInstalledProgramViewModel application, IEnumerable<ILeftoverItemModel> leftovers)
            : base(application.Name, TrashType.ApplicationRoot)
        {
            Icon = application.Icon;
            UninstallString = application.InstalledProgramModel.UninstallString;

            var items = leftovers.ToList();
            AddGroup(TrashType.RootFolder, items.Where(item => !RegistryKeyPath.IsRegistryPath(item.Path)));
            AddGroup(TrashType.RootRegistry, items.Where(item => RegistryKeyPath.IsRegistryPath(item.Path)));
            Initialize();
            Sort(item => item.Name, SortEnum.OrderBy);
        }

        public Icon Icon { get; set; }

        private void AddGroup(TrashType groupType, IEnumerable<ILeftoverItemModel> items)
        {
            var group = new LeftoverItemHierarchicalModel(groupType.ToString(), groupType);
            foreach (var item in items)
            {
                var type = groupType == TrashType.RootRegistry ? TrashType.Key : Directory.Exists(item.Path) ? TrashType.Folder : TrashType.File;
                group.AddChild(new LeftoverItemHierarchicalModel(item.Name, type, item));
            }

            if (group.Children.Count > 0)
            {
                AddChild(group);
            }
        }
    }
}
