/*
 * Tree node of leftover data for one application, with named children. It adds file and registry
 * models to ignore and skip-ignore lists, builds file and registry tree views, and returns
 * application file data and metadata as strings.
 */
using System.Collections.ObjectModel;

namespace Alvario.Infrastructure.Uninstall.Leftovers
{
    public interface ICommonApplicationLeftoverDataModel
    {
        ObservableCollection<ICommonApplicationLeftoverDataModel> Children { get ; set; }

        string Name { get; set; }

        void AddFilesDataModelToIgnoreList(IFilesDataModel dataModel);
        void AddFilesDataModelToSkipIgnoreList(IFilesDataModel dataModel);
        void AddRegistryDataModelToIgnoreList(IRegistryDataModel dataModel);
        void AddRegistryDataModelToSkipIgnoreList(IRegistryDataModel dataModel);
        string GetApplicationJsonFilesData();
        string GetMetaData();
        void InitFilesDataTreeView();
        void InitRegistryDataTreeView();
    }
}
