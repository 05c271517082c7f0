using SYVETEC.MagExplorer.Utilities.Services;

namespace MagExplorer.Tests;

public class Q3PluginTests
{
    [Fact]
    public async Task AFileOfAnotherKindIsLeftToTheNextFactory()
    {
        FileInfo other = new(Q3Files.TempPath("notes.txt"));
        File.WriteAllText(other.FullName, "");
        var factory = new SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveFactory(await Settings.LoadAsync(), null!, []);

        await Assert.ThrowsAsync<SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker.UnrecognizedFileFormat>(() => factory.LoadFromFile(other).AsTask());
    }
}
