using System;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using Microsoft.Extensions.DependencyInjection;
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
            desktop.MainWindow = new MainWindow { DataContext = viewModel };
            MainWindowLoaded?.Invoke(viewModel);
        }

        base.OnFrameworkInitializationCompleted();
    }
}
