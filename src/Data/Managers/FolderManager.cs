using DomainsServers.Data.DbActions;
using DomainsServers.Data.TreeControl;

namespace DomainsServers.Data.Managers
{
    /// <summary>
    /// Reads, adds, renames and deletes folders, keeping the database row, DataCenter's list, the
    /// folder links and the tree in step. Works on the calling (UI) thread, since it changes bound
    /// collections.
    /// </summary>
    public static class FolderManager
    {
        /// <summary>
        /// Reads on the calling thread: DataCenter starts all loads at once on one connection.
        /// </summary>
        public static Task<List<DataFolder>> getFolders()
        {
            return Task.FromResult(DbFolders.getAll().Select(DataFolder.fromModel).ToList());
        }

        /// <summary>
        /// A folder node makes a subfolder; a section node a folder at the top of the section.
        /// </summary>
        public static Task createFolder(ITreeItem parentTreeItem, string folderName, string folderType)
        {
            DataFolder folder = new DataFolder()
            {
                itemId = Guid.NewGuid(),
                folderName = folderName,
                folderType = folderType,
            };
            folder.attachToFolder(parentTreeItem.dataObject as DataFolder);
            folder.insertTreeItem(parentTreeItem, folderType);
            DataCenter.dataCenter.folders.Add(folder);
            DbFolders.insert(folder.toModel());
            return Task.CompletedTask;
        }

        public static Task modifyFolder(TreeItem folderTreeItem, string folderName)
        {
            if (folderTreeItem.dataObject is DataFolder folder)
            {
                folder.folderName = folderName;
                folderTreeItem.itemName = folderName;
                DbFolders.update(folder.toModel());
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Deletes what the folder holds (subfolders, domains, servers) with it, so no row is left
        /// that the tree cannot show.
        /// </summary>
        public static void deleteFolder(DataFolder folder)
        {
            foreach (IData child in folder.childItems.ToList())
            {
                if (child is DataFolder subFolder)
                    deleteFolder(subFolder);
                else if (child is DataDomain domain)
                    DomainManager.deleteDomain(domain);
                else if (child is DataServer server)
                    ServerManager.deleteServer(server);
            }
            folder.detachFromFolder();
            folder.treeItem.parentTreeItem.childItems.Remove(folder.treeItem);
            DataCenter.dataCenter.folders.Remove(folder);
            DbFolders.delete(folder.itemId);
        }
    }
}
