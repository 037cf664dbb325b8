/*
 * Code-behind for a panel that shows one domain, bound through DataContext to a DataDomain, with a
 * list of its subdomains in listSubDomains. Header buttons act on the panel's own domain, and list
 * menu items act on the selected subdomain. Each handler quietly returns when its target isn't a
 * DataDomain. Otherwise it passes the domain to CommonActions, opens DomainWindow as a modal
 * dialog, or moves the shared DataCenter selection.
 */
using DomainsServers.Data;
using DomainsServers.Services;
using DomainsServers.Windows;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DomainsServers.Controls
{
    /// <summary>
    /// Interaction logic for PanelDomainControl.xaml
    /// </summary>
    public partial class PanelDomainControl : UserControl
    {

        public PanelDomainControl()
        {
            InitializeComponent();
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }



        #region Events

        private void OpenInBrowser_Clicked(object sender, RoutedEventArgs e)
        {
            // The cast and null check make the handler do nothing when the panel is bound to
            // nothing, or to something other than a DataDomain.
            var item = this.DataContext as DataDomain;
            if (item == null) return;

            CommonActions.openDomainInBrowser(item.fullName);
        }


        private void CheckDomain_Clicked(object sender, RoutedEventArgs e)
        {

        }

        private void EditDomain_Clicked(object sender, RoutedEventArgs e)
        {
            var item = this.DataContext as DataDomain;
            if (item == null) return;


            // Setting Owner to the main window keeps the dialog above it; the domain's treeItem
            // and the domain itself are passed in.
            DomainWindow cWin = new DomainWindow(item.treeItem, item, true) { Owner = Application.Current.MainWindow };

            // ShowDialog blocks until the window closes, and its result isn't read.
            cWin.ShowDialog();


        }

        private void DeleteDomain_Clicked(object sender, RoutedEventArgs e)
        {
            var item = this.DataContext as DataDomain;
            if (item == null) return;

            CommonActions.deleteDomain(item);


        }

        private void domainListItem_OpenInBrowser(object sender, RoutedEventArgs e)
        {
            // This targets the row selected in listSubDomains, not the panel's domain, so it does
            // nothing when no row is selected.
            var item = listSubDomains.SelectedItem as DataDomain;
            if (item == null) return;

            CommonActions.openDomainInBrowser(item.fullName);

        }


        private void goToServer_Clicked(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var item = this.DataContext as DataDomain;
            // The null-conditional returns both when DataContext isn't a DataDomain and when the
            // domain has no server.
            if (item?.server == null) return;

            // Assigns the server's tree item to the shared DataCenter selection rather than
            // opening anything itself.
            DataCenter.dataCenter.selectedTreeItem = item.server.treeItem;
        }

        private void domainListItem_OpenInApp(object sender, RoutedEventArgs e)
        {
        }

        private void domainListItem_Delete(object sender, RoutedEventArgs e)
        {
            var item = listSubDomains.SelectedItem as DataDomain;
            if (item == null) return;

            CommonActions.deleteDomain(item);
        }







        #endregion

        private void showContextmenu_Clicked(object sender, RoutedEventArgs e)
        {
            // The menu comes from the clicked button, so any button with a ContextMenu can reuse
            // this handler. Setting IsOpen shows the menu on an ordinary click.
            Button _button = sender as Button;
            ContextMenu _ctxtMenu = _button?.ContextMenu;
            if (_ctxtMenu is null) return;

            _ctxtMenu.IsOpen = true;

        }
    }
}
