/*
 * Backs the tab for choosing a drive to connect to, listing the profiles held by the profile
 * service and turning user actions into events for the owner to handle. OpenFile raises
 * OpenFileEvent, and SelectDrive finds a profile by its unique identifier and raises
 * SelectDriveEvent with it. With no handlers attached, both actions do nothing.
 */
using SYVETEC.MagExplorer.Core;
using SYVETEC.MagExplorer.PluginManager;
using SYVETEC.MagExplorer.PluginManager.Coms;
using SYVETEC.MagExplorer.PluginManager.Coms.Profile;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Utilities = SYVETEC.MagExplorer.Utilities;

namespace SYVETEC.MagExplorer.GUI.ViewModels;
internal partial class DriveDiscoveryTabViewModel : ViewModelBase
{
    private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

    public event EventHandler? OpenFileEvent;
    public event SelectDriveHandler? SelectDriveEvent;

    public ObservableCollection<IDriveProfile> DriveProfiles { get; }

    public DriveDiscoveryTabViewModel(IComProfileService comProfileService)
    {
        DriveProfiles = comProfileService.ProfileList;

        Header = GUIStrings.ConnectToDrive;
        SetIcon("plug_disconnected_regular");
        logger.Info($"New tab created: {Header}");
    }

    /// <summary>
    /// The toolkit generates a bindable OpenFileCommand that calls this method.
    /// </summary>
    [RelayCommand]
    public void OpenFile()
    {
        OpenFileEvent?.Invoke(this, EventArgs.Empty);
    }

    public void SelectDrive(string uniqueID)
    {
        // If identifiers repeat, the first match wins; an unknown identifier raises no event.
        var profile = DriveProfiles.FirstOrDefault(x => x.Profile.UniqueIdentifier == uniqueID);
        if (profile is not null)
            SelectDriveEvent?.Invoke(profile);
    }
}
