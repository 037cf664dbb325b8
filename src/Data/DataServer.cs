using DomainsServers.Data.DbModels;
using DomainsServers.Data.TreeControl;
using System.Collections.ObjectModel;

namespace DomainsServers.Data
{
    /// <summary>
    /// A server in the tree, at the top of the servers section or in a folder, with the domains
    /// whose IP is its own.
    /// </summary>
    public class DataServer : NotifyBase, IData
    {
        public Guid itemId { get; set; }
        public Guid folderId { get; set; } = Guid.Empty;
        public TreeItem treeItem { get; set; }
        public DataFolder parentFolder = null;

        private string _serverName = "";
        public string serverName { get => _serverName; set => setProperty(ref _serverName, value); }

        private string _serverIp = "";
        public string serverIp { get => _serverIp; set => setProperty(ref _serverIp, value); }

        public ObservableCollection<DataDomain> domainsList { get; } = new ObservableCollection<DataDomain>();

        public static DataServer fromModel(ModelServer modelServer)
        {
            return new DataServer()
            {
                itemId = modelServer.itemId,
                folderId = modelServer.folderId,
                serverName = modelServer.serverName,
                serverIp = modelServer.serverIp,
            };
        }

        /// <summary>
        /// folderId comes from parentFolder, so a server whose link is not set is saved at the top
        /// of the section.
        /// </summary>
        public ModelServer toModel()
        {
            return new ModelServer()
            {
                itemId = itemId,
                folderId = parentFolder == null ? Guid.Empty : parentFolder.itemId,
                serverName = serverName,
                serverIp = serverIp,
            };
        }

        public void insertTreeItem(ITreeItem parentTreeItem)
        {
            treeItem = TreeItemHelper.treeItemServer(parentTreeItem, this);
        }
    }
}
