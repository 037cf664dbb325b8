/*
 * Sets up the main window bound to the shared DataCenter instance, checks the license as soon as
 * the window loads and again every 24 hours, and sends menu, context menu and toolbar commands to
 * a few shared actions. Adding a server or domain opens a modal editor only when
 * CommonActions.checkTrialLimits allows it, and both editors start in create mode under the
 * matching top-level section of the data tree.
 */
using DomainsServers.Data;
using DomainsServers.Data.TreeControl;
using DomainsServers.Services;
using DomainsServers.Windows;
using SketchmanStudioCore.Services.ISV;
using System.Timers;
using System.Windows;

namespace DomainsServers
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            this.DataContext = DataCenter.dataCenter;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            runAutocheckLicenseState();
            // The timer fires only after its first full interval, so this direct call gives the
            // check at startup.
            checkLicenseStateOnServer();
        }

        private void runAutocheckLicenseState()
        {
            // TimeSpan.FromHours(24).TotalMilliseconds is 86,400,000, which is the interval the
            // timer expects in milliseconds.
            Timer timer = new Timer()
            {
                Interval = TimeSpan.FromHours(24).TotalMilliseconds
            };

            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the check is handed
            // to the window's dispatcher: the trial window it may show needs the UI thread.
            timer.Elapsed += (s, e) =>
            {
                Dispatcher.Invoke(checkLicenseStateOnServer);
            };

            timer.Start();
        }

        private void checkLicenseStateOnServer()
        {
            // Only a license that is valid locally is confirmed with the server. Reading .Result
            // blocks until the server call finishes, and a false answer removes the license.
            if (IsvLicense.getLicense().isLicenseValid)
            {
                if (IsvLicense.getLicense().checkLicenseState().Result == false)
                {
                    IsvLicense.getLicense().removeLicense();
                }
            }

            // Validity is read again after any removal above, so a license the server just
            // rejected leads straight to the trial window.
            if (!IsvLicense.getLicense().isLicenseValid)
            {
                CommonActions.showTrial();
            }
        }

        private void ContextMenuItem_AddServer(object sender, RoutedEventArgs e)
        {
            addServer();
        }

        private void menuItem_Library_AddServer(object sender, RoutedEventArgs e)
        {
            addServer();
        }

        private void menuItem_Library_AddDomain(object sender, RoutedEventArgs e)
        {
            addDomain();
        }

        private void menuHelpLicenseInfo_Click(object sender, RoutedEventArgs e)
        {
            showLicenseInformation();
        }

        private void addServer_Toolbar_Click(object sender, RoutedEventArgs e)
        {
            addServer();
        }

        private void addDomain_Toolbar_Click(object sender, RoutedEventArgs e)
        {
            addDomain();
        }

        private void licenseInfo_Toolbar_Click(object sender, RoutedEventArgs e)
        {
            showLicenseInformation();
        }

        private void addDomain()
        {
            // When the trial limits refuse, nothing opens and nothing is added.
            if (CommonActions.checkTrialLimits())
            {
                // The domains section is passed as the startup tree item, with no domain and edit
                // mode off. The new domain lands there unless the dialog finds a parent folder or
                // parent domain.
                DomainWindow domainWindow = new DomainWindow(DataCenter.dataCenter.sectionDomains, null, false);
                // Setting the main window as owner keeps the dialog above it, and ShowDialog
                // blocks here until the dialog closes.
                domainWindow.Owner = Application.Current.MainWindow;
                domainWindow.ShowDialog();
            }
        }

        private void addServer()
        {
            if (CommonActions.checkTrialLimits())
            {
                ServerWindow serverWindow = new ServerWindow(DataCenter.dataCenter.sectionServers, null, false);
                serverWindow.Owner = Application.Current.MainWindow;
                serverWindow.ShowDialog();
            }
        }

        private void menuHelpAbout_Click(object sender, RoutedEventArgs e)
        {
            CommonActions.showAbount();
        }

        private void showLicenseInformation()
        {
            CommonActions.showLicenseInfo();
        }

        private void menuExit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void menuSupport_Click(object sender, RoutedEventArgs e)
        {
            CommonActions.openUrlInBrowser(Properties.Resources.URL_Support);
        }

    }
}
