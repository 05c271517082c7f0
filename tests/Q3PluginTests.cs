using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveDataItem;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.DriveDataItem;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Utilities;
using SYVETEC.MagExplorer.Utilities.Services;
using com.syvetec.q3.serial_com.features;
using com.syvetec.q3.serial_com.features.drive_information;
using com.syvetec.q3.serial_com.features.parameter_information;
using Google.Protobuf;
using PluginManager.Coms.Profile;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.PluginManager.Coms;

namespace MagExplorer.Tests;

public class Q3PluginTests
{
    /// <summary>
    /// A port whose replies are written in advance and whose sent bytes are kept.
    /// </summary>
    private sealed class RecordingPort(MemoryStream replies) : ComWrapper
    {
        public readonly MemoryStream Sent = new();
        private Stream? stream;

        public override event EventHandler OnDisconnect { add { } remove { } }
        public override bool IsConnected => true;
        public override ComProfile ComProfile => null!;
        public override ValueTask<bool> Connect(CancellationToken cancellation = default) => ValueTask.FromResult(true);
        public override void Disconnect() { }
        protected override Stream? Stream => stream ??= new PortStream(replies, Sent);
        protected override ValueTask DisposeAsync(bool Disposing) => ValueTask.CompletedTask;

        private sealed class PortStream(Stream replies, Stream sent) : Stream
        {
            public override bool CanRead => true;
            public override bool CanSeek => false;
            public override bool CanWrite => true;
            public override long Length => throw new NotSupportedException();
            public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
            public override void Flush() { }
            public override int Read(byte[] buffer, int offset, int count) => replies.Read(buffer, offset, count);
            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();
            public override void Write(byte[] buffer, int offset, int count) => sent.Write(buffer, offset, count);
        }
    }

    [Fact]
    public async Task ParameterReadGoesOutLengthPrefixedAndItsResponseComesBackParsed()
    {
        MemoryStream replies = new();
        new Response { ResponseDriveInfo = new Response_Drive_Info { MFwVersion = new() { Value = "0312.07" } } }.WriteDelimitedTo(replies);
        new Response { ResponseParameterInfo = new Response_Parameter_Info { MParameterGuidIdEcho = 5, MParameterCurrentValue = 1500 } }.WriteDelimitedTo(replies);
        replies.Position = 0;
        RecordingPort port = new(replies);
        Q3Com com = new(port);

        var info = await com.WriteRead<Request_Parameter_Info, Response_Parameter_Info>(new Request_Parameter_Info { MParameterGuidId = 5 }, CancellationToken.None);

        Assert.Equal((5u, 1500u), (info.MParameterGuidIdEcho, info.MParameterCurrentValue));
        port.Sent.Position = 0;
        Assert.Equal(Request.SubtypeOneofCase.RequestDriveInfo, Request.Parser.ParseDelimitedFrom(port.Sent).SubtypeCase);
        Assert.Equal(5u, Request.Parser.ParseDelimitedFrom(port.Sent).RequestParameterInfo.MParameterGuidId);
        Assert.Equal("0312.07", (await com.GetDriveInfo()).Version.Version);
    }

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
