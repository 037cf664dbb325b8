using System.Windows;
using System.Windows.Controls;
using DomainsServers.Services;

namespace DomainsServers.Controls.Dashboard
{
    /// <summary>
    /// Interaction logic for PanelDashboardControl.xaml
    /// </summary>
    public partial class PanelDashboardControl : UserControl
    {
        /// <summary>
        /// Dashboard panel with no logic of its own.
        /// </summary>
        public PanelDashboardControl()
        {
            InitializeComponent();
        }
    }
}
