/*
 * Handles input on a top-level tree section. Clicking the section's border toggles isExpanded, and
 * clicking its add border opens the ContextMenu resource named after the section's
 * contextMenuType. Unlike the item controls, opening that menu clears
 * DataCenter.dataCenter.selectedTreeItem, so the menu handlers here take the section from their
 * own DataContext and pass it to the domain, server or folder dialogs. New domains and servers are
 * gated by CommonActions.checkTrialLimits, and folders are created only after the folder dialog
 * returns true.
 */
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
    /// Interaction logic for TreeSectionControl.xaml
    /// </summary>
    public partial class TreeSectionControl : UserControl
    {
        public TreeSectionControl()
        {
            InitializeComponent();
        }
        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TreeSection? item = DataContext as TreeSection;
            if (item is not null)
            {
                // Each left-button release flips the flag, so two clicks restore the original
                // state.
                item.isExpanded = !item.isExpanded;
            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            string? tag = (e.OriginalSource as MenuItem)?.Tag as string;

        }

        #region NW && WS ContextMenu Events
        private void AddBorder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TreeSection? titem = DataContext as TreeSection;
            if (titem is null)
                return;

            //resource name - contextmenu for this object menu
            string resource_name = "contextMenu_" + titem.contextMenuType.ToString();
            // TryFindResource returns null for a missing key, so a section type with no matching
            // menu resource shows nothing.
            if (TryFindResource(resource_name) is ContextMenu menu)
            if (sender is Border border)
            {
                border.ContextMenu = menu;
                border.ContextMenu!.IsOpen = true;
                // The selection is cleared so that an item from an earlier right-click is not
                // taken as the target; the handlers below read DataContext instead.
                DataCenter.dataCenter.selectedTreeItem = null;
            }
        }
        //--------------------------------
        private void contextMenu_Domains_NewDomain(object sender, RoutedEventArgs e)
        {
            // The section comes from DataContext because the shared selection was cleared when
            // this menu opened.
            TreeSection? selectedItem = DataContext as TreeSection;
            if (selectedItem is not null)
            {
                if (CommonActions.checkTrialLimits() == true)
                {
                    DomainWindow win = new DomainWindow(selectedItem);
                    win.Owner = Application.Current.MainWindow;
                    win.ShowDialog();
                }
            }
        }
        //--------------------------------
        private void contextMenu_Domains_NewFolder(object sender, RoutedEventArgs e)
        {
            TreeSection? selectedItem = DataContext as TreeSection;
            if (selectedItem is not null)
            {
                FolderWindow win = new FolderWindow();
                win.Owner = Application.Current.MainWindow;
                if (win.ShowDialog()!.Value == true)
                {
                    // "DOMAIN" tags the folder for the domains section, and the server counterpart
                    // below passes "SERVER".
                    _ = FolderManager.createFolder(selectedItem, win.viewModel.folderName, "DOMAIN");
                }
            }
        }
        //--------------------------------
        private void contextMenu_Servers_NewServer(object sender, RoutedEventArgs e)
        {
            TreeSection? selectedItem = DataContext as TreeSection;
            if (selectedItem is not null)
            {
                // The server dialog opens only when the trial check returns true.
                if (CommonActions.checkTrialLimits() == true)
                {
                    ServerWindow win = new ServerWindow(selectedItem);
                    win.Owner = Application.Current.MainWindow;
                    win.ShowDialog();
                }
            }
        }
        //--------------------------------
        private void contextMenu_Servers_NewFolder(object sender, RoutedEventArgs e)
        {
            TreeSection? selectedItem = DataContext as TreeSection;
            if (selectedItem is not null)
            {
                FolderWindow win = new FolderWindow();
                win.Owner = Application.Current.MainWindow;
                if (win.ShowDialog()!.Value == true)
                {
                    _ = FolderManager.createFolder(selectedItem, win.viewModel.folderName, "SERVER");
                }
            }
        }
        #endregion
    }
}
