/*
 * Settings window whose code-behind only loads its XAML-defined layout.
 */
using System.Windows;

namespace DomainsServers.Windows;

public partial class SettingsWindow : Window
{
    public SettingsWindow()
    {
        InitializeComponent();
    }
}
