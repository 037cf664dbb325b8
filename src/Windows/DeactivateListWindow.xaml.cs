/*
 * Lists license activations and deactivates the ones the user selects, without blocking the UI
 * thread. The caller fills dataActivationItems before the window loads. Deactivation then runs on
 * a BackgroundWorker, which reports each finished activation id back to the UI thread. That
 * handler removes the matching entry and rebinds the list. The busy indicator named path is
 * visible only while the worker runs, and the window closes on its own once no activations are
 * left.
 */
using DomainsServers.Data;
using DomainsServers.Data.DbActions;
using DomainsServers.Data.DbModels;
using SketchmanStudioCore.Services.ISV;
using System.ComponentModel;
using System.Windows;

namespace DomainsServers.Windows
{
    /// <summary>
    /// Interaction logic for DeactivateListWindow.xaml
    /// </summary>
    public partial class DeactivateListWindow : Window
    {
        /// <summary>
        /// Returns its argument unchanged.
        /// </summary>
        private static string _L(string _l)
        {
            return _l;
        }

        /// <summary>
        /// A plain List raises no change notifications, so every change to it is followed by
        /// resetting ItemsSource.
        /// </summary>
        public List<IsvDataActivationItem> dataActivationItems = new List<IsvDataActivationItem>();

        public DeactivateListWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            path.Visibility = Visibility.Hidden;
            // Clearing ItemsSource first makes the list control reread the same list instance
            // instead of keeping its old view.
            listActivations.ItemsSource = null;
            listActivations.ItemsSource = dataActivationItems;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void buttonDeactivate_Click(object sender, RoutedEventArgs e)
        {
            // The selection is copied because the worker thread must not read the control, and
            // SelectedItems shrinks as items are removed during progress.
            List<IsvDataActivationItem> activationsSelectedList = new List<IsvDataActivationItem>();

            foreach (IsvDataActivationItem selItem in listActivations.SelectedItems)
            {
                activationsSelectedList.Add(selItem);
            }

            // With nothing selected, no worker starts and the indicator stays hidden.
            if (0 < listActivations.SelectedItems.Count)
            {
                path.Visibility = Visibility.Visible;
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += BackgroundWorker_DoWork;
                backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
                backgroundWorker.ProgressChanged += BackgroundWorker_ProgressChanged;
                backgroundWorker.WorkerReportsProgress = true;
                backgroundWorker.RunWorkerAsync(activationsSelectedList);
            }
        }

        private void BackgroundWorker_ProgressChanged(object? sender, ProgressChangedEventArgs e)
        {
            // UserState holds the activation id passed to ReportProgress. The percentage is not
            // used.
            Guid itemId = (Guid)e.UserState;
            IsvDataActivationItem? foundItem = dataActivationItems.FirstOrDefault(x => x.activationId == itemId);

            if (foundItem != null)
            {
                dataActivationItems.Remove(foundItem);

                this.DataContext = null;
                listActivations.ItemsSource = null;
                listActivations.ItemsSource = dataActivationItems;
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
        {
            path.Visibility = Visibility.Hidden;

            // The window stays open if any activation is still listed, for example one that was
            // not selected.
            if (dataActivationItems.Count == 0)
            {
                Close();
            }
        }

        private void BackgroundWorker_DoWork(object? sender, DoWorkEventArgs e)
        {
            // The sender is the worker that raised DoWork. It is used only to report progress.
            BackgroundWorker? bgWorker = sender as BackgroundWorker;

            List<IsvDataActivationItem>? isvDataActivationItems = e.Argument as List<IsvDataActivationItem>;

            if (isvDataActivationItems != null)
            {
                foreach (IsvDataActivationItem itm in isvDataActivationItems)
                {
                    IsvLicense.deactivateLicense(itm.activationId, new IsvDataActivationInfo()
                    {
                        machineName = itm.machineName,
                        versionNumber = itm.versionString,
                        dateStart = itm.dateTicks
                    });

                    // Progress is reported once for each activation, after its deactivateLicense
                    // call returns.
                    bgWorker?.ReportProgress(100, itm.activationId);
                }
            }
        }
    }
}
