/*
 * Builds the TreeItem nodes for domains, folders and servers. The three public methods pick the
 * icon and menu type, and all go through addTo, which links the new node to its parent in both
 * directions.
 */
using Material.Icons;

namespace DomainsServers.Data.TreeControl
{
    /// <summary>
    /// Makes the node of a domain, folder or server and adds it under its parent node.
    /// </summary>
    public static class TreeItemHelper
    {
        public static TreeItem treeItemDomain(ITreeItem parent, DataDomain domain)
        {
            return addTo(parent, domain.domainName, MaterialIconKind.Web, ContextMenuTypes.Domain, domain);
        }

        public static TreeItem treeItemFolder(ITreeItem parent, DataFolder folder, string folderType)
        {
            // The match is exact and case-sensitive, so any folderType other than "DOMAIN", such
            // as "SERVER" or "domain", gives the server-folder menu.
            ContextMenuTypes menu = "DOMAIN" == folderType ? ContextMenuTypes.DomainFolder : ContextMenuTypes.ServerFolder;
            return addTo(parent, folder.folderName, MaterialIconKind.Folder, menu, folder);
        }

        public static TreeItem treeItemServer(ITreeItem parent, DataServer server)
        {
            return addTo(parent, server.serverName, MaterialIconKind.Server, ContextMenuTypes.Server, server);
        }

        private static TreeItem addTo(ITreeItem parent, string name, MaterialIconKind icon, ContextMenuTypes menu, IData dataObject)
        {
            TreeItem item = new TreeItem()
            {
                itemName = name,
                itemIcon = icon,
                contextMenuType = menu,
                dataObject = dataObject,
                parentTreeItem = parent,
            };
            // The node appears in the parent's bound collection at once. The parentTreeItem set
            // above is what the delete methods use to take it out again.
            parent.childItems.Add(item);
            return item;
        }
    }
}
