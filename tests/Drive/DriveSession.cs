using Q3DriveStandIn;

namespace MagExplorer.Tests.Drive;

/// <summary>
/// The drive tests share the process-wide working folder, device folder and console, so they run
/// one at a time in this collection.
/// </summary>
[CollectionDefinition(nameof(DriveSession), DisableParallelization = true)]
public class DriveSessionCollection;

/// <summary>
/// A stand-in drive on COM7 in a fresh folder that is the working folder while the test runs, and
/// a way to run `mage` on it from its start.
/// </summary>
internal sealed class DriveSession : IDisposable
{
    public const string Port = "COM7";

    private readonly string previousDirectory = Environment.CurrentDirectory;
    private readonly string? previousDevices = Environment.GetEnvironmentVariable("MAGEXPLORER_PNP_DEVICES");

    public string Folder { get; } = Directory.CreateTempSubdirectory("magexplorer-drive").FullName;

    public StandInDrive Drive { get; }

    /// <summary>What the last run of mage printed.</summary>
    public string Output { get; private set; } = "";

    /// <summary>
    /// With sharedDevices the drive announces itself in the process-wide device folder, where the
    /// desktop program's watcher, started once for all tests, looks.
    /// </summary>
    public DriveSession(bool sharedDevices = false)
    {
        Environment.CurrentDirectory = Folder;
        if (!sharedDevices)
            Environment.SetEnvironmentVariable("MAGEXPLORER_PNP_DEVICES", Path.Combine(Folder, "devices"));
        Drive = StandInDrive.Start(Port, Folder);
    }

    public string PathOf(string name) => Path.Combine(Folder, name);

    /// <summary>
    /// Runs mage with the arguments on a fresh test console; keys are what an interactive user
    /// would press.
    /// </summary>
    public async Task<int> Mage(params string[] args) => await Mage([], args);

    public async Task<int> Mage(ConsoleKey[] keys, params string[] args)
    {
        (int exitCode, Output) = await MageRunner.RunAsync(keys.Length == 0 ? null : input =>
        {
            foreach (ConsoleKey key in keys)
                input.PushKey(key);
        }, args);
        return exitCode;
    }

    /// <summary>Runs mage and fails with what it printed unless it ends with 0.</summary>
    public async Task Succeeds(params string[] args)
    {
        int code = await Mage(args);
        Assert.True(code == 0, $"mage {string.Join(' ', args)} ended with {code}:\n{Output}");
    }

    public void Dispose()
    {
        Drive.Dispose();
        Environment.CurrentDirectory = previousDirectory;
        Environment.SetEnvironmentVariable("MAGEXPLORER_PNP_DEVICES", previousDevices);
        Directory.Delete(Folder, true);
    }
}
