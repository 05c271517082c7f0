using System.Runtime.CompilerServices;

// The jobs share the settings files, the console and the announced devices, so tests run one at a
// time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MagExplorer.Tests;

internal static class TestEnvironment
{
    /// <summary>
    /// Points the user's folders (home, application data, announced serial devices) at a fresh
    /// temporary folder before any test runs, so nothing the tests write reaches the real ones.
    /// </summary>
    [ModuleInitializer]
    internal static void Initialize()
    {
        string home = Home;
        AppDomain.CurrentDomain.ProcessExit += (_, _) => Directory.Delete(home, true);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateDirectory(Path.Combine(home, "config")).FullName);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateDirectory(Path.Combine(home, "data")).FullName);
        Environment.SetEnvironmentVariable("HOME", home);
        Environment.SetEnvironmentVariable("MAGEXPLORER_PNP_DEVICES", Path.Combine(home, "pnp-devices"));
    }

    /// <summary>
    /// Everything the tests write goes below this folder, which goes when the test run ends.
    /// </summary>
    public static string Home { get; } = Directory.CreateTempSubdirectory("magexplorer-tests").FullName;

    public static string DataFile(string name) => Path.Combine(AppContext.BaseDirectory, "data", name);
}
