using Microsoft.Extensions.DependencyInjection;
using PluginManager.Coms.Profile;

using SYVETEC.MagExplorer.PluginManager;
using SYVETEC.MagExplorer.PluginManager.Coms.Profile;
using ServiceRegistration = MEQ3.Core.Services.ServiceRegistration;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using SYVETEC.MagExplorer.PluginManager.Services;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using SharedErrors = SYVETEC.MagExplorer.Resources.Resources.SharedErrors;

namespace MagExplorer.Tests;

public class CoreTests
{
    /// <summary>
    /// Each call builds its own provider, so the singletons it creates are not shared with other
    /// tests. The caller disposes it.
    /// </summary>
    private static ServiceProvider CoreServices()
    {
        ServiceCollection services = new();
        services.AddLogging();
        services.AddSingleton<IActiveUser>(new ActiveUser(Users.Noone));
        ServiceRegistration.RegisterServices(services);
        // Added after the core registrations. When one instance is resolved, Microsoft DI returns
        // the last registration for a service type, so this one wins if the core set registers one
        // as well.
        services.AddSingleton<IRootDriveFactory, RootDriveFactory>();
        return services.BuildServiceProvider();
    }

    /// <summary>
    /// A drive profile some factory has claimed on a serial port.
    /// </summary>
    private sealed class ClaimedProfile(string port) : IDriveProfile
    {
        public bool IsAvailable => true;
        /// <summary>
        /// Reports a firm claim, so autodetect counts this profile as a candidate drive.
        /// </summary>
        public IDriveProfile.Claim ClaimResult => IDriveProfile.Claim.Claim;
        /// <summary>
        /// Confirming the claim gives back this same instance, which is why the test can check the
        /// result with Assert.Same.
        /// </summary>
        public ValueTask<IDriveProfile> ConfirmClaimAsync(CancellationToken token = default) => ValueTask.FromResult<IDriveProfile>(this);
        public ComProfile Profile { get; } = new SerialProfile(new SerialInfo("Drive (" + port + ")", port, "", "", port, [], [], [], []), port, "DeviceID=" + port);
        public IDriveFactory DriveFactory => null!;
        public string ProductVersion => "Q3";
        public string FirmwareVersion => "0312.07";
        public bool Hidden => false;
        public bool MatchesUri(Uri uri) => uri.Host == port;
        public void Dispose() { }
    }

    [Fact]
    public async Task AutodetectTakesTheOneClaimedDriveAndRefusesNoneOrTwo()
    {
        using ServiceProvider provider = CoreServices();
        IProfileManager profiles = provider.GetRequiredService<IProfileManager>();
        IComProfileService comProfiles = provider.GetRequiredService<IComProfileService>();
        Uri autodetect = new("com://autodetect");

        // FromUri returns a ValueTask, and Assert.ThrowsAsync needs a Task, hence AsTask. No
        // profile is registered yet at this point.
        var none = await Assert.ThrowsAsync<AutodetectCommunicationFailure>(() => profiles.FromUri(autodetect).AsTask());
        Assert.Equal(SharedErrors.ComNotFound, none.Message);

        ClaimedProfile first = new("COM7");
        await comProfiles.AddProfile(first);
        Assert.Same(first, await profiles.FromUri(autodetect));

        // A second claimed profile on another port makes autodetect ambiguous.
        await comProfiles.AddProfile(new ClaimedProfile("COM8"));
        var two = await Assert.ThrowsAsync<AutodetectCommunicationFailure>(() => profiles.FromUri(autodetect).AsTask());
        Assert.Equal(SharedErrors.AudoDetectFailedByAmbiguity, two.Message);

        // Checked while two profiles are registered, so the bad-scheme message is expected ahead
        // of the ambiguity message.
        var scheme = await Assert.ThrowsAsync<AutodetectCommunicationFailure>(() => profiles.FromUri(new Uri("tcp://autodetect")).AsTask());
        Assert.Equal(SharedErrors.AutoDetectFailedByBadScheme, scheme.Message);
    }
}
