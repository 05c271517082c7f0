using System.Runtime.CompilerServices;

namespace MagExplorer.Tests;

internal static class TestEnvironment
{
    /// <summary>
    /// Points the user's application folders at a fresh temporary folder before any test runs, so
    /// the settings the tests save never reach the real ones.
    /// </summary>
    [ModuleInitializer]
    internal static void Initialize()
    {
        string home = Directory.CreateTempSubdirectory("magexplorer-tests").FullName;
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(home, "config"));
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(home, "data"));
    }

    public static string DataFile(string name) => Path.Combine(AppContext.BaseDirectory, "data", name);
}
