namespace SYVETEC.MagExplorer.GUI;

#region Namespace Imports

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Avalonia;

using SYVETEC.MagExplorer.GUI.ViewModels;
using SYVETEC.MagExplorer.Utilities.Contracts;

using MEQ3.Core.Services;

using Microsoft.Extensions.DependencyInjection;

using NLog;

using Spectre.Console;
using Spectre.Console.Cli;

#endregion

/// <summary>
/// Command class for the starting application
/// </summary>
internal class AppCommand(IServiceProvider services, IActiveUser ActiveUser)
    : AsyncCommand<AppCommand.Settings>
{
    readonly IServiceProvider m_Services = services;
    readonly IActiveUser ActiveUser = ActiveUser;
    private readonly Logger logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Settings class for the application. Parses Spectre.Console settings to allow for command line arguments
    /// </summary>
    public sealed class Settings : CommandSettings
    {
        /// <summary>
        /// Gets or sets optional files arguments
        /// </summary>
        [CommandArgument(0, "[file]")]
        public string[] Files { get; init; }

        /// <summary>
        /// Gets or sets hidden option to switch user account
        /// </summary>
        [CommandOption("--switch-user", IsHidden = true)]
        [DefaultValue("")]
        public required string UserName { get; init; }
    }

    /// <summary>
    /// Starts the GUI or passes messages to the existing instance to either open files or restore the appliations window.
    /// Uses a mutex to determine an existing instance
    /// </summary>
    /// <returns>Zero</returns>
    public override async Task<int> ExecuteAsync(CommandContext context, Settings settings)
    {
        // Switch the default user for the application
        if (settings.UserName.Length > 0)
        {
            // The user switch runs before the instance check, so it applies whether this process
            // starts the GUI or only forwards files to a running one.
            ActiveUser.SwitchUser(settings.UserName);
        }

        // Check if there is an existing app
        using (GetApplicationMutex(out bool Created))
        {
            // Created is true only for the process that created the named mutex. It keeps
            // ownership until the using block disposes the mutex, which happens after the GUI
            // exits.
            if (Created)
            {
                await MainAsync(context, settings);
            }
            else
            {
                var appControlClient = new ApplicationControlClient();

                try
                {
                    // Send parameter file requests to the core
                    if (settings.Files?.Any() == true)
                    {
                        // Only existing regular files are forwarded, as full paths, because the
                        // running instance may have another working directory. If none pass the
                        // filter, an empty sequence is still sent.
                        await appControlClient.SendOpenFile
                        (
                            settings.Files.Select(f => new { f, fi = new FileInfo(f) })
                            .Where(b => b.fi.Exists && !b.fi.Attributes.HasFlag(FileAttributes.Directory))
                            .Select(b => b.fi.FullName)
                        );
                    }
                    else
                    {
                        // When no files are given, the running instance is asked to show its
                        // window instead.
                        await appControlClient.SendOpenWindow();
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.Debugger.Break();
                    Console.WriteLine(e.Message);
                }
            }
        }
        // Zero is returned in every path, including when forwarding to the running instance
        // throws.
        return 0;
    }

    private async Task<int> MainAsync(CommandContext context, Settings settings)
    {
        // Carries the GUI thread's exit code or exception back to the awaiting caller.
        var tcs = new TaskCompletionSource<int>();

        // Avalonia Full Demands an STA Thread for execution. Avalonia Headless does not need this 
        var thread = new Thread(() =>
        {
            try
            {
                int exitCode = BuildAvaloniaAppWithServices(settings).StartWithClassicDesktopLifetime([.. context.Arguments]);
                tcs.SetResult(exitCode);
            }
            catch (Exception ex)
            {
                tcs.SetException(ex);
            }
        });

        // This must be set before Start, because the apartment state cannot change once the thread
        // is running. Only Windows has apartments; elsewhere setting one throws.
        if (OperatingSystem.IsWindows())
            thread.SetApartmentState(ApartmentState.STA);
        thread.Start();

        return await tcs.Task;
    }

    static Mutex GetApplicationMutex(out bool Created)
    {
        // Every instance must use this same fixed name to detect the others. Passing true makes
        // the creating process the initial owner.
        return new Mutex(true, @"{A0B1F658-D7D8-4E68-BC84-6C34F6ACE5B5}", out Created);
    }

    /// <summary>
    /// Avalonia configuration.
    /// </summary>
    public AppBuilder BuildAvaloniaAppWithServices(Settings settings)
    {
        // The factory delays creating App until Avalonia invokes it during setup.
        App app() => CreateApp(settings);

        AppBuilder builder = AppBuilder.Configure(app).UsePlatformDetect().WithInterFont().LogToTrace();
        return builder;
    }

    /// <summary>
    /// Creates the Avalonia app instance with service container.
    /// </summary>
    public App CreateApp(Settings settings)
    {
        App app = new(this.m_Services);

        // Open files at startup
        if (settings.Files is not null)
        {
            // Files open only after the main window view model exists. An empty array still
            // attaches the handler.
            app.MainWindowLoaded += async (MainWindowViewModel viewModel) =>
            {
                logger.Info("Loading Files {@files}", settings.Files);
                await viewModel.OpenFileAsync(settings.Files);
            };
        }

        return app;
    }
}
