/*
 * Keeps a dashboard of register value panels up to date while a drive connection is active. On
 * start, the service clears the panels and asks the drive for its dashboard parameter ids. If the
 * drive does not support that request, four fixed registers are used instead. It then reloads
 * every panel's register from the drive about every 1.1 seconds until cancelled. Subscribers get a
 * read-only view over the same panel collection, so they see the changes as they happen.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveDataItem;
using SYVETEC.MagExplorer.PluginManager.Coms;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Models.SlimDriveModel;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using NLog;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.Dashboard;

internal class Q3DashboardService : ComService<Q3Dashboard>
{
    private readonly ObservableCollection<IDashboardPanel> _dashboardPanels = new();
    private ReadOnlyObservableCollection<IDashboardPanel>? ReadOnlyDashboardPanels;
    private static readonly Logger logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// The view is created on first use and reused after that, so every subscription wraps the same
    /// collection.
    /// </summary>
    public ReadOnlyObservableCollection<IDashboardPanel> DashboardPanels =>
        ReadOnlyDashboardPanels ??= new ReadOnlyObservableCollection<IDashboardPanel>(_dashboardPanels);

    protected override Task StartService(ComWrapper com, CancellationToken cancellation)
        => StartMonitoring(new Q3Com(com), cancellation);

    public async Task StartMonitoring(IQ3Com com, CancellationToken token)
    {
        logger.Trace("Starting Dashboard");
        try
        {
            await Start(com, token);
        }
        finally
        {
            logger.Trace("Stopping Dashboard");
        }
    }

    private async Task Start(IQ3Com com, CancellationToken token)
    {
        // Clearing first stops a restart from adding a second set of panels.
        _dashboardPanels.Clear();
        try
        {
            var dashboardInfo = await com.WriteRead<com.syvetec.q3.serial_com.features.menu_information.Request_Dashboard_Info,
                com.syvetec.q3.serial_com.features.menu_information.Response_Dashboard_Info>(token);
            foreach (var guid in dashboardInfo.MParameterGuidIds)
            {
                _dashboardPanels.Add(new Q3ValuePanel(guid));
            }
            
        }
        catch (DriveDoesNotSupportRequestException)
        {
            // The default panels are used only when the drive rejects the dashboard request. Any
            // other exception ends the service.
            AddDefaultDashboardItems();
        }

        // The first update runs at once, and later updates wait for each timer tick.
        var timer = new PeriodicTimer(TimeSpan.FromSeconds(1.1));
        try
        {
            while (!token.IsCancellationRequested)
            {
                await UpdateFields(com, token);
                await timer.WaitForNextTickAsync(token);
            }
        }
        catch (InvalidOperationException)
        {
            // If the token was cancelled, this rethrows as a cancellation. Otherwise the exception
            // is swallowed and monitoring ends normally.
            token.ThrowIfCancellationRequested();
        }
    }

    private async Task UpdateFields(IQ3Com com, CancellationToken token)
    {
        // The loop uses an index because each slot is replaced inside the loop, which a foreach
        // would not allow.
        for (var index = 0; index < _dashboardPanels.Count; index++)
        {
            var panel = _dashboardPanels[index];
            if (panel is Q3ValuePanel qPanel)
            {
                var updatedRegister = await Register.FromDrive(com, qPanel.RegisterID, token);
                if (updatedRegister is not null)
                {
                    // A new record replaces the old one, so collection observers get a replace
                    // notification. If FromDrive returns null, the previous panel stays.
                    _dashboardPanels[index] = qPanel with {Register = updatedRegister};
                }
            }
        }
    }

    private void AddDefaultDashboardItems()
    {
        _dashboardPanels.Add(new Q3ValuePanel(SpecialRegisters.UserRunCycles));
        _dashboardPanels.Add(new Q3ValuePanel(SpecialRegisters.UserRunHours));
        _dashboardPanels.Add(new Q3ValuePanel(SpecialRegisters.UserKWHConsumed));
        _dashboardPanels.Add(new Q3ValuePanel(SpecialRegisters.UserLineClosedHours));
    }

    protected override Q3Dashboard InstantiateSubscription() => new()
    {
        DashboardPanels = DashboardPanels
    };
}

internal class Q3Dashboard : ComServiceSubscription, IDashboard
{
    public required ReadOnlyObservableCollection<IDashboardPanel> DashboardPanels { get; init; }
}
