using System;
using System.Linq;
using Avalonia.Controls;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using MEQ3.Core.Contracts.Services;
using MEQ3.Core.Services.ApplicationEvents.GuiEvents;
using Microsoft.Extensions.DependencyInjection;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;
using SYVETEC.MagExplorer.GUI.ViewModels;
using SYVETEC.MagExplorer.GUI.Views;

namespace SYVETEC.MagExplorer.GUI;

internal partial class App : Application
{
    private readonly IServiceProvider? _services;

    /// <summary>
    /// Raised once the main window and its view model exist.
    /// </summary>
    public event Action<MainWindowViewModel>? MainWindowLoaded;

    /// <summary>
    /// Without services, as the visual designer builds it; no main window is opened.
    /// </summary>
    public App()
    {
    }

    public App(IServiceProvider services)
    {
        _services = services;
    }

    public override void Initialize()
    {
        AvaloniaXamlLoader.Load(this);
    }

    public override void OnFrameworkInitializationCompleted()
    {
        if (_services is not null && ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            var viewModel = ActivatorUtilities.CreateInstance<MainWindowViewModel>(_services);
            var mainWindow = new MainWindow { DataContext = viewModel };
            desktop.MainWindow = mainWindow;

            // A second start of the program hands its files, or its wish for a window, to this one.
            var events = _services.GetRequiredService<IEventPropagationService>();
            events.RegisterEvent<OpenFileEvent>(e => Dispatcher.UIThread.InvokeAsync(async () =>
            {
                await viewModel.OpenFileAsync(e.Files.Select(file => file.FullName));
                BringUp(mainWindow);
            }));
            events.RegisterEvent<NewWindowEvent>(e => Dispatcher.UIThread.InvokeAsync(() => BringUp(mainWindow)).GetTask());

            MainWindowLoaded?.Invoke(viewModel);
        }

        base.OnFrameworkInitializationCompleted();
    }

    /// <summary>
    /// The value typed into a data point's editor is given to the point as a new value when the
    /// editor loses focus; a value the point refuses leaves it unchanged.
    /// </summary>
    private void ValueEditor_LostFocus(object? sender, RoutedEventArgs e)
    {
        if (sender is TextBox { DataContext: DataPoint point, Text: { } text })
        {
            point.SetNew(text);
        }
    }

    private static void BringUp(MainWindow window)
    {
        if (window.WindowState == WindowState.Minimized)
            window.WindowState = WindowState.Normal;
        window.Activate();
    }
}
