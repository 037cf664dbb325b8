/*
 * Shows an about dialog with the program version, the licensed user's email and a deactivate
 * button that is visible only while the license is valid. Deactivation asks for confirmation and
 * calls the license service with the current activation data. On success it shows the unregistered
 * text, hides the button and removes the stored license. Escape and the OK button close the
 * window.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using DomainsServers.Properties;
using DomainsServers.Services;
using Button = System.Windows.Controls.Button;
using SketchmanStudioCore.Services.ISV;

namespace DomainsServers.Windows
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window
    {

        private static string _L(string _l) { return _l; }
        
        public AboutWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Reads the version from the executing assembly file's metadata; if it is null, the
            // version text is left unchanged.
            Version _ver = AssemblyName.GetAssemblyName(Assembly.GetExecutingAssembly().Location).Version;
            if (null != _ver)
            {
                fullVersion.Text = $"v. {_ver.ToString()}";
            }
            if (IsvLicense.getLicense().isLicenseValid)
            {
                // The null-conditional chain yields null if any link in the license data is
                // missing, so no exception is thrown here.
                userName.Text = IsvLicense.getLicense().licData?.activationInfo?.userInfo?.userEmail;
                buttonDeactivate.Visibility = System.Windows.Visibility.Visible;
                // Returning here keeps the button visible by skipping the collapse below.
                return;
            }
            buttonDeactivate.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
                this.Close();
        }

        private void buttonDeactivate_Click(object sender, RoutedEventArgs e)
        {
            // Any exception from the dialog or the deactivation call is caught and ignored,
            // leaving the window as it was.
            try
            {
                if (System.Windows.MessageBox.Show(
                    Properties.Resources.Question_DeactivateLicense, Properties.Resources.AppName,
                    MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes
                    ).Equals(MessageBoxResult.Yes))
                {
                    // Validity is checked again after confirmation, so only a valid license is
                    // sent for deactivation.
                    if (IsvLicense.getLicense().isLicenseValid)
                    {
                        bool? result = IsvLicense.deactivateLicense(
                        IsvLicense.getLicense().licData?.activationId,
                        IsvLicense.getLicense().licData?.activationInfo);
                        // A null result leaves the window and the stored license untouched.
                        if (result is null)
                        {
                            return;
                        }

                        // A false result also changes nothing; only true updates the window and
                        // removes the license.
                        if (result.Equals(true))
                        {
                            userName.Text = Properties.Resources.TextUnregisteredVersion;
                            buttonDeactivate.Visibility = System.Windows.Visibility.Collapsed;
                            IsvLicense.getLicense().removeLicense();
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        private void Hyperlink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CommonActions.openUrlInBrowser(Properties.Resources.WebSiteUrl);
        }

        private void ok_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
