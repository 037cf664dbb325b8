/*
 * Trial prompt with three buttons: one opens the order page in a browser, one shows license info,
 * and one dismisses the window.
 */
using System.Windows;
using DomainsServers.Services;
using SketchmanStudioCore.Services.ISV;

namespace DomainsServers.Windows;

public partial class TrialWindow : Window
{
    public TrialWindow()
    {
        InitializeComponent();
    }

    private void purchase_Click(object sender, RoutedEventArgs e)
    {
        CommonActions.openUrlInBrowser(DomainsServers.Properties.Resources.OrderUrl);
    }

    private void activate_Click(object sender, RoutedEventArgs e)
    {
        CommonActions.showLicenseInfo();
        // The window closes only once the license is valid; otherwise it stays open.
        if (IsvLicense.getLicense().isLicenseValid)
            Close();
    }

    private void later_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
    }
}
