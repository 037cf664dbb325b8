/*
 * Dialog for adding or editing a server. The view model holds a copy of the server made by a round
 * trip through its model, so edits bound to the form leave the live object alone until OK. OK then
 * passes a fresh model either to editServer, together with the original, or to createServer,
 * together with the tree item the dialog was opened from. Cancel or Escape just closes the window
 * and discards the copy.
 */
using SketchmanStudioCore.Services;
using DomainsServers.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DomainsServers.Data.Managers;
using DomainsServers.Data.TreeControl;
using DomainsServers.Data.DbModels;

namespace DomainsServers.Windows
{
    public partial class ServerWindow
    {

        public ViewModel viewModel { get; set; } = new ViewModel();

        bool isEditMode = false;
        public DataServer editingServer;
        public ITreeItem openByTreeItem;

        /// <summary>
        /// isEditMode alone decides what OK does. editingServer only fills the form, so passing a
        /// server while isEditMode is false creates a new server from its values.
        /// </summary>
        public ServerWindow(ITreeItem openByTreeItem, DataServer editingServer = null, bool isEditMode = false)
        {
            InitializeComponent();
            this.isEditMode = isEditMode;
            this.editingServer = editingServer;
            this.openByTreeItem = openByTreeItem;
            this.DataContext = viewModel;
            if (editingServer != null)
            {
                viewModel.setFromServer(editingServer);
            }
        }

        void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }


        void cancel_Clicked(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        void ok_Clicked(object sender, RoutedEventArgs e)
        {

            if (isEditMode)
            {
                // In edit mode with no server, OK saves nothing and just closes the window.
                if (editingServer != null)
                {
                    ServerManager.editServer(editingServer, viewModel.getServerModel());                  
                }
            }
            else
            {
                ServerManager.createServer(openByTreeItem, viewModel.getServerModel());  
            }
            this.Close();
        }


        /// <summary>
        /// Enter saves at once from any control, and Escape closes without saving.
        /// </summary>
        void Window_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                ok_Clicked(this, null);
            }
            if (e.Key == Key.Escape)
            {
                cancel_Clicked(this, null);
            }
        }



        public class ViewModel : NotifyBase
        {
            public DataServer dataServer { get { return _dataServer; } set { setProperty(ref _dataServer, value); } }
            public void setFromServer(DataServer server)
            {
                // toModel followed by fromModel gives a separate object for the form to edit.
                // parentFolder and treeItem are set again afterwards, linking the copy to the same
                // folder and tree node as the original.
                dataServer = DataServer.fromModel(server.toModel());
                dataServer.parentFolder = server.parentFolder;
                dataServer.treeItem = server.treeItem;
            }
            /// <summary>
            /// Converts the form's copy into a new model on every call.
            /// </summary>
            public ModelServer getServerModel() { return dataServer.toModel(); }
  
            DataServer _dataServer = new DataServer();


        }

    }



}
