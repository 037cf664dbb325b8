/*
 * Lists every server in the order DataCenter.dataCenter.servers holds them, with no sorting,
 * through a nested view model bound to the inner element. The handlers edit, copy the IP of, or
 * delete the selected server, and do nothing when no server is selected.
 */
using DomainsServers.Data;
using DomainsServers.Data.TreeControl;
using DomainsServers.Services;
using DomainsServers.Windows;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace DomainsServers.Controls;

public partial class PanelAllServersControl : UserControl
{
    private ViewModel viewModel { get; set; } = new ViewModel();

    public PanelAllServersControl()
    {
        InitializeComponent();
        this.mainControl.DataContext = viewModel;
    }




    #region Function
    public class ViewModel : NotifyBase
    {
        private ObservableCollection<DataServer> _dataServers = new ObservableCollection<DataServer>( );
        public ObservableCollection<DataServer> dataServers { get => _dataServers; set => setProperty(ref _dataServers, value); }
    }
    #endregion Function





    #region Events
    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
        // Copies the current servers into a new collection, so later changes to the source list
        // show only after the next load.
        viewModel.dataServers = new ObservableCollection<DataServer>(DataCenter.dataCenter.servers);
    }

    private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {

    }
    #endregion Events

    private void listServers_Edit(object sender, RoutedEventArgs e)
    {
        if(this.listServers.SelectedItem is DataServer d)
        {
            new ServerWindow(d.treeItem, d, true){ Owner = Application.Current.MainWindow }.ShowDialog();
            // Raises a change notification after the modal dialog closes, so edited values refresh
            // without rebuilding the collection.
            viewModel.onPropertyChnaged("dataServers");
        }
    }

    private void listServers_CopyIPAddress(object sender, RoutedEventArgs e)
    {
        if(this.listServers.SelectedItem is DataServer d)
        {
            // Puts only the selected server's IP text on the clipboard.
            Clipboard.SetText(d.serverIp);
        }
    }

    private void listServers_Delete(object sender, RoutedEventArgs e)
    {
        if(this.listServers.SelectedItem is DataServer d)
            CommonActions.deleteServer(d);
    }
}
