using Material.Icons;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace DomainsServers.Data.TreeControl
{
    /// <summary>
    /// A node under a section, showing one folder, domain, server or "All" marker.
    /// </summary>
    public class TreeItem : NotifyBase, ITreeItem
    {
        private string _itemName = "";
        public string itemName { get => _itemName; set => setProperty(ref _itemName, value); }

        private bool _isExpanded = false;
        public bool isExpanded { get => _isExpanded; set => setProperty(ref _isExpanded, value); }

        private bool _isSelected = false;
        public bool isSelected { get => _isSelected; set => setProperty(ref _isSelected, value); }

        public IData dataObject { get; set; }
        public MaterialIconKind itemIcon { get; set; }
        public Color iconColor { get; set; }
        public ContextMenuTypes contextMenuType { get; set; }
        public ITreeItem parentTreeItem { get; set; }
        public ObservableCollection<ITreeItem> childItems { get; } = new ObservableCollection<ITreeItem>();
    }

    /// <summary>
    /// The "All Domains" / "All Servers" node at the top of a section.
    /// </summary>
    public class TreeRootItem : TreeItem
    {
    }
}
