/*
 * Backs the dialog that creates or edits a domain. The nested ViewModel holds a working copy of
 * the domain and a flat list of possible parent domains, headed by a "-" entry that means no
 * parent. In edit mode, OK passes the original domain and the edited copy to
 * DomainManager.editDomain. In create mode, OK links the chosen parent, copies its dates and calls
 * DomainManager.createDomain under the best tree item it can find. A DNS A lookup and a WHOIS
 * lookup can fill the IP address, registrar and dates before the user confirms.
 */
using DnsClient;
using DomainsServers.Data;
using DomainsServers.Data.DbModels;
using DomainsServers.Data.TreeControl;
using DomainsServers.Services;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace DomainsServers.Windows
{
    /// <summary>
    /// Interaction logic for DomainWindow.xaml
    /// </summary>
    public partial class DomainWindow : Window
    {
        /// <summary>
        /// The domain being edited, or null when creating. The dialog edits viewModel.dataDomain, a
        /// copy, so this object stays as it was until OK.
        /// </summary>
        public DataDomain? editingDomain;
        private ITreeItem? openFromTreeItem;

        public ViewModel viewModel { get; set; } = new ViewModel();

        /// <summary>
        /// One entry of the parent-domain list. The entry with a null itemDomain stands for "no
        /// parent".
        /// </summary>
        public class DomainItem
        {
            public string itemName { get; set; }
            public string itemPostfix { get; set; }
            public DataDomain? itemDomain { get; set; }

            public DomainItem(string itemName, string itemPostfix, DataDomain? itemDomain)
            {
                this.itemName = itemName;
                this.itemPostfix = itemPostfix;
                this.itemDomain = itemDomain;
            }
        }

        /// <summary>
        /// Holds the values the dialog binds to. Each property setter goes through setProperty with
        /// the property name.
        /// </summary>
        public class ViewModel : NotifyBase
        {
            private DataDomain _dataDomain = new DataDomain();
            private bool _isEditMode = false;
            private bool _isSelectParentEnable = true;
            private bool _isRootDomain = true;
            private DomainItem? _selectedDomain;
            private ObservableCollection<DomainItem> _domainsList = new ObservableCollection<DomainItem>();

            public DataDomain dataDomain { get => _dataDomain; set => setProperty(ref _dataDomain, value); }
            public bool isEditMode { get => _isEditMode; set => this.setProperty(ref _isEditMode, value, nameof(isEditMode)); }
            public bool isSelectParentEnable { get => _isSelectParentEnable; set => this.setProperty(ref _isSelectParentEnable, value, nameof(isSelectParentEnable)); }
            public bool isRootDomain { get => _isRootDomain; set => this.setProperty(ref _isRootDomain, value, nameof(isRootDomain)); }
            /// <summary>
            /// Choosing the "-" entry, or clearing the selection, makes isRootDomain true. Any real
            /// domain makes it false.
            /// </summary>
            public DomainItem? selectedDomain { get => _selectedDomain; set { this.setProperty(ref _selectedDomain, value, nameof(selectedDomain)); isRootDomain = _selectedDomain?.itemDomain == null; } }
            public ObservableCollection<DomainItem> domainsList { get => _domainsList; set => this.setProperty(ref _domainsList, value, nameof(domainsList)); }

            /// <summary>
            /// The list starts with "-". Each domain that has no parent follows, then whatever its
            /// insertFlatListItem call, given 1 and the list, appends.
            /// </summary>
            public ViewModel()
            {
                domainsList.Add(new DomainItem("-", "", null));

                foreach (DataDomain dItem in DataCenter.dataCenter.domains.Where(x => x.parentDomain == null))
                {
                    domainsList.Add(new DomainItem(dItem.domainName, "", dItem));
                    dItem.insertFlatListItem(1, domainsList);
                }

                // The "-" entry is selected at first, so a new domain starts as a root domain.
                selectedDomain = domainsList.FirstOrDefault();
            }

            public void setFromDomain(DataDomain domain)
            {
                // The toModel/fromModel round trip gives the dialog a separate object. Parent
                // folder, parent domain and tree item are then set on the copy one by one.
                dataDomain = DataDomain.fromModel(domain.toModel());
                dataDomain.parentDomain = domain.parentDomain;
                dataDomain.parentFolder = domain.parentFolder;
                dataDomain.treeItem = domain.treeItem;
                // For a domain with no parent, both sides of the comparison are null, so the "-"
                // entry is selected.
                selectedDomain = domainsList.FirstOrDefault(x => x.itemDomain?.itemId == domain.parentDomain?.itemId);
                // This runs after selectedDomain so that isRootDomain follows the real parent,
                // even if no list entry matched.
                isRootDomain = domain.parentDomain == null;
            }

            internal ModelDomain getDomainModel()
            {
                ModelDomain mDom = dataDomain.toModel();
                return mDom;
            }

            /// <summary>
            /// A parent folder's tree item comes first, then the parent domain's. The result is
            /// null when neither exists.
            /// </summary>
            internal ITreeItem? getParentTreeItem()
            {
                ITreeItem? parentTreeItem = dataDomain.parentFolder?.treeItem;

                if (parentTreeItem == null)
                {
                    parentTreeItem = dataDomain.parentDomain?.treeItem;
                }

                return parentTreeItem;
            }
        }

        /// <summary>
        /// startupTreeItem is used as the parent when creating a domain that has no parent folder
        /// or parent domain.
        /// </summary>
        public DomainWindow(ITreeItem startupTreeItem, DataDomain? dataDomain = null, bool isEditMode = false)
        {
            InitializeComponent();

            openFromTreeItem = startupTreeItem;
            viewModel.isEditMode = isEditMode;
            editingDomain = dataDomain;

            if (editingDomain != null)
            {
                viewModel.setFromDomain(dataDomain);
            }

            this.DataContext = viewModel;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            requestDomain(textDomain.Text);
        }

        private void requestDomain(string text)
        {
            var lookup = new LookupClient();

            // .Result blocks until the DNS answer arrives. Only the first A record is used, and if
            // there is none the IP stays as it was.
            var result = lookup.QueryAsync(textDomain.Text, QueryType.A).Result;
            var record = result.Answers.ARecords().FirstOrDefault();
            if (record != null)
            {
                viewModel.dataDomain.domainIp = record.Address.ToString();
            }
        }

        private void cancel_Clicked(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void ok_Clicked(object sender, RoutedEventArgs e)
        {
            // In edit mode the parent selection is not applied. Only the copied fields reach
            // editDomain.
            if (viewModel.isEditMode)
            {
                if (editingDomain != null)
                {
                    Data.Managers.DomainManager.editDomain(editingDomain, viewModel.dataDomain.toModel());
                }
            }
            else
            {
                // When a parent is chosen, the domain leaves any folder and takes the parent's
                // creation and expiration dates.
                viewModel.dataDomain.parentDomain = viewModel.selectedDomain?.itemDomain;
                if (viewModel.dataDomain.parentDomain != null)
                {
                    viewModel.dataDomain.parentFolder = null;
                    viewModel.dataDomain.createdDate = viewModel.dataDomain.parentDomain.createdDate;
                    viewModel.dataDomain.expirationDate = viewModel.dataDomain.parentDomain.expirationDate;
                }
                // The domain goes under the parent folder's item, else the parent domain's item,
                // else the startup item.
                Data.Managers.DomainManager.createDomain(viewModel.getParentTreeItem() ?? openFromTreeItem, viewModel.getDomainModel());
            }

            // Setting DialogResult closes the dialog and makes ShowDialog return true.
            DialogResult = true;
        }

        private void whois_Click(object sender, RoutedEventArgs e)
        {
            // A name that is empty after trimming skips the WHOIS request.
            if (string.IsNullOrEmpty(viewModel.dataDomain.domainName.Trim()))
            {
                return;
            }

            WhoisService whoisService = new WhoisService();
            // Only the values WHOIS returned overwrite fields. An empty registrar or a
            // DateTime.MinValue date leaves the current value in place.
            if (whoisService.parseDomain(viewModel.dataDomain.domainName).Result)
            {
                if (!string.IsNullOrEmpty(whoisService.registrarName))
                {
                    viewModel.dataDomain.domainRegistrar = whoisService.registrarName;
                }

                if (DateTime.MinValue != whoisService.creationDate)
                {
                    viewModel.dataDomain.createdDate = whoisService.creationDate;
                }

                if (DateTime.MinValue != whoisService.expirationDate)
                {
                    viewModel.dataDomain.expirationDate = whoisService.expirationDate;
                }
            }
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter acts as OK and Escape as Cancel. The handlers ignore their event arguments, so
            // null is passed.
            if (e.Key == Key.Enter)
            {
                ok_Clicked(this, null);
            }
            else if (e.Key == Key.Escape)
            {
                cancel_Clicked(this, null);
            }
        }
    }
}
