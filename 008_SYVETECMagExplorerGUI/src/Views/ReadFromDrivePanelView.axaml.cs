using Avalonia.Controls;
using Avalonia.Interactivity;
using SYVETEC.MagExplorer.GUI.Controls;
using SYVETEC.MagExplorer.GUI.ViewModels;

namespace SYVETEC.MagExplorer.GUI.Views;

/// <summary>
/// Interaction logic for ReadFromDrivePanelView.axaml
/// </summary>
public partial class ReadFromDrivePanelView : UserControl
{
    /// <summary>
    /// constructor
    /// </summary>
    public ReadFromDrivePanelView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// the drive got selected
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public async void DriveSelected(object sender,RoutedEventArgs e){
        // Only a ConnectedDrivePanel raising DriveSelected carries a drive id in its Tag; other
        // senders are ignored.
        if (sender is ConnectedDrivePanel connectedDrivePanel)
        {
            if (DataContext is ReadFromDrivePanelViewModel readFromDrivePanelViewModel)
            {
                // Tag is bound to Profile.UniqueIdentifier in the item template, so this passes that id, or null
                // when the Tag is unset.
                await readFromDrivePanelViewModel.SelectDriveAsync(connectedDrivePanel.Tag?.ToString());
            }
        }
    }
}
