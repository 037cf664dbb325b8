/*
 * Builds a flat, name-ordered list of every domain and binds it to the domain list through a
 * nested view model. On load, top-level domains are sorted by name, and each is followed at once
 * by its subdomains, walked depth-first and also sorted by name. The menu handlers act on the
 * list's selected domain. After the edit dialog closes, a change notification for the collection
 * prompts the bindings to re-read it.
 */
using DomainsServers.Data;
using DomainsServers.Data.TreeControl;
using DomainsServers.Services;
using DomainsServers.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DomainsServers.Controls;

public partial class PanelAllDomainControl : UserControl
{
    private ViewModel viewModel { get; set; } = new ViewModel();

    public PanelAllDomainControl()
    {
        InitializeComponent();
        // The view model goes on the inner element, which leaves the control's own DataContext
        // free for the host to set.
        this.mainControl.DataContext = viewModel;
    }




    #region Function
    public class ViewModel : NotifyBase
    {
        private ObservableCollection<DataDomain> _dataDomains = new ObservableCollection<DataDomain>( );
        public ObservableCollection<DataDomain> dataDomains { get => _dataDomains; set => setProperty(ref _dataDomains, value); }
    }
    #endregion Function





    #region Events
    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
        List<DataDomain> lstTmp = new List<DataDomain>( );

        // Only domains without a parent start a branch, so nested domains enter the list once,
        // under their parent. For roots "b" and "a", where "a" has children "y" and "x", the
        // result is a, x, y, b.
        foreach(DataDomain d in DataCenter.dataCenter.domains.Where(x => x.parentDomain is null).OrderBy(x => x.domainName))
        {
            lstTmp.Add(d);
            // An empty subDomains collection would add nothing, so the recursive call is skipped.
            if(0 < d.subDomains.Count)
            flatSubDomains(d, lstTmp);
        }

        // The whole collection is replaced, so each load rebuilds the list from the current
        // domains.
        viewModel.dataDomains = new ObservableCollection<DataDomain>(lstTmp);
    }

    /// <summary>
    /// Appends the subdomains in pre-order to the caller's list: each child comes before its own
    /// children, and siblings are sorted by name.
    /// </summary>
    public void flatSubDomains(DataDomain dataDomain, List<DataDomain> flatList)
    {
        foreach(DataDomain d in dataDomain.subDomains.OrderBy(x => x.domainName))
        {
            flatList.Add(d);

            if(0 < d.subDomains.Count)
                flatSubDomains(d, flatList);
        }
    }

    private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {

    }
    #endregion Events

    private void domainListItem_OpenInBrowser(object sender, RoutedEventArgs e)
    {
        if(this.listDomains.SelectedItem is DataDomain d)
        CommonActions.openDomainInBrowser(d.fullName);
    }

    private void domainListItem_Delete(object sender, RoutedEventArgs e)
    {
        if(this.listDomains.SelectedItem is DataDomain d)
        CommonActions.deleteDomain(d);
    }

    private void listDomains_Edit(object sender, RoutedEventArgs e)
    {
        if(this.listDomains.SelectedItem is DataDomain d)
        {
            new DomainWindow(d.treeItem, d, true){ Owner = Application.Current.MainWindow }.ShowDialog();
            // The existing collection is not rebuilt here; only the property notification is
            // raised, so edited values refresh in place.
            viewModel.onPropertyChnaged("dataDomains");
        }
    }
}
