using Spectre.Console.Testing;
using SYVETEC.MagExplorer.Utilities.Services;

namespace MagExplorer.Tests;

/// <summary>
/// Runs mage's command line in this process, as its start builds it, on a test console.
/// </summary>
internal static class MageRunner
{
    /// <summary>
    /// One console for every run: the command host keeps the console it first reports an error
    /// on, so a console per run would lose later errors.
    /// </summary>
    private static readonly TestConsole console = new TestConsole().Width(250);

    /// <param name="input">keys an interactive user would give; none runs non-interactively</param>
    public static async Task<(int ExitCode, string Output)> RunAsync(Action<TestConsoleInput>? input, params string[] args)
    {
        console.Profile.Capabilities.Interactive = input is not null;
        input?.Invoke(console.Input);
        Spectre.Console.AnsiConsole.Console = console;
        int start = console.Output.Length;
        await using Settings settings = await Settings.LoadAsync();
        // mage is a process of its own beside the desktop program: its start waits for its hosted
        // services, which must not hold up the desktop program's UI thread.
        int exitCode = await Task.Run(() => SYVETEC.MagExplorer.Mage.Program.RunAsync(settings, args));
        return (exitCode, console.Output[start..]);
    }

    public static Task<(int ExitCode, string Output)> RunAsync(params string[] args) => RunAsync(null, args);
}
