/*
 * Holds one folder of either DOMAIN or SERVER type and converts it to and from a stored
 * ModelFolder. insertTreeItem builds the folder's tree item, then recursively adds child folders
 * of the same type and, depending on the type, top-level domains or servers taken from
 * DataCenter.dataCenter. attachToFolder and detachFromFolder keep the parentFolder link and the
 * parent's childItems in step; toModel saves the parent from that link.
 */
using DomainsServers.Data.DbModels;
using DomainsServers.Data.TreeControl;
using System.Collections.ObjectModel;

namespace DomainsServers.Data
{
    public class DataFolder : NotifyBase, IData
    {
        public Guid itemId { get; set; }
        public Guid parentId { get; set; }
        public TreeItem treeItem { get; set; }
        public DataFolder parentFolder = null;
        private string _folderName = "";
        public string folderName { get => _folderName; set => setProperty(ref _folderName, value); }
        private string _folderType = "";
        public string folderType { get => _folderType; set => setProperty(ref _folderType, value); }

        /// <summary>
        /// Child folders, domains and servers share this list as IData.
        /// </summary>
        private ObservableCollection<IData> _childItems = new ObservableCollection<IData>();
        public ObservableCollection<IData> childItems { get => _childItems; set => setProperty(ref _childItems, value); }
        public static DataFolder fromModel(ModelFolder modelFolder)
        {
            return new DataFolder()
            {
                itemId = modelFolder.folderId,
                parentId = modelFolder.parentId,
                folderName = modelFolder.folderName,
                folderType = modelFolder.folderType
    };


        }
        /// <summary>
        /// parentFolder is set to null when the parent tree item is missing or does not hold a
        /// folder.
        /// </summary>
        internal void insertTreeItem(ITreeItem parentTreeItem, string folderType)
        {
            treeItem = TreeItemHelper.treeItemFolder(parentTreeItem, this, folderType);
            parentFolder = (parentTreeItem?.dataObject) as DataFolder;
            // Child folders are matched by both parent id and folderType, so a folder of one type
            // never nests the other type.
            foreach (DataFolder folder in DataCenter.dataCenter.folders.Where(x => x.parentId == itemId && x.folderType == folderType))
            {
                folder.insertTreeItem(treeItem, folderType);
                this.childItems.Add(folder);
            }
            if ("DOMAIN" == folderType)
            {
                // Only domains with no parentDomain are taken, so subdomains already linked by an
                // earlier domain insertTreeItem call stay under their parent domain.
                foreach (DataDomain domain in DataCenter.dataCenter.domains.Where(x => x.parentDomain == null && x.folderId == itemId))
                {
                    domain.insertTreeItem(treeItem);
                    domain.parentFolder = this;
                    this.childItems.Add(domain);
                }
            }
            if ("SERVER" == folderType)
            {
                foreach (DataServer server in DataCenter.dataCenter.servers.Where(x => x.folderId == itemId))
                {
                    server.insertTreeItem(treeItem);
                    server.parentFolder = this;
                    this.childItems.Add(server);
                }
            }
        }
        /// <summary>
        /// parentId comes from the live parentFolder link, so a folder detached by detachFromFolder
        /// is saved at the root with Guid.Empty.
        /// </summary>
        public ModelFolder toModel()
        {
            return new ModelFolder()
            {
                folderId = itemId,
                folderName = folderName,
                folderType = folderType,
                parentId = parentFolder == null ? Guid.Empty : parentFolder.itemId
            };
        }
        /// <summary>
        /// A null parent does nothing, and a previous parent is not detached first.
        /// </summary>
        public void attachToFolder(DataFolder parentFolder)
        {
            if (parentFolder != null)
            {
                this.parentFolder = parentFolder;
                parentFolder.childItems.Add(this);
            }
        }
        public void detachFromFolder()
        {
            if (parentFolder != null) {
                this.parentFolder.childItems.Remove(this);
                this.parentFolder = null;
            }

        }
    }
}
