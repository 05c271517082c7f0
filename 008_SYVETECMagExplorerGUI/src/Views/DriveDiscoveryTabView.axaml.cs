using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using SYVETEC.MagExplorer.GUI.Controls;
using SYVETEC.MagExplorer.GUI.ViewModels;
using SYVETEC.MagExplorer.PluginManager.Coms.Profile;

namespace SYVETEC.MagExplorer.GUI.Views
{
    partial class DriveDiscoveryTabView : UserControl
    {
        public DriveDiscoveryTabView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised by each ConnectedDrivePanel in the drive list; the panel's Tag carries the
        /// drive profile's UniqueIdentifier, which is what identifies the drive to the view model.
        /// </summary>
        public void DriveSelected(object sender, RoutedEventArgs e)
        {
            var cmpnl = sender as ConnectedDrivePanel;
            if (cmpnl is not null)
            {
                var dvm = DataContext as DriveDiscoveryTabViewModel;
                if (dvm is not null)
                {
                    // Tag may be null, so a null id can be passed on.
                    dvm.SelectDrive(cmpnl.Tag?.ToString());
                }
            }
        }
    }
}
