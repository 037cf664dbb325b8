/*
 * Handles mouse input for a root tree entry in the same way as the ordinary item control. A left
 * click stores the bound item as DataCenter.dataCenter.selectedTreeItem. A right click opens the
 * ContextMenu resource named after its contextMenuType and records the selection. A click on the
 * expander, or any press with a click count of two or more, toggles isExpanded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DomainsServers.Data;
using DomainsServers.Data.TreeControl;

namespace DomainsServers.Controls.TreeControl
{
    /// <summary>
    /// Interaction logic for TreeRootItemControl.xaml
    /// </summary>
    public partial class TreeRootItemControl : UserControl
    {
        public TreeRootItemControl()
        {
            InitializeComponent();
        }
        #region Item mouse actions menu
        //--------------------------------
        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TreeRootItem? titem = DataContext as TreeRootItem;
            // Stores null as the selection when DataContext is not a TreeRootItem.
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
            TreeItem titem = DataContext as TreeItem;
            if (titem is null)
                return;

            // The key is built from contextMenuType; a value printing as Root would give
            // "contextMenu_Root". If that resource is missing or sender is not a Border, no menu
            // opens and the selection is unchanged.
            string resource_name = "contextMenu_" + titem.contextMenuType.ToString();
            if (TryFindResource(resource_name) is ContextMenu menu)
            if (sender is Border border)
            {
                border.ContextMenu = menu;
                border.ContextMenu!.IsOpen = true;
                DataCenter.dataCenter.selectedTreeItem = titem;
            }
        }
        //--------------------------------
        private void Expander_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TreeItem titem = DataContext as TreeItem;
            if (titem is not null)
                titem.isExpanded = !titem.isExpanded; //swtich state
        }
        #endregion
        #region Menu actions
        #endregion
        #region ContextMenu Events
        //--------------------------------
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (2 <= e.ClickCount)
            {
                // A press with ClickCount of 2 or more toggles expansion; the expander handler
                // ignores the null args.
                Expander_MouseLeftButtonUp(sender, null);
            }
        }
        #endregion
    }
}
