using Spectre.Console.Testing;
using SYVETEC.MagExplorer.Utilities.Services;

namespace MagExplorer.Tests;

/// <summary>
/// Runs mage's command line in this process, as its start builds it, on a test console.
/// </summary>
internal static class MageRunner
{
    public static async Task<(int ExitCode, string Output)> RunAsync(TestConsole console, params string[] args)
    {
        Spectre.Console.AnsiConsole.Console = console;
        Settings settings = await Settings.LoadAsync();
        int exitCode = await SYVETEC.MagExplorer.Mage.Program.RunAsync(settings, args);
        return (exitCode, console.Output);
    }

    public static Task<(int ExitCode, string Output)> RunAsync(params string[] args) =>
        RunAsync(new TestConsole().Width(250), args);
}
