using Material.Icons;
using System.Collections.ObjectModel;

namespace DomainsServers.Data.TreeControl
{
    /// <summary>
    /// A section header (Domains, Servers) at the top of the tree. It shows no object.
    /// </summary>
    public class TreeSection : NotifyBase, ITreeItem
    {
        private string _itemName = "";
        public string itemName { get => _itemName; set => setProperty(ref _itemName, value); }

        private bool _isExpanded = false;
        public bool isExpanded { get => _isExpanded; set => setProperty(ref _isExpanded, value); }

        public IData dataObject { get; set; } = null;
        public MaterialIconKind sectionIcon { get; set; }
        public ContextMenuTypes contextMenuType { get; set; }
        public ObservableCollection<ITreeItem> childItems { get; } = new ObservableCollection<ITreeItem>();
    }
}
