using DomainsServers.Data.DbActions;
using DomainsServers.Data.DbModels;
using DomainsServers.Data.TreeControl;

namespace DomainsServers.Data.Managers
{
    /// <summary>
    /// Reads, adds, edits and deletes servers, keeping the database row, DataCenter's list, the
    /// folder links, the tree and the domain links by IP in step.
    /// </summary>
    public static class ServerManager
    {
        /// <summary>
        /// Reads on the calling thread: DataCenter starts all loads at once on one connection.
        /// </summary>
        public static Task<List<DataServer>> getServers()
        {
            return Task.FromResult(DbServers.getAll().Select(DataServer.fromModel).ToList());
        }

        /// <summary>
        /// A folder node puts the server in that folder; a section node at the top of it.
        /// </summary>
        public static void createServer(ITreeItem parentTreeItem, ModelServer modelServer)
        {
            DataServer server = DataServer.fromModel(modelServer);
            server.itemId = Guid.NewGuid();
            server.parentFolder = parentTreeItem.dataObject as DataFolder;
            server.parentFolder?.childItems.Add(server);
            server.insertTreeItem(parentTreeItem);
            DataCenter.dataCenter.servers.Add(server);
            DbServers.insert(server.toModel());
            DataCenter.dataCenter.updateObjectLinks();
        }

        public static void editServer(DataServer server, ModelServer modelServer)
        {
            server.serverName = modelServer.serverName;
            server.serverIp = modelServer.serverIp;
            server.treeItem.itemName = server.serverName;
            DbServers.update(server.toModel());
            DataCenter.dataCenter.updateObjectLinks();
        }

        public static void deleteServer(DataServer server)
        {
            server.parentFolder?.childItems.Remove(server);
            server.parentFolder = null;
            server.treeItem.parentTreeItem.childItems.Remove(server.treeItem);
            DataCenter.dataCenter.servers.Remove(server);
            DbServers.delete(server.itemId);
            DataCenter.dataCenter.updateObjectLinks();
        }
    }
}
