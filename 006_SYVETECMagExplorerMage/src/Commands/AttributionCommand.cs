/*
 * Lists third-party library licenses in an interactive prompt. For each pick, it writes that
 * license's rendered HTML into the user's Downloads folder and opens it with the default handler
 * for .html files. The list is fetched once and wrapped for display, and the loop asks again after
 * each file is opened.
 */
using System.Diagnostics;
using System.Linq;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Mage.Utilities;
using Spectre.Console;
using Spectre.Console.Cli;

namespace SYVETEC.MagExplorer.Mage.Commands;

internal class AttributionCommand : RootAsyncCommand<AttributionCommand.Settings>
{
    public class Settings : RootCommandSettings
    {
        public Settings(NLog.LogLevel logLevel, bool beepOnFinish, bool noInteractivity)
            : base(logLevel, beepOnFinish, noInteractivity)
        { }

        [CommandOption("--loglevel", IsHidden = true)]
        public override NLog.LogLevel LogLevel { get; init; }

        [CommandOption("--beep")]
        public override bool BeepOnFinish { get; init; }

        [CommandOption("--no-interactive", IsHidden = true)]
        public override bool NoInteractivity { get; init; }
    }

    /// <summary>
    /// Exists so the selection prompt, which labels choices by ToString, shows library name and
    /// version, e.g. "Foo 1.2".
    /// </summary>
    readonly record struct AttributionWrapper(SYVETEC.MagExplorer.PluginManager.Models.licenses.ISoftwareLicense License)
    {
        public SYVETEC.MagExplorer.PluginManager.Models.licenses.ISoftwareLicense License { get; init; } = License;

        public override string ToString()
            => $"{License.Attribution.LibraryName} {License.Attribution.LibraryVersion}";
    }

    private readonly IRootLibraryAttributionService attributionService;

    public AttributionCommand(IActiveUser user, IRootLibraryAttributionService attributionService) : base(user)
    {
        this.attributionService = attributionService;
    }

    public override Task<int> ExecuteSubAsync(CommandContext context, Settings settings)
    {
        var wrapper = attributionService.GetLicenseAttributions().Select(x => new AttributionWrapper(x)).ToArray();
        var downloads = GetDownloadsFolder();

        while (true)
        {
            var selection = AnsiConsole.Prompt(
                new SelectionPrompt<AttributionWrapper>()
                    .Title("3rd party Acknowledgements")
                    .AddChoices(wrapper));

            // The file name is library name, underscore, version, then .html, so library Foo at
            // 1.2 gives Foo_1.2.html. WriteAllText overwrites a file that already has that name.
            var htmlLocation = new FileInfo(Path.Combine(downloads.FullName,
                $"{selection.License.Attribution.LibraryName}_{selection.License.Attribution.LibraryVersion}" + ".html"));

            File.WriteAllText(htmlLocation.FullName, selection.License.TransformText());

            // UseShellExecute lets the OS choose the viewer for the file path instead of starting
            // the path as a program.
            new Process() { StartInfo = new ProcessStartInfo() { FileName = htmlLocation.FullName, UseShellExecute = true } }.Start();
        }
    }

    #pragma warning disable CA1416
    /// <summary>
    /// On Windows this asks the shell for the known Downloads folder. Other systems assume a
    /// Downloads directory under the user profile.
    /// </summary>
    private static DirectoryInfo GetDownloadsFolder()
    {
        if (OperatingSystem.IsWindows())
            return WindowsPath.GetDownloadsFolder();

        else
            return new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads"));
    }
}
