using System.Collections.ObjectModel;

namespace DomainsServers.Data.TreeControl
{
    /// <summary>
    /// A node of the tree: a section header or an item under it.
    /// </summary>
    public interface ITreeItem
    {
        string itemName { get; set; }
        IData dataObject { get; set; }
        ObservableCollection<ITreeItem> childItems { get; }
    }

    /// <summary>
    /// Names the menu a node opens: the controls look it up as "contextMenu_" + name. None matches
    /// no menu, so the root items open none.
    /// </summary>
    public enum ContextMenuTypes
    {
        None,
        Domains,
        Servers,
        DomainFolder,
        ServerFolder,
        Domain,
        Server,
    }
}
