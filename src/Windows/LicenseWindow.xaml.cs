/*
 * Dialog for activating, viewing and deactivating the product license. On load, checkUserInfo
 * picks the tab: the activation form when there is no valid license, otherwise the details tab
 * with the holder's name and end date. Activation checks the email and key, shows the busy
 * indicator named path, and runs the license request on a BackgroundWorker so the window stays
 * responsive. The completed handler hides the indicator and then either refreshes the details or
 * shows the matching error. Deactivation runs directly on the UI thread after a confirmation.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SketchmanStudioCore.Services.ISV;
using DomainsServers.Services;
using SketchmanStudioCore.Validators;

namespace DomainsServers.Windows
{
    public partial class LicenseWindow
    {

        public LicenseWindow()
        {
            InitializeComponent();
            // The version is sent with the activation request. It is empty when the assembly
            // carries no version.
            versionString = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version?.ToString() ?? "";
            // The handlers are attached once here, and the same worker is reused for every
            // activation attempt.
            backgroundWorker.DoWork += BackgroundWorker_DoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            checkUserInfo();
        }
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                this.DialogResult = false;
            }
        }
        private void Window_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                this.Close();
            }
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                // Enter starts activation only when one of the two input boxes has focus. On any
                // other control it does nothing here.
                if (textEmail.IsFocused || textKey.IsFocused)
                {
                    btnActivate_Click(sender, null);
                }
            }


        }
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            path.Visibility = Visibility.Collapsed;
        }
        private void btnActivate_Click(object sender, RoutedEventArgs e)
        {
            // Clears the error labels left by a previous attempt before the new input is checked.
            activationError_KeyExpired.Visibility = Visibility.Collapsed;
            activationError_KeyNotFound.Visibility = Visibility.Collapsed;

            // The visible indicator doubles as the in-progress flag. While a request runs, more
            // clicks are ignored, because RunWorkerAsync throws if the worker is already busy.
            if (path.Visibility == Visibility.Visible)
            {
                return;
            }

            // Empty fields just return, with no message.
            if (String.IsNullOrEmpty(textEmail.Text) || String.IsNullOrEmpty(textKey.Text))
            {

                return;
            }
            // The format check uses the trimmed, lowercased email, which is the same form sent
            // below.
            if (!EmailValidator.isValidEmailEx(textEmail.Text.Trim().ToLower()))
            {
                MessageBox.Show(DomainsServers.Properties.Resources.Error_InvalidEmailFormat, DomainsServers.Properties.Resources.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            isActivating = true;
            path.Visibility = Visibility.Visible;


            WorkerParameters parameters = new WorkerParameters();
            // The email is trimmed and lowercased, and the key is trimmed and uppercased. For
            // example, a key typed as " ab-12 " is sent as "AB-12".
            parameters.Value1 = textEmail.Text.ToLower().Trim();
            parameters.Value2 = textKey.Text.ToUpper().Trim();

            this.backgroundWorker.RunWorkerAsync(parameters);

        }
        private void RenewSubscription_MouseDown(object sender, MouseButtonEventArgs e)
        {
            CommonActions.openUrlInBrowser(DomainsServers.Properties.Resources.WebSiteUrl);
        }

        private void hyperlinkRecovery_Clicked(object sender, MouseButtonEventArgs e)
        {
            CommonActions.openUrlInBrowser(DomainsServers.Properties.Resources.WebSiteUrl);
        }
        private void btnDeactivate_Clicked(object sender, RoutedEventArgs e)
        {

            try
            {

                // The last argument makes Yes the default button.
                if (MessageBox.Show(DomainsServers.Properties.Resources.Question_DeactivateLicense, DomainsServers.Properties.Resources.AppName, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) == MessageBoxResult.Yes)
                {

                    if (IsvLicense.getLicense().isLicenseValid)
                    {
                        // Deactivation passes the stored activation id and info. Only an explicit
                        // true removes the local license; false or null keeps it. Either way,
                        // checkUserInfo then shows whatever state remains, and any exception
                        // leaves the window unchanged.
                        var result = IsvLicense.deactivateLicense(IsvLicense.getLicense().licData?.activationId, IsvLicense.getLicense().licData?.activationInfo);
                        if (result != null)
                        {
                            if (result == true)
                            {
                                IsvLicense.getLicense().removeLicense();
                            }
                        }
                    }
                    checkUserInfo();


                }

            }
            catch (Exception)
            {
            }

        }
        private void btnClose_Clicked(object sender, RoutedEventArgs e)
        {
            this.Close();
        }



        void checkUserInfo()
        {

            if (IsvLicense.getLicense().isLicenseValid)
            {
                tabMain.SelectedIndex = 1;
                textLicensedTo.Text = IsvLicense.getLicense().licData?.activationInfo?.userInfo?.userName ?? "";
                // A null end date is shown as Lifetime.
                textLicenseDate.Text = IsvLicense.getLicense().dateTimeFinish?.ToShortDateString() ?? "Lifetime";


            }
            else
            {
                tabMain.SelectedIndex = 0;
                textEmail.Focus();
            }

        }


        private BackgroundWorker backgroundWorker = new BackgroundWorker();
        private string versionString = "";
        private bool isActivating = false;



        void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {

            WorkerParameters parameters = e.Argument as WorkerParameters;
            if (parameters != null)
            {
                // Runs on a worker thread, so it touches no controls. Its result reaches the
                // completed handler through e.Result.
                var result = IsvLicense.requestLicenseFile(parameters.Value1, parameters.Value2, versionString, DomainsServers.Properties.Resources.ProductCodeName);
                e.Result = result;
            }
            else
            {
                e.Result = null;
            }
        }

        void BackgroundWorker_RunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
        {
            // Hidden rather than collapsed keeps the indicator's layout space. Either way,
            // btnActivate now sees it as not visible and accepts a new click.
            path.Visibility = Visibility.Hidden;


            IsvDataActivationResult? result = e.Result as IsvDataActivationResult;
            // A result of any other type, including null, ends the handler with no message.
            if (result is IsvDataActivationResult)
            {
                if (!result.isSuccess)
                {
                    // Each failure kind gets its own response: a message box when there is no
                    // connection, an inline label for a missing or expired key, and the list of
                    // current activations when too many devices are in use. Other failure kinds
                    // show nothing.
                    if (result.errroMessage == IsvDataActivationResult.ActivationResults.unaviableConnection)
                    {

                        MessageBox.Show(DomainsServers.Properties.Resources.TextUnableToConnectToServer, DomainsServers.Properties.Resources.AppName, MessageBoxButton.OK, MessageBoxImage.Error);


                    }
                    else
                    if (result.errroMessage == IsvDataActivationResult.ActivationResults.keyNotExist)
                    {
                        activationError_KeyNotFound.Visibility = Visibility.Visible;
                    }
                    else
                    if (result.errroMessage == IsvDataActivationResult.ActivationResults.keyExpired)
                    {
                        activationError_KeyExpired.Visibility = Visibility.Visible;
                    }
                    else
                    if (result.errroMessage == IsvDataActivationResult.ActivationResults.maxDevicesUsed)
                    {
                        // The list window is owned by this dialog and modal, so activation waits
                        // until the list closes. A missing list of activations becomes an empty
                        // one.
                        DeactivateListWindow listWindow = new DeactivateListWindow();
                        listWindow.Owner = this;
                        listWindow.dataActivationItems = (e.Result as IsvDataActivationResult)?.activationItems ?? new List<IsvDataActivationItem>();
                        listWindow.ShowDialog();
                    }

                    return;
                }
                else
                {

                    checkUserInfo();
                }
            }
        }



        /// <summary>
        /// Carries the email (Value1) and the key (Value2) to the worker thread as a single
        /// argument.
        /// </summary>
        public class WorkerParameters
        {
            public string Value1 { get; set; } = "";
            public string Value2 { get; set; } = "";
        }
    }



}
