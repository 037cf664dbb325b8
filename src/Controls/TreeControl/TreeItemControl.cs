/*
 * Handles mouse input and context-menu commands for one tree entry, with
 * DataCenter.dataCenter.selectedTreeItem as the shared state linking the two. A left click stores
 * the bound TreeItem as the selection. A right click looks up a ContextMenu resource named after
 * the item's contextMenuType, opens it on the clicked border and stores the item as the selection.
 * The menu-item handlers do not use this control's DataContext: they read that stored selection,
 * so it must already be set when the menu opens. From it they open folder, domain or server
 * dialogs owned by the main window, or call CommonActions and FolderManager.
 */
using System.CodeDom;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DomainsServers.Data;
using DomainsServers.Data.Managers;
using DomainsServers.Data.TreeControl;
using DomainsServers.Services;
using DomainsServers.Windows;

namespace DomainsServers.Controls.TreeControl
{
    /// <summary>
    /// Interaction logic for TreeItemControl.xaml
    /// </summary>
    public partial class TreeItemControl : UserControl
    {
        public TreeItemControl()
        {
            InitializeComponent();
        }
        #region Item mouse actions menu
        //--------------------------------
        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The as-cast yields null when DataContext is not a TreeItem, and that null then
            // clears the shared selection.
            TreeItem titem = DataContext as TreeItem;
            DataCenter.dataCenter.selectedTreeItem = titem;
        }
        //--------------------------------
        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {

        }
        //--------------------------------
        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
        }
        //--------------------------------
        private void Border_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Without a bound TreeItem there is no menu type to look up, so the click is ignored.
            TreeItem titem = DataContext as TreeItem;
            if (titem is null)
                return;

            // Menus are XAML resources keyed by item kind; for example, a contextMenuType that
            // prints as ServerFolder gives the key "contextMenu_ServerFolder".
            string resource_name = "contextMenu_" + titem.contextMenuType.ToString();
            // TryFindResource returns null instead of throwing when the key is missing. In that
            // case, or when sender is not a Border, no menu opens and the selection stays as it
            // was.
            if (TryFindResource(resource_name) is ContextMenu menu)
            if (sender is Border border)
            {
                border.ContextMenu = menu;
                // The selection is recorded here because the menu-item handlers read DataCenter
                // rather than their own DataContext to learn which item they act on.
                border.ContextMenu!.IsOpen = true;
                DataCenter.dataCenter.selectedTreeItem = titem;
            }
        }
        //--------------------------------
        private void Expander_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TreeItem titem = DataContext as TreeItem;
            // Any DataContext that is not a TreeItem leaves expansion untouched.
            if (titem is not null)
                titem.isExpanded = !titem.isExpanded; //swtich state
        }
        #endregion
        #region Menu actions
        //--------------------------------
        private void DomainMenu_OpenInBrowser(object sender, RoutedEventArgs e)
        {
            // Acts on the selection stored at right-click, not on this control's DataContext, and
            // does nothing unless that item wraps a DataDomain.
            TreeItem? item = DataCenter.dataCenter.selectedTreeItem;
            if (item is not null)
            if (item.dataObject is DataDomain domain)
            {
                CommonActions.openDomainInBrowser(domain.fullName);
            }
        }
        //--------------------------------
        private void ServerMenu_CopyIPAddress(object sender, RoutedEventArgs e)
        {
            TreeItem? item = DataCenter.dataCenter.selectedTreeItem;
            if (item is not null)
            if (item.dataObject is DataServer server)
            {
                // Puts the server's serverIp text on the system clipboard.
                Clipboard.SetText(server.serverIp);
            }
        }
        #endregion
        #region ContextMenu Events
        //--------------------------------
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // ClickCount counts rapid successive presses, so a double click toggles expansion at
            // count 2. A triple click fires again at count 3 and toggles it back.
            if (2 <= e.ClickCount)
            {
                // Passing null for the event args works because the expander handler never reads
                // them.
                Expander_MouseLeftButtonUp(sender, null);
            }
        }
        //--------------------------------
        #region SERV ContextMenu Events
        private void contextMenu_ServerFolder_Addfolder(object sender, RoutedEventArgs e)
        {
            // The folder is created only when the dialog reports true; cancelling or closing the
            // window returns false, and nothing happens.
            TreeItem? selectedItem = DataCenter.dataCenter.selectedTreeItem;
            if (selectedItem is not null)
            {
                FolderWindow win = new FolderWindow();
                win.Owner = Application.Current.MainWindow;
                if (win.ShowDialog()!.Value == true)
                {
                    // The "SERVER" tag matches the server-side menus, while the domain folder
                    // handlers pass "DOMAIN". The call's return value is discarded.
                    _ = FolderManager.createFolder(selectedItem, win.viewModel.folderName, "SERVER");
                }
            }
        }
        //--------------------------------
        private void contextMenu_ServerFolder_AddServer(object sender, RoutedEventArgs e)
        {
            TreeItem? selectedItem = DataCenter.dataCenter.selectedTreeItem;
            // The server dialog opens only when checkTrialLimits returns true, and it receives the
            // current selection.
            if (CommonActions.checkTrialLimits() == true)
            {
                ServerWindow win = new ServerWindow(selectedItem);
                win.Owner = Application.Current.MainWindow;
                win.ShowDialog();
            }
        }
        //--------------------------------
        private void contextMenu_ServerFolder_RenameFolder(object sender, RoutedEventArgs e)
        {
            TreeItem? selectedItem = DataCenter.dataCenter.selectedTreeItem;
            if (selectedItem is not null)
            {
                FolderWindow win = new FolderWindow();
                win.Owner = Application.Current.MainWindow;
                // The dialog starts with the folder's current name so the user can edit it instead
                // of retyping it.
                win.viewModel.folderName = selectedItem.itemName;
                if (win.ShowDialog()!.Value == true)
                {
                    // The rename is applied only on a true dialog result, using the name as edited
                    // in the dialog.
                    _ = FolderManager.modifyFolder(selectedItem, win.viewModel.folderName);
                }
            }
        }
        //--------------------------------
        #endregion
        #region DOMAIN ContextMenu Events
        //--------------------------------
        private void contextMenu_DomainFolder_NewDomain(object sender, RoutedEventArgs e)
        {
            TreeItem? selectedItem = DataCenter.dataCenter.selectedTreeItem;
            if (selectedItem is not null)
            {
                // Creating a domain is gated by the same trial check as creating a server.
                if (CommonActions.checkTrialLimits() == true)
                {
                    DomainWindow win = new DomainWindow(selectedItem);
                    win.Owner = Application.Current.MainWindow;
                    win.ShowDialog();
                }
            }
        }
        //--------------------------------
        private void contextMenu_DomainFolder_NewFolder(object sender, RoutedEventArgs e)
        {
            TreeItem? selectedItem = DataCenter.dataCenter.selectedTreeItem;
            if (selectedItem is not null)
            {
                FolderWindow win = new FolderWindow();
                win.Owner = Application.Current.MainWindow;
                if (win.ShowDialog()!.Value == true)
                {
                    // "DOMAIN" tags the new folder for the domain side of the tree.
                    _ = FolderManager.createFolder(selectedItem, win.viewModel.folderName, "DOMAIN");
                }
            }
        }
        //--------------------------------
        private void contextMenu_DomainFolder_RenameFolder(object sender, RoutedEventArgs e)
        {
            TreeItem? selectedItem = DataCenter.dataCenter.selectedTreeItem;
            if (selectedItem is not null)
            {
                FolderWindow win = new FolderWindow();
                win.Owner = Application.Current.MainWindow;
                win.viewModel.folderName = selectedItem.itemName;
                if (win.ShowDialog()!.Value == true)
                {
                    _ = FolderManager.modifyFolder(selectedItem, win.viewModel.folderName);
                }
            }
        }
        //--------------------------------
        private void contextMenu_DomainFolder_DeleteFolder(object sender, RoutedEventArgs e)
        {
            // The null-conditional chain yields null when nothing is selected or the selection is
            // not a DataFolder, so the delete is skipped.
            DataFolder? folder = DataCenter.dataCenter.selectedTreeItem?.dataObject as DataFolder;
            if (folder is not null)
            {
                CommonActions.deleteFolder(folder);
            }
        }
        #endregion
        //--------------------------------
        private void contextMenu_Domain_NewDomain(object sender, RoutedEventArgs e)
        {
            TreeItem? selectedItem = DataCenter.dataCenter.selectedTreeItem;
            if (selectedItem is not null)
            {
                if (CommonActions.checkTrialLimits() == true)
                {
                    DomainWindow win = new DomainWindow(selectedItem);
                    win.Owner = Application.Current.MainWindow;
                    // Locks the parent choice and pre-selects the list entry whose itemDomain
                    // equals the right-clicked data object. FirstOrDefault leaves the selection
                    // null when no entry matches.
                    win.viewModel.isSelectParentEnable = false;
                    win.viewModel.selectedDomain = win.viewModel.domainsList.FirstOrDefault(x => x.itemDomain == selectedItem.dataObject);
                    // Copies the right-clicked domain's IP as a starting value, falling back to an
                    // empty string when the selection is not a DataDomain.
                    win.viewModel.dataDomain.domainIp = (selectedItem.dataObject as DataDomain)?.domainIp ?? "";
                    win.ShowDialog();
                }
            }
        }
        //--------------------------------
        private void contextMenu_Domain_DeleteDomain(object sender, RoutedEventArgs e)
        {
            DataDomain? domain = DataCenter.dataCenter.selectedTreeItem?.dataObject as DataDomain;
            if (domain is not null)
            {
                CommonActions.deleteDomain(domain);
            }
        }
        #region SERVER ContextMenu Events
        private void contextMenu_Server_OpenSSH(object sender, RoutedEventArgs e)
        {
        }
        //--------------------------------
        private void contextMenu_Server_Delete(object sender, RoutedEventArgs e)
        {
            // The delete is skipped when nothing is selected or the selection does not wrap a
            // DataServer.
            DataServer? server = DataCenter.dataCenter.selectedTreeItem?.dataObject as DataServer;
            if (server is not null)
            {
                CommonActions.deleteServer(server);
            }
        }
        //--------------------------------
        #endregion
        #region Edit ContextMenu Events
        private void contextMenu_Domain_Edit(object sender, RoutedEventArgs e)
        {
            TreeItem? titem = DataCenter.dataCenter.selectedTreeItem;
            if (titem is not null)
            if (titem.dataObject is not null)
            {
                // Only a DataDomain gets the edit dialog, which receives both the tree item and
                // the domain, with true as its third argument.
                if (titem.dataObject is DataDomain domain)
                {
                    DomainWindow win = new DomainWindow(titem, domain, true);
                    win.Owner = Application.Current.MainWindow;
                    win.ShowDialog();
                }
            }
        }
        private void contextMenu_Server_Edit(object sender, RoutedEventArgs e)
        {
            TreeItem? titem = DataCenter.dataCenter.selectedTreeItem;
            if (titem is not null)
            if (titem.dataObject is DataServer server)
            {
                // The server dialog receives the tree item, the existing server and true,
                // mirroring the domain edit path.
                ServerWindow win = new ServerWindow(titem, server, true);
                win.Owner = Application.Current.MainWindow;
                win.ShowDialog();
            }
        }
        #endregion
        //--------------------------------
        #endregion
    }
}
