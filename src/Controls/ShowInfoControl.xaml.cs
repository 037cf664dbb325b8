/*
 * Shows details for the tree node that a host sets as this control's DataContext, by storing that
 * node's data object in a view model bound to the inner element.
 */
using DomainsServers.Data;
using DomainsServers.Data.TreeControl;
using System.Windows;
using System.Windows.Controls;

namespace DomainsServers.Controls;

public partial class ShowInfoControl : UserControl
{
    public ViewModel viewModel { get; set; } = new ViewModel();

    public ShowInfoControl()
    {
        InitializeComponent();
        this.mainControl.DataContext = viewModel;
    }




    #region Function
    public class ViewModel : NotifyBase
    {
        #region currentObject
        private IData? _currentObject;       
        public IData? currentObject { get => _currentObject; set => setProperty(ref _currentObject, value); }
        #endregion currentObject
    }
    #endregion Function





    #region Events
    private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // A new DataContext that is not a TreeItem leaves the previous object shown. A TreeItem
        // whose dataObject is not an IData clears the object to null.
        if(e.NewValue is TreeItem treeItem)
        viewModel.currentObject = treeItem.dataObject as IData;
    }
    #endregion Events
}
