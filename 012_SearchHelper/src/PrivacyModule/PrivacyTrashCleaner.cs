/*
 * Deletes the file, folder or registry key behind a PrivacyTrashItem on a thread-pool task. It
 * marks the item removed and reports success as a bool. In fake mode nothing is deleted, but the
 * item is still marked removed and true is returned.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using SearchHelper.PrivacyFinder;

namespace SearchHelper.PrivacyModule
{
    public class PrivacyTrashCleaner
    {
        public PrivacyTrashCleaner() { }

        public async Task<bool> Remove(PrivacyTrashItem trashItem, bool isFake = false)
        {
            bool wasRemoved = await Task.Run(() =>
            {
                try
                {
                    if (!isFake)
                    {
                        // Paths that no longer exist are skipped without error, so a file or
                        // folder already gone still counts as removed.
                        if (trashItem?.TrashItem is FilePrivacyTrashItem filePrivacyTrashItem)
                        {
                            if (File.Exists(filePrivacyTrashItem.Path))
                            {
                                File.Delete(filePrivacyTrashItem.Path);
                            }
                        }
                        else if (trashItem?.TrashItem is FolderPrivacyTrashItem folderPrivacyTrashItem)
                        {
                            if (Directory.Exists(folderPrivacyTrashItem.Path))
                            {
                                // The true argument deletes the folder together with everything
                                // inside it.
                                Directory.Delete(folderPrivacyTrashItem.Path, true);
                            }
                        }
                        else if (trashItem?.TrashItem is RegistryPrivacyTrashItem registryPrivacyTrashItem)
                        {
                            RemovingHelper.DeleteRegKey(registryPrivacyTrashItem.Path);
                        }
                    }

                    // This runs for every path that reaches it, including fake mode and item types
                    // that match no branch above. A null trashItem fails here and the method
                    // returns false.
                    trashItem.IsRemoved = true;

                    return true;
                }
                catch (Exception)
                {
                }

                // Any exception from deletion or from marking the item ends up here, and the item
                // stays unmarked.
                return false;
            });

            return wasRemoved;
        }
    }
}
