using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveDataItem;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.DriveDataItem;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Utilities;
using SYVETEC.MagExplorer.Utilities.Services;

namespace MagExplorer.Tests;

public class Q3PluginTests
{
    [Fact]
    public async Task ParameterFileReadsBackWithTheSameRegisters()
    {
        FileInfo file = await Q3Files.WriteParamFileAsync();

        using Q3Drive drive = await ParReader.ReadFileAsync(file, await Settings.LoadAsync(), [], CancellationToken.None);

        Register[] registers = [.. drive._parameters.OfType<Register>().OrderBy(r => r.RegisterID)];
        Assert.Equal([5u, 7u], registers.Select(r => r.RegisterID));
        Assert.Equal(("Speed", 1500L, 1000L), (registers[0].RegisterName, registers[0].Value, registers[0].Default));
        Assert.Equal(3000, ((NumericParameter)registers[0]).Max);
        Assert.Equal("Auto", ((SelectionParameter)registers[1]).Selections![2].Text);
    }

    [Fact]
    public async Task AFileOfAnotherKindIsLeftToTheNextFactory()
    {
        FileInfo other = new(Q3Files.TempPath("notes.txt"));
        File.WriteAllText(other.FullName, "");
        var factory = new SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveFactory(await Settings.LoadAsync(), null!, []);

        await Assert.ThrowsAsync<SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker.UnrecognizedFileFormat>(() => factory.LoadFromFile(other).AsTask());
    }

    [Fact]
    public async Task FirmwareCrcIsTheIeeeCrc32OfTheZeroPaddedImage()
    {
        Q3CRC32 crc = new();
        await crc.UpdateAsync("123456789"u8.ToArray());
        Assert.Equal(0xCBF43926u, crc.Crc);

        crc.ApplyPadding(4);
        Q3CRC32 padded = new();
        await padded.UpdateAsync("123456789\0\0\0"u8.ToArray());
        Assert.Equal(padded.Crc, crc.Crc);
    }
}
