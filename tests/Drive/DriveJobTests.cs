using PluginManager.Coms.Profile;
using SYVETEC.MagExplorer.PluginManager.Coms.Profile;
using SYVETEC.MagExplorer.Utilities.Utilities;

namespace MagExplorer.Tests.Drive;

/// <summary>
/// The drive jobs of `mage`, each run from its start against the stand-in drive.
/// </summary>
[Collection(nameof(DriveSession))]
public class DriveJobTests
{
    [Fact]
    public async Task M1ReadParameterPrintsTheDrivesValue()
    {
        using var session = new DriveSession();

        Assert.Equal(0, await session.Mage("read", "par", "--id", "5", "--com", "com://COM7"));
        Assert.Contains("Value: 12.5", session.Output);

        Assert.Equal(0, await session.Mage("read", "par", "--id", "9"));
        Assert.Contains("Value: Reverse", session.Output);

        // An id the drive lacks gives the error message, not a crash.
        Assert.Equal(1, await session.Mage("read", "par", "--id", "99"));
        Assert.Contains("Generic error", session.Output);
    }

    [Fact]
    public async Task M2ReadAllWritesAParameterFileThatExportOpens()
    {
        using var session = new DriveSession();

        Assert.Equal(0, await session.Mage("read", "all", session.PathOf("drive.param")));
        Assert.Equal(0, await session.Mage("file", "export", session.PathOf("drive.param"), session.PathOf("drive.csv")));

        string csv = File.ReadAllText(session.PathOf("drive.csv"));
        Assert.Contains("Rated current", csv);
        Assert.Contains("0312.07", csv);
    }

    [Fact]
    public async Task M3ReadGraphWritesTheChosenSlot()
    {
        using var session = new DriveSession();

        Assert.Equal(0, await session.Mage("read", "graph", session.PathOf("slot3.trend"), "--slot-id", "3", "--no-interactivity"));
        Assert.True(new FileInfo(session.PathOf("slot3.trend")).Length > 0);

        // Without a slot the user picks one from the drive's logs.
        Assert.Equal(0, await session.Mage([ConsoleKey.DownArrow, ConsoleKey.Enter], "read", "graph", session.PathOf("picked.trend")));
        Assert.Contains("Undervoltage", session.Output);
        Assert.True(new FileInfo(session.PathOf("picked.trend")).Length > 0);
    }

    [Fact]
    public async Task M4WriteParameterChangesTheDrive()
    {
        using var session = new DriveSession();

        Assert.Equal(0, await session.Mage("write", "par", "30", "--id", "5"));
        Assert.Equal(300, session.Drive.Value(5));

        Assert.Equal(0, await session.Mage("write", "par", "250", "--id", "5", "--raw"));
        Assert.Equal(250, session.Drive.Value(5));

        // The drive refuses a raw value past the maximum, and mage reports it.
        Assert.Equal(0, await session.Mage("write", "par", "900", "--id", "5", "--raw"));
        Assert.Contains("out of range", session.Output);
        Assert.Equal(250, session.Drive.Value(5));

        // A value past 32 bits is refused, not cut to its lower bits (4294967596 would write 300).
        Assert.Equal(0, await session.Mage("write", "par", "429496759.6", "--id", "5"));
        Assert.Contains("a double or integer is expected", session.Output);
        Assert.Equal(250, session.Drive.Value(5));

        // An id the drive lacks gives the filled message and writes nothing.
        Assert.Equal(0, await session.Mage("write", "par", "30", "--id", "99"));
        Assert.Contains("Write Failed 30 Error after writing 0 parameters. Error reading response for 99.", session.Output);

        // Without an id the write fails, and the exit code says so.
        Assert.Equal(1, await session.Mage("write", "par", "30"));
        Assert.Contains("doesn't have the parameter", session.Output);
    }

    [Fact]
    public async Task M5WriteAllPutsTheFilesValuesOnTheDrive()
    {
        using var session = new DriveSession();
        Assert.Equal(0, await session.Mage("read", "all", session.PathOf("drive.param")));
        Assert.Equal(0, await session.Mage("write", "par", "40", "--id", "5"));
        Assert.Equal(400, session.Drive.Value(5));

        // Rated speed 5000 is past the drive's 3600: the row is listed and skipped, the valid change
        // is written.
        await SetFileValue(session.PathOf("drive.param"), 6, 5000);
        Assert.Equal(0, await session.Mage("write", "all", session.PathOf("drive.param"), "--no-interactive"));
        Assert.Equal(125, session.Drive.Value(5));
        Assert.Contains("12 entr(ies) for writing attempted, number of valid entries: 11", session.Output);
        Assert.Matches(@"File\s+│\s+Rated speed\s+│\s+P-6\s+│\s+5000", session.Output);
        Assert.Matches(@"Drive\s+│\s+Rated speed\s+│\s+P-6\s+│\s+1750", session.Output);
        Assert.Equal(1750, session.Drive.Value(6));

        // Interactively the user gives the row a new value, and that value is written.
        Assert.Equal(0, await session.Mage([ConsoleKey.D3, ConsoleKey.D0, ConsoleKey.D0, ConsoleKey.D0, ConsoleKey.Enter], "write", "all", session.PathOf("drive.param")));
        Assert.Equal(3000, session.Drive.Value(6));
    }

    /// <summary>
    /// Sets a register's value in a .param file past any check, through the archive that records
    /// each entry's hash.
    /// </summary>
    private static async Task SetFileValue(string path, uint id, long value)
    {
        await using var archive = IArchive.FromZipFile(new FileInfo(path), System.IO.Compression.ZipArchiveMode.Update);
        var json = await archive.ReadJsonArchiveAsync<System.Text.Json.Nodes.JsonNode>("Registers.json");
        json["Registers"]!.AsArray().First(register => (uint)register!["RegisterID"]! == id)!["Value"] = value;
        await archive.WriteJsonArchiveAsync("Registers.json", json);
    }

    [Fact]
    public async Task M6WriteFirmwareGoesThroughTheDriveAndTheFlashTool()
    {
        using var session = new DriveSession();
        string previousTool = Environment.GetEnvironmentVariable("LMFLASH");
        Environment.SetEnvironmentVariable("LMFLASH", Path.Combine(AppContext.BaseDirectory, "lmflash"));
        try
        {
            string image = string.Concat(Enumerable.Repeat("motor side image ", 40));
            string dsp = Package(session.PathOf("dsp.cff"), image, """{ "$type": "Q3DSPMethod", "DSP_Firmware_Update_ID": 0, "DSP_CPU_ID": 0 }""");
            await session.Succeeds("file", "sign", TestEnvironment.DataFile("syvetec.dfu.pri"), dsp);
            await session.Succeeds("write", "firmware", dsp);
            // The image and its CRC went over in chunks.
            Assert.Equal(image.Length + 4, session.Drive.FirmwareBytes);

            string lm = Package(session.PathOf("lm.cff"), "supervisor image", """{ "$type": "LMFlash", "Verify": true, "Offset": 16384 }""");
            await session.Succeeds("file", "sign", TestEnvironment.DataFile("syvetec.dfu.pri"), lm);
            await session.Succeeds("write", "firmware", lm);
            Assert.Equal(1, session.Drive.SupervisorUpdates);
        }
        finally
        {
            Environment.SetEnvironmentVariable("LMFLASH", previousTool);
        }
    }

    [Fact]
    public async Task AJobStartedDuringAnExclusiveRunIsCancelledAndLeavesTheLinkFree()
    {
        using var session = new DriveSession();
        var profile = new SerialProfile(new SerialInfo("Drive", DriveSession.Port, "", "", DriveSession.Port, [], [], [], []), DriveSession.Port, "DeviceID=" + DriveSession.Port);

        // A firmware write runs exclusively; a job asking for the link meanwhile is cancelled, and
        // the write still ends and gives the link back.
        await profile.RunExclusiveTask(_ => Assert.ThrowsAnyAsync<OperationCanceledException>(() => profile.RunComTask((_, _) => Task.CompletedTask, default)))
            .WaitAsync(TimeSpan.FromSeconds(20));
        await profile.RunComTask((_, _) => Task.CompletedTask, default).WaitAsync(TimeSpan.FromSeconds(20));
    }

    /// <summary>An unsigned firmware package: a manifest and one firmware file.</summary>
    internal static string Package(string path, string image, string flashMethod)
    {
        using var zip = System.IO.Compression.ZipFile.Open(path, System.IO.Compression.ZipArchiveMode.Create);
        using (var writer = new StreamWriter(zip.CreateEntry("manifest.json").Open()))
            writer.Write($$"""
                {
                  "Manifest_Version": 0, "File_Info": "test", "Date": "2024-12-01",
                  "Product_Series": "QUATTRO", "Product_Version": "0313.00", "Allow_Downgrade": true,
                  "Firmware_Files": [ {
                    "File_Name": "image.bin",
                    "File_Security": { "Hash_Type": "SHA512", "Hash": "", "Enc": 0 },
                    "Flash_Method": {{flashMethod}}
                  } ]
                }
                """);
        using (var writer = new StreamWriter(zip.CreateEntry("image.bin").Open()))
            writer.Write(image);
        return path;
    }
}
