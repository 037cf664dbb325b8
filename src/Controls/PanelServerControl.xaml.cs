/*
 * Code-behind for a panel bound through DataContext to a DataServer, with the server's domains
 * listed in listDomains. Server actions return early unless DataContext is a DataServer. They copy
 * the IP, open ServerWindow modally, or delete through CommonActions. List menu items use the
 * selected DataDomain, and return when nothing is selected. They open it through CommonActions,
 * delete it, or point the shared DataCenter selection at its tree item.
 */
using DomainsServers.Data;
using DomainsServers.Services;
using DomainsServers.Windows;
using System.Windows;
using System.Windows.Controls;

namespace DomainsServers.Controls
{
    /// <summary>
    /// Interaction logic for PanelServerControl.xaml
    /// </summary>
    public partial class PanelServerControl : UserControl
    {
        public PanelServerControl()
        {
            InitializeComponent();
        }

        private void copyIpAddress_Clicked(object sender, RoutedEventArgs e)
        {
            var item = this.DataContext as DataServer;
            if (item == null) return;

            // Puts the serverIp string on the system clipboard as text.
            Clipboard.SetText(item.serverIp);


        }

        private void EditServer_Clicked(object sender, RoutedEventArgs e)
        {
            var item = this.DataContext as DataServer;
            if (item == null) return;

            
            // Unlike the domain editor, this passes null where a tree item could go. The dialog
            // isn't kept, and its result is ignored.
            new ServerWindow(null ,item, true) { Owner = Application.Current.MainWindow }.ShowDialog();
            


        }

        private void DeleteServer_Clicked(object sender, RoutedEventArgs e)
        {
            var item = this.DataContext as DataServer;
            if (item == null) return;

            CommonActions.deleteServer(item);
        }

        private void CheckServer_Clicked(object sender, RoutedEventArgs e)
        {

        }

        private void OpenSSH_Clicked(object sender, RoutedEventArgs e)
        {

        }

        private void showConfigMenu_Clicked(object sender, RoutedEventArgs e)
        {
            // This reads the ContextMenu from the clicked button, so a plain click opens that
            // button's own menu.
            Button _button = sender as Button;
            ContextMenu _ctxtMenu = _button?.ContextMenu;
            if (_ctxtMenu is null) return;

            _ctxtMenu.IsOpen = true;
        }

        private void domainListItem_OpenInBrowser(object sender, RoutedEventArgs e)
        {
            var item = listDomains.SelectedItem as DataDomain;
            if (item == null) return;

            CommonActions.openDomainInBrowser(item.fullName);

        }

        private void domainListItem_OpenInApp(object sender, RoutedEventArgs e)
        {
            var item = listDomains.SelectedItem as DataDomain;
            if (item == null) return;

            // Moves the app to the domain by assigning its tree item to the shared DataCenter
            // selection.
            DataCenter.dataCenter.selectedTreeItem = item.treeItem;
        }

        private void domainListItem_Delete(object sender, RoutedEventArgs e)
        {
            var item = listDomains.SelectedItem as DataDomain;
            if (item == null) return;

            CommonActions.deleteDomain(item);
        }




    }
}
