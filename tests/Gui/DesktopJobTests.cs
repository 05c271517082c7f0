using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.VisualTree;
using MagExplorer.Tests.Drive;
using MEQ3.Core.Contracts.Services;
using MEQ3.Core.IPC;
using MEQ3.Core.IPC.GUI;
using Microsoft.Extensions.DependencyInjection;
using SYVETEC.MagExplorer.GUI.ViewModels;
using SYVETEC.MagExplorer.GUI.Views;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;
using SYVETEC.MagExplorer.PluginManager.Models.SlimDriveModel;
using SYVETEC.MagExplorer.Utilities.Contracts;

namespace MagExplorer.Tests.Gui;

/// <summary>
/// The desktop jobs G2-G9, each from the main window App opens, against the stand-in drive where a
/// drive is needed. File pickers are answered with the paths queued; message boxes fail a job
/// unless it answers them.
/// </summary>
[Collection(nameof(DriveSession))]
public class DesktopJobTests
{
    /// <summary>
    /// Answers are queued, so each Enqueue must match, in order, the picker that the following
    /// command opens.
    /// </summary>
    static FilePicker Picker => GuiApp.Picker;

    /// <summary>
    /// A parameter file and a trend log read from the stand-in drive by mage, which runs off the
    /// program's thread.
    /// </summary>
    static Task<(string param, string trend)> ReadDriveFilesAsync() => Task.Run(async () =>
    {
        // These paths sit outside the session folder, which the session's Dispose deletes, so the
        // files outlive the reader.
        string param = Q3Files.TempPath("drive.param"), trend = Q3Files.TempPath("log.trend");
        using var reader = new DriveSession();
        await reader.Succeeds("read", "all", param);
        // Slot 3 and no interactivity, so no keys have to be pushed.
        await reader.Succeeds("read", "graph", trend, "--slot-id", "3", "--no-interactivity");
        return (param, trend);
    });

    /// <summary>
    /// Gives a data point a value through the editor its grid shows for it: typed into a text box,
    /// or picked from a list.
    /// </summary>
    static void Edit<TView>(string gridName, DataPoint point, string text) where TView : Control
    {
        // Single fails unless exactly one view of type TView is in the window's visual tree.
        var grid = GuiApp.Window.GetVisualDescendants().OfType<TView>().Single().FindControl<TreeDataGrid>(gridName)!;
        // Builds a new editor from the grid's template for this point. Setting its DataContext is
        // what ties its bindings to the point.
        var editor = grid.FindDataTemplate(point)!.Build(point)!;
        editor.DataContext = point;
        if (editor is ComboBox list)
        {
            // Single fails if no choice, or more than one, has this text.
            list.SelectedItem = list.Items.OfType<Selection>().Single(selection => selection.Text == text);
            return;
        }
        ((TextBox)editor).Text = text;
        // Stands in for the user leaving the box. The test relies on this event to carry the typed
        // text into the point.
        editor.RaiseEvent(new RoutedEventArgs(InputElement.LostFocusEvent));
    }

    /// <summary>
    /// Found by its displayed text, so the lookup fails once the value no longer reads 12.5. On the
    /// drive, register 5 holds the raw value 125.
    /// </summary>
    static NumericDataPoint RatedCurrent(ParameterTabViewModel tab) =>
        tab.DataRows.Items.SelectMany(row => row.DataPoints).OfType<NumericDataPoint>().First(p => p.Text == "12.5");

    [AvaloniaFact]
    public async Task G2FilesOpenSaveSaveAsAndExport()
    {
        var (param, trend) = await ReadDriveFilesAsync();
        var main = GuiApp.OpenMainWindow();

        Picker.Answers.Enqueue(param);
        await GuiApp.Run(main.OpenFileCommand.ExecuteAsync(null));
        var tab = Assert.IsType<ParameterTabViewModel>(main.ActiveTab);
        // Moves the timestamp back, so the assertion below passes only if Save really rewrote the
        // file.
        File.SetLastWriteTimeUtc(param, DateTime.UnixEpoch);
        await GuiApp.Run(main.SaveMenuItemSelectedCommand.ExecuteAsync(null));
        Assert.NotEqual(DateTime.UnixEpoch, File.GetLastWriteTimeUtc(param));

        // For example, drive.param becomes drive.copy.param.
        string copy = Path.ChangeExtension(param, ".copy.param");
        Picker.Answers.Enqueue(copy);
        await GuiApp.Run(main.SaveAsCommand.ExecuteAsync(null));
        Assert.Equal(Path.GetFileName(copy), tab.Header);
        Assert.True(File.Exists(copy));

        // One picker answer per export. Both the CSV target and the HTML target must end up
        // holding the parameter name.
        foreach (string export in new[] { Path.ChangeExtension(param, ".csv"), Path.ChangeExtension(param, ".html") })
        {
            Picker.Answers.Enqueue(export);
            await GuiApp.Run(main.ExportCommand.ExecuteAsync(null));
            Assert.Contains("Rated current", File.ReadAllText(export));
        }

        Picker.Answers.Enqueue(trend);
        await GuiApp.Run(main.OpenFileCommand.ExecuteAsync(null));
        Assert.IsType<TrendTabViewModel>(main.ActiveTab);
    }

    [AvaloniaFact]
    public async Task G3TheDriveIsListedAndAClickOpensItsDashboard()
    {
        var main = GuiApp.OpenMainWindow();
        using var session = await GuiApp.StartDrive(main);
        // Tabs[0] is the drive discovery tab the window opens with.
        var connect = (DriveDiscoveryTabViewModel)main.Tabs[0];

        connect.SelectDrive(connect.DriveProfiles[0].Profile.UniqueIdentifier);
        // The dashboard appears asynchronously after the selection, hence the wait.
        await GuiApp.Until(() => main.ActiveTab is DashboardTabViewModel);
        Assert.Equal("Q3", main.ActiveTab!.Header);
    }

    [AvaloniaFact]
    public async Task G4DashboardLiveValuesReadsAndSends()
    {
        var main = GuiApp.OpenMainWindow();
        using var session = await GuiApp.StartDrive(main);
        // "motor side image " has 17 characters, so the image is 680 characters long.
        string image = string.Concat(Enumerable.Repeat("motor side image ", 40));
        string firmware = DriveJobTests.Package(session.PathOf("dsp.cff"), image, """{ "$type": "Q3DSPMethod", "DSP_Firmware_Update_ID": 0, "DSP_CPU_ID": 0 }""");
        await Task.Run(() => session.Succeeds("file", "sign", TestEnvironment.DataFile("syvetec.dfu.pri"), firmware));
        var connect = (DriveDiscoveryTabViewModel)main.Tabs[0];
        connect.SelectDrive(connect.DriveProfiles[0].Profile.UniqueIdentifier);
        await GuiApp.Until(() => main.ActiveTab is DashboardTabViewModel);
        var dashboard = (DashboardTabViewModel)main.ActiveTab!;

        // Live values
        await GuiApp.Until(() => dashboard.DashboardPanels.OfType<IValuePanel>().Any(p => p.Name == "Rated current" && p.Value == "12.5"));

        // Read parameters: a parameter tab of the drive's values; edited and saved as a file to send.
        await GuiApp.Run(dashboard.ReadParametersCommand.ExecuteAsync(null));
        await GuiApp.Until(() => main.ActiveTab is ParameterTabViewModel);
        var read = (ParameterTabViewModel)main.ActiveTab!;
        // SetNew returns true when the new value is accepted. The 20 is expected to reach the
        // drive as the raw value 200.
        Assert.True(RatedCurrent(read).SetNew("20"));
        string param = session.PathOf("changed.param");
        Picker.Answers.Enqueue(param);
        await GuiApp.Run(read.SaveAsButtonPressedCommand.ExecuteAsync(null));

        // Read a trend slot
        main.ActiveTab = dashboard;
        await GuiApp.Run(dashboard.ReadTrendFileCommand.ExecuteAsync(null));
        Assert.True(dashboard.IsTrendFileSelectorVisible);
        dashboard.SelectedGraphFile = dashboard.TrendFileList[0];
        Picker.Answers.Enqueue(session.PathOf("slot.trend"));
        await GuiApp.Run(dashboard.OpenTrendFileCommand.ExecuteAsync(null));
        Assert.IsType<TrendTabViewModel>(main.ActiveTab);

        // Send a parameter file: its tab compares it with the drive, and continuing writes it.
        Picker.Answers.Enqueue(param);
        await GuiApp.Run(dashboard.WriteParameterFileCommand.ExecuteAsync(null));
        var sent = Assert.IsType<ParameterTabViewModel>(main.ActiveTab);
        await GuiApp.Until(() => sent.WriteToDriveViewModel.ComparisonVisible);
        sent.WriteToDriveViewModel.ComparisonViewModel.ContinueCommand.Execute(null);
        // 20.0 in the file shows on register 5 as 200, ten times the displayed value.
        await GuiApp.Until(() => session.Drive.Value(5) == 200);
        await GuiApp.Until(() => sent.WriteToDriveViewModel.ProgressPanel.ButtonText == SYVETEC.MagExplorer.GUI.GUIStrings.Done);
        // Dismissing the Done panel should hand the dashboard's buttons back, which the next
        // assertion checks.
        sent.WriteToDriveViewModel.ProgressPanelClick();
        Assert.True(dashboard.ButtonsEnabled);

        // Send firmware, with the flash tool the upgrade looks for
        main.ActiveTab = dashboard;
        Picker.Answers.Enqueue(firmware);
        // Points the upgrade at the lmflash tool in the test output folder. The finally block
        // clears it so later tests do not see it.
        Environment.SetEnvironmentVariable("LMFLASH", Path.Combine(AppContext.BaseDirectory, "lmflash"));
        try
        {
            await GuiApp.Run(dashboard.WriteFirmwareFileCommand.ExecuteAsync(false));
        }
        finally
        {
            Environment.SetEnvironmentVariable("LMFLASH", null);
        }
        Assert.True(dashboard.ProgressPanel.IsButtonEnabled);
        // 680 image bytes plus 4 CRC bytes give 684.
        Assert.Equal(image.Length + 4, session.Drive.FirmwareBytes);
    }
    [AvaloniaFact]
    public async Task G5ParameterTabFilterEditSendAndCompare()
    {
        var (param, _) = await ReadDriveFilesAsync();
        // For example, drive.param becomes drive.other.param, an identical copy used later as the
        // file to compare against.
        string other = Path.ChangeExtension(param, ".other.param");
        File.Copy(param, other);
        var main = GuiApp.OpenMainWindow();
        using var session = await GuiApp.StartDrive(main);
        // Both files open. The active tab ends up on param, since param's CSV is later seen to
        // hold the saved edit.
        await GuiApp.Run(main.OpenFileAsync([other, param]));
        var tab = (ParameterTabViewModel)main.ActiveTab!;
        int all = tab.DataRows.Items.Count();

        tab.FilterString = "Rated";
        // "Rated" matches two rows: Rated current and Rated speed.
        Assert.Equal(2, tab.DataRows.Items.Count());
        tab.FilterString = "";
        tab.SelectedNode = tab.MenuNodes[0].Submenus[0];
        // A submenu shows only part of the rows, at least one and fewer than all.
        Assert.InRange(tab.DataRows.Items.Count(), 1, all - 1);
        // Going back to the root node shows every row again before the edit.
        tab.SelectedNode = tab.MenuNodes[0];

        Edit<ParameterTabView>("parameterGrid", RatedCurrent(tab), "20");
        tab.ShowOnlyModifiedParams = true;
        // The edited value is shown with one decimal, as 20.0.
        Assert.Contains(tab.DataRows.Items, row => row.DataPoints.Any(p => p.Text == "20.0"));
        tab.ShowOnlyModifiedParams = false;

        await GuiApp.Run(tab.WriteToDriveCommand.ExecuteAsync(null));
        var write = tab.WriteToDriveViewModel;
        Assert.True(write.ComparisonVisible);
        Assert.NotEmpty(write.ComparisonViewModel.OverviewGrid);
        // The comparison offers either Continue or Force write. The test then force-writes all
        // either way.
        Assert.True(write.ComparisonViewModel.ContinueEnabled || write.ComparisonViewModel.ShowForceWriteButton);
        write.ComparisonViewModel.ForceWriteAllCommand.Execute(null);
        await GuiApp.Until(() => session.Drive.Value(5) == 200);
        await GuiApp.Until(() => write.ProgressPanel.ButtonText == SYVETEC.MagExplorer.GUI.GUIStrings.Done);
        write.ProgressPanelClick();
        await GuiApp.Run(tab.SaveButtonPressedCommand.ExecuteAsync(null));

        // The three comparison sources. Only "File" opens a picker, which gets the identical copy.
        foreach (string type in new[] { "Drive", "Tab", "File" })
        {
            main.ActiveTab = tab;
            if (type == "File")
                Picker.Answers.Enqueue(other);
            await GuiApp.Run(tab.CompareCommand.ExecuteAsync(type));
            await GuiApp.Until(() => main.ActiveTab is CompareTabViewModel);
            // Only the drive comparison is checked further after it opens.
            if (type != "Drive")
                continue;
            // Closing the drive comparison leaves the parameter tab's own parameters in place.
            main.ActiveTab!.CloseCommand.Execute(null);
            await GuiApp.Until(() => !main.Tabs.OfType<CompareTabViewModel>().Any());
            await GuiApp.Run(tab.SaveButtonPressedCommand.ExecuteAsync(null));
            string csv = Path.ChangeExtension(param, ".csv");
            // Exports with mage directly, not through a drive session, to read back what was saved
            // to param.
            Assert.Equal(0, (await MageRunner.RunAsync("file", "export", param, csv)).ExitCode);
            Assert.Contains("Rated current,P-5,20", File.ReadAllText(csv));
        }
    }

    [AvaloniaFact]
    public async Task G6CompareTabFilterSearchAndSave()
    {
        var (left, _) = await ReadDriveFilesAsync();
        string right = Path.ChangeExtension(left, ".right.param");
        File.Copy(left, right);
        var main = GuiApp.OpenMainWindow();
        await GuiApp.Run(main.OpenFileAsync(left));
        var tab = (ParameterTabViewModel)main.ActiveTab!;
        // Only Rated current differs from the copy, so the default filter is expected to show one
        // row.
        Assert.True(RatedCurrent(tab).SetNew("20"));

        Picker.Answers.Enqueue(right);
        await GuiApp.Run(tab.CompareCommand.ExecuteAsync("File"));
        var compare = Assert.IsType<CompareTabViewModel>(main.ActiveTab);
        Assert.Single(compare.LeftDataGridSource.Items);
        compare.SelectedFilter = SYVETEC.MagExplorer.GUI.GUIStrings.All;
        Assert.InRange(compare.LeftDataGridSource.Items.Count(), 2, 100);
        // Both sides line up row by row, so their counts match.
        Assert.Equal(compare.LeftDataGridSource.Items.Count(), compare.RightDataGridSource.Items.Count());
        compare.FilterString = "Rated";
        Assert.Equal(2, compare.RightDataGridSource.Items.Count());
        compare.FilterString = "";

        // Left-hand values change through the same editors as in the parameter tab, and are saved.
        await GuiApp.Until(() => GuiApp.Window.GetVisualDescendants().OfType<CompareTabView>().Any());
        // The value is taken by its column position, 4, so a change in column order would move it.
        DataPoint LeftValue(string parameter) => compare.LeftDataGridSource.Items.Single(row => row.DataPoints.Any(p => p.Text == parameter)).DataPoints[4];
        Edit<CompareTabView>("leftCompareGrid", LeftValue("Rated speed"), "3000");
        Edit<CompareTabView>("leftCompareGrid", LeftValue("Direction"), "Forward");
        await GuiApp.Run(compare.SaveButtonPressedCommand.ExecuteAsync(null));
        string csv = Path.ChangeExtension(left, ".csv");
        Assert.Equal(0, (await MageRunner.RunAsync("file", "export", left, csv)).ExitCode);
        // The trailing comma makes the match cover the whole field, so 30000 would not pass as
        // 3000.
        Assert.Contains("Rated speed,P-6,3000,", File.ReadAllText(csv));
        Assert.Contains("Direction,P-9,Forward,", File.ReadAllText(csv));
    }

    [AvaloniaFact]
    public async Task G7TrendChannelsMakeCharts()
    {
        var (_, trend) = await ReadDriveFilesAsync();
        var main = GuiApp.OpenMainWindow();
        await GuiApp.Run(main.OpenFileAsync(trend));
        var tab = Assert.IsType<TrendTabViewModel>(main.ActiveTab);

        // Two analog channels and one digital channel are selected. Each analog series should join
        // the shared series, and the digital channel should make one chart.
        tab.AnalogChannels[0].IsSelected = true;
        tab.AnalogChannels[1].IsSelected = true;
        tab.DigitalChannels[0].IsSelected = true;
        Assert.All(tab.AnalogChannels.Take(2), channel => Assert.Contains(channel.Series, tab.AnalogSeries));
        Assert.Single(tab.DigitalCharts);
    }

    [AvaloniaFact]
    public async Task G9ASecondInstancesFilesOpenInTheRunningWindow()
    {
        FileInfo file = await Q3Files.WriteParamFileAsync();
        var main = GuiApp.OpenMainWindow();
        var events = GuiApp.Provider.GetRequiredService<IEventPropagationService>();

        // A file that is not there is left out, and the request is acknowledged.
        IPCRequest request = new() { GuiRequest = new GuiRequest { OpenFile = new GuiOpenFile { FilePath = { file.FullName, "/no/such/file" } } } };
        MemoryStream responses = new();
        await events.SendEvent(request, responses);
        await GuiApp.Until(() => main.ActiveTab is ParameterTabViewModel { Header: "drive.param" });
        // SendEvent wrote the response into the stream, so the stream is rewound before the
        // length-delimited response is parsed.
        responses.Position = 0;
        Assert.Equal(IPCResponse.ResponseOneofCase.Acknowledgement, IPCResponse.Parser.ParseDelimitedFrom(responses).ResponseCase);
    }
    [AvaloniaFact]
    public async Task G8AboutManualUserModeAndExitPromptingForUnsavedWork()
    {
        FileInfo file = await Q3Files.WriteParamFileAsync();
        var main = GuiApp.OpenMainWindow();
        ((MainWindow)GuiApp.Window).About_Click(null!, null!);
        Assert.NotEmpty(main.Licenses);

        // A licence key is refused: the licence stays None.
        var userMode = main.UserModeCommand.ExecuteAsync(null);
        await GuiApp.Answer("OkButton", "AAAA-BBBB-CCCC");
        await GuiApp.Run(userMode);
        Assert.True(GuiApp.Provider.GetRequiredService<ISettings>().TryGetSetting("license", out string licence));
        Assert.Equal("None", licence);

        await GuiApp.Run(main.OpenFileAsync(file.FullName));
        var tab = (ParameterTabViewModel)main.ActiveTab!;
        // Changing the first selection parameter leaves the tab with unsaved work.
        Assert.True(tab.DataRows.Items.SelectMany(row => row.DataPoints).OfType<SelectionDataPoint>().First().SetNew("Off"));
        var quit = main.QuitCommand.ExecuteAsync(null);
        // Cancelling the unsaved-work prompt stops the quit, so the tab stays open.
        await GuiApp.Answer("Cancel");
        await GuiApp.Run(quit);
        Assert.Contains(tab, main.Tabs);
    }
}
