using System.Reflection;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Headless;
using SYVETEC.MagExplorer.GUI;
using SYVETEC.MagExplorer.GUI.Desktop;
using SYVETEC.MagExplorer.GUI.ViewModels;
using SYVETEC.MagExplorer.Utilities.Services;

[assembly: Avalonia.Headless.AvaloniaTestApplication(typeof(MagExplorer.Tests.Gui.GuiApp))]

namespace MagExplorer.Tests.Gui;

/// <summary>
/// The desktop program's App over the services its Program joins, on Avalonia's headless platform.
/// </summary>
public static class GuiApp
{
    static IServiceProvider Services()
    {
        var settings = Settings.LoadAsync().GetAwaiter().GetResult();
        var build = typeof(Program).GetMethod("BuildServices", BindingFlags.NonPublic | BindingFlags.Static)!;
        var registrar = (TypeRegistrar)build.Invoke(null, [settings])!;
        registrar.Build();
        return registrar.ServiceProvider;
    }

    /// <summary>
    /// A desktop lifetime is given before App completes its start, so App builds its main window as it does
    /// when the program starts.
    /// </summary>
    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure(() => new App(Services()))
            .UseHeadless(new AvaloniaHeadlessPlatformOptions())
            .AfterPlatformServicesSetup(builder => typeof(AppBuilder)
                .GetField("_lifetime", BindingFlags.NonPublic | BindingFlags.Instance)!
                .SetValue(builder, new ClassicDesktopStyleApplicationLifetime { ShutdownMode = ShutdownMode.OnExplicitShutdown }));

    /// <summary>
    /// Shows the main window App built and returns its view model.
    /// </summary>
    internal static MainWindowViewModel OpenMainWindow()
    {
        var window = ((IClassicDesktopStyleApplicationLifetime)Application.Current!.ApplicationLifetime!).MainWindow!;
        window.Show();
        return (MainWindowViewModel)window.DataContext!;
    }
}
