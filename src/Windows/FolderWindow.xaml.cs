/*
 * Modal dialog that asks for a folder name. The caller reads viewModel.folderName after ShowDialog
 * returns true.
 */
using System;
using SketchmanStudioCore.Services;
using DomainsServers.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DomainsServers.Services;

namespace DomainsServers.Windows
{
    public partial class FolderWindow
    {

        public ViewModel viewModel { get; set; } = new ViewModel();

        public FolderWindow()
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }
        void ok_Clicked(object sender, RoutedEventArgs e)
        {
            // A name made only of spaces counts as empty and ends the dialog with false, the same
            // as cancel. Setting DialogResult is what closes a window opened with ShowDialog.
            if (!String.IsNullOrEmpty(viewModel.folderName.Trim()))
            {
                this.DialogResult = true;
            } else
            {
                this.DialogResult = false;
            }            
        }
        void cancel_Clicked(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
        void Window_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Null event args are passed because neither handler reads them.
                ok_Clicked(this, null);
            }
            if (e.Key == Key.Escape)
            {
                cancel_Clicked(this, null);
            }
        }


        public class ViewModel : NotifyBase
        {
            public string folderName { get { return _folderName; } 
                set { setProperty(ref _folderName, value); }
            }

            /// <summary>
            /// Starts empty rather than null, so the Trim call in ok_Clicked has a string to work
            /// on.
            /// </summary>
            string _folderName = "";


        }

    }


}
