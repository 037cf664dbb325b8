/*
 * Static helpers shared by the windows: confirm-then-delete actions for servers, domains and
 * folders, opening addresses in the default browser, the check on limits for unlicensed use, and
 * opening the trial, license and about dialogs as modal children of the main window. Each delete
 * builds a yes/no question from a resource template and calls the matching manager only when the
 * user answers Yes. It returns whether the delete happened, so callers can refresh their views
 * only on true.
 */
using DomainsServers.Data;
using DomainsServers.Data.Managers;
using DomainsServers.Properties;
using SketchmanStudioCore.Services.ISV;
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;

namespace DomainsServers.Services
{
    public class CommonActions
    {

        public static bool deleteServer(DataServer dataServer)
        {
            // Replace swaps every {NAME} in the resource text for the server's name, so the
            // question shows which server is meant.
            string message = DomainsServers.Properties.Resources.Question_DeleteServer.Replace("{NAME}", dataServer.serverName);
            // The manager call below runs only on Yes. Closing the box or answering No returns
            // false and nothing changes.
            if (MessageBoxResult.Yes == MessageBox.Show(message, DomainsServers.Properties.Resources.AppName, MessageBoxButton.YesNo, MessageBoxImage.Question))
            {
                ServerManager.deleteServer(dataServer);
                return true;
            }
            return false;
        }
        public static bool deleteDomain(DataDomain dataDomain)
        {
            string message = DomainsServers.Properties.Resources.Question_DeleteDomain.Replace("{NAME}", dataDomain.fullName);
            if (MessageBoxResult.Yes == MessageBox.Show(message, DomainsServers.Properties.Resources.AppName, MessageBoxButton.YesNo, MessageBoxImage.Question))
            {
                DomainManager.deleteDomain(dataDomain);
                return true;
            }
            return false;
        }
        public static bool deleteFolder(DataFolder dataFolder)
        {
            string message = DomainsServers.Properties.Resources.Question_DeleteFolder.Replace("{NAME}", dataFolder.folderName);
            if (MessageBoxResult.Yes == MessageBox.Show(message, DomainsServers.Properties.Resources.AppName, MessageBoxButton.YesNo, MessageBoxImage.Question))
            {
                FolderManager.deleteFolder(dataFolder);
                return true;
            }
            return false;
        }

        public static void openDomainInBrowser(string fullDomain)
        {
            try
            {
                Process.Start(new ProcessStartInfo("http://" + fullDomain) { UseShellExecute = true });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same as above, but the caller supplies the full address including its scheme.
        /// </summary>
        public static void openUrlInBrowser(String urlStr)
        {
            try
            {
                Process.Start(new ProcessStartInfo(urlStr) { UseShellExecute = true });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns true when the license is valid or when there are fewer than 3 servers and fewer
        /// than 10 domains. For example, 2 servers and 9 domains returns true with no window. At 3
        /// servers, or at 10 domains, the trial dialog is shown modally. The result is then the
        /// license validity read after it closes, so activating from that dialog lets the caller go
        /// on.
        /// </summary>
        public static bool checkTrialLimits()
        {

            if (!IsvLicense.getLicense().isLicenseValid)
            {
                if (3 <= DataCenter.dataCenter.servers.Count || 10 <= DataCenter.dataCenter.domains.Count)
                {
                    showTrial();

                    return IsvLicense.getLicense().isLicenseValid;
                }
            }
            return true;
        }

        /// <summary>
        /// A new trial window each time: WPF cannot show a window again once it has closed.
        /// </summary>
        internal static void showTrial()
        {
            Windows.TrialWindow trialWindow = new Windows.TrialWindow();
            // Owning the dialog by the main window keeps it above that window while it is open.
            trialWindow.Owner = Application.Current.MainWindow;
            trialWindow.ShowDialog();
        }

        public static void showLicenseInfo()
        {
            Windows.LicenseWindow licenseWindow = new Windows.LicenseWindow();
            licenseWindow.Owner = Application.Current.MainWindow;
            licenseWindow.ShowDialog();
        }
        internal static void showAbount()
        {
            Windows.AboutWindow windowAbout = new Windows.AboutWindow();
            windowAbout.Owner = Application.Current.MainWindow;
            windowAbout.ShowDialog();
        }


    }
}
