using System.Reflection;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Headless;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.Platform.Storage;
using MagExplorer.Tests.Drive;
using SYVETEC.MagExplorer.GUI;
using SYVETEC.MagExplorer.GUI.Desktop;
using SYVETEC.MagExplorer.GUI.Services;
using SYVETEC.MagExplorer.GUI.ViewModels;
using SYVETEC.MagExplorer.GUI.Views;
using SYVETEC.MagExplorer.Utilities.Services;

[assembly: Avalonia.Headless.AvaloniaTestApplication(typeof(MagExplorer.Tests.Gui.GuiApp))]
// One App for all tests, as one program runs: its services (drive discovery among them) start once.
[assembly: Avalonia.Headless.AvaloniaTestIsolation(Avalonia.Headless.AvaloniaTestIsolationLevel.PerAssembly)]

namespace MagExplorer.Tests.Gui;

/// <summary>
/// The desktop program's App over the services its Program joins, on Avalonia's headless platform.
/// </summary>
public static class GuiApp
{
    /// <summary>The services App was built over.</summary>
    internal static IServiceProvider Provider { get; private set; } = null!;

    static IServiceProvider Services()
    {
        var settings = Settings.LoadAsync().GetAwaiter().GetResult();
        var build = typeof(Program).GetMethod("BuildServices", BindingFlags.NonPublic | BindingFlags.Static)!;
        var registrar = (TypeRegistrar)build.Invoke(null, [settings])!;
        registrar.RegisterInstance(typeof(IFilesService), Picker);
        registrar.Build();
        return Provider = registrar.ServiceProvider;
    }

    /// <summary>
    /// A desktop lifetime is given before App completes its start, so App builds its main window as it does
    /// when the program starts.
    /// </summary>
    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure(() => new App(Services()))
            .UseSkia()
            .UseHeadless(new AvaloniaHeadlessPlatformOptions { UseHeadlessDrawing = false })
            .AfterPlatformServicesSetup(builder => typeof(AppBuilder)
                .GetField("_lifetime", BindingFlags.NonPublic | BindingFlags.Instance)!
                .SetValue(builder, new ClassicDesktopStyleApplicationLifetime { ShutdownMode = ShutdownMode.OnExplicitShutdown }));

    /// <summary>The user's answers to the file pickers.</summary>
    internal static FilePicker Picker { get; } = new();

    internal static Window Window => Desktop.MainWindow!;

    static IClassicDesktopStyleApplicationLifetime Desktop =>
        (IClassicDesktopStyleApplicationLifetime)Application.Current!.ApplicationLifetime!;

    /// <summary>
    /// Shows the main window App built and returns its view model, with only its first tab left
    /// from earlier tests.
    /// </summary>
    internal static MainWindowViewModel OpenMainWindow()
    {
        var window = Desktop.MainWindow!;
        window.Show();
        var main = (MainWindowViewModel)window.DataContext!;
        while (main.Tabs.Count > 1)
        {
            var tab = main.Tabs[^1];
            main.Tabs.Remove(tab);
            tab.Dispose();
        }
        main.ActiveTab = main.Tabs[0];
        Picker.Answers.Clear();
        return main;
    }

    /// <summary>Lets the program run until the condition holds; fails on a message box or after a while.</summary>
    internal static async Task Until(Func<bool> condition, bool boxAllowed = false)
    {
        var end = DateTime.UtcNow.AddSeconds(30);
        while (!condition())
        {
            if (!boxAllowed && MessageBox() is { } box)
                Assert.Fail("Message box: " + string.Join(" ", box.GetLogicalDescendants().OfType<TextBlock>().Select(t => t.Text)));
            if (DateTime.UtcNow > end)
                throw new TimeoutException("The program did not get there. Windows: " + string.Join(", ", Dialogs.Select(w => w.Title + " " + w.IsVisible)));
            await Task.Delay(20);
        }
    }

    /// <summary>
    /// Starts the stand-in drive where the program's watcher sees it, once the last one has gone,
    /// and waits until the connect tab lists it.
    /// </summary>
    internal static async Task<DriveSession> StartDrive(MainWindowViewModel main)
    {
        var profiles = ((DriveDiscoveryTabViewModel)main.Tabs[0]).DriveProfiles;
        await Until(() => profiles.Count == 0);
        var session = new DriveSession(sharedDevices: true);
        try
        {
            await Until(() => profiles.Count == 1);
        }
        catch
        {
            session.Dispose();
            throw;
        }
        return session;
    }

    /// <summary>Runs a command to its end; fails on a message box.</summary>
    internal static async Task Run(Task command)
    {
        await Until(() => command.IsCompleted);
        await command;
    }

    /// <summary>The windows open beside the main window (the lifetime given to App does not list them).</summary>
    static readonly List<Window> Dialogs = [];

    static GuiApp()
    {
        Window.WindowOpenedEvent.AddClassHandler(typeof(Window), (window, _) => Dialogs.Add((Window)window));
        Window.WindowClosedEvent.AddClassHandler(typeof(Window), (window, _) => Dialogs.Remove((Window)window));
    }

    static Window? MessageBox() => Dialogs.LastOrDefault(w => w is not MainWindow && w is not AboutView && w.IsVisible);

    /// <summary>Waits for a dialog with the named button, types the text if given, and clicks the button.</summary>
    internal static async Task Answer(string button, string? text = null)
    {
        Button? found = null;
        await Until(() => (found = MessageBox()?.GetLogicalDescendants().OfType<Button>().FirstOrDefault(b => b.Name == button)) is not null, true);
        if (text is not null)
            MessageBox()!.GetLogicalDescendants().OfType<TextBox>().First().Text = text;
        found!.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
    }
}

/// <summary>
/// Answers the program's file pickers with the paths queued, in turn.
/// </summary>
internal sealed class FilePicker : IFilesService
{
    public Queue<string> Answers { get; } = new();

    /// <summary>Avalonia's own file on a path, as its pickers hand out on a desktop.</summary>
    static readonly Type StorageFile = typeof(IStorageFile).Assembly.GetType("Avalonia.Platform.Storage.FileIO.BclStorageFile")!;

    Task<IStorageFile?> Next() => Task.FromResult(Answers.TryDequeue(out var path)
        ? (IStorageFile?)Activator.CreateInstance(StorageFile, new FileInfo(path))
        : null);

    public Task<IStorageFile?> OpenFileDialogAsync(Window target, FilePickerOpenOptions options) => Next();

    public Task<IStorageFile?> SaveFileDialogAsync(Window target, FilePickerSaveOptions options) => Next();
}
