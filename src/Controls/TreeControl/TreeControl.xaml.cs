/*
 * Code-behind for the tree user control: the constructor loads the XAML content, and the
 * DataContextChanged handler is wired up but does no work when the bound data changes.
 */
using DomainsServers.Data;
using DomainsServers.Services;
using Material.Icons;
using System.Windows;
using System.Windows.Controls;

namespace DomainsServers.Controls.TreeControl
{
    /// <summary>
    /// Interaction logic for TreeControl.xaml
    /// </summary>
    public partial class TreeControl : UserControl
    {
        public TreeControl()
        {
            InitializeComponent();
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
