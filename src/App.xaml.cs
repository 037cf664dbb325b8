/*
 * At startup, builds the path maps first and then sets the shared license's file path from them,
 * so the maps must be ready before that assignment.
 */
using DomainsServers.Services;
using SketchmanStudioCore.Services.ISV;
using System.Windows;

namespace DomainsServers
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {

            PathMap.initMaps();
            
            IsvLicense license = IsvLicense.getLicense();
            license.licensePath = PathMap.pathLicense;
        }
    }
}
