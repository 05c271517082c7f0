using SYVETEC.MagExplorer.PluginManager.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Utilities;

namespace MagExplorer.Tests;

public class PluginManagerTests
{
    [Fact]
    public async Task DrivePathGetsTheRegisterIdAndKeepsItsQuery()
    {
        Uri drive = new("com://COM7?baud=115200,parity=None");
        Assert.Null(drive.ValidateUriProfile());

        Uri parameter = await drive.GetId(12);
        Assert.Equal("/id/12", parameter.AbsolutePath);
        Dictionary<string, string> query = parameter.QueryDict();
        Assert.Equal("115200", query["baud"]);
        Assert.Equal("None", query["parity"]);

        Assert.Equal("com://autodetect/id/5", (await ((Uri)null!).GetId(5)).ToString());
        Assert.Null(await drive.GetId(ushort.MaxValue));
    }

    [Theory]
    [InlineData("com://COM0")]
    [InlineData("http://COM7")]
    public void DrivePathsOutsideComPortsAreRefused(string path)
    {
        Uri uri = new(path);
        Assert.NotNull(uri.ValidateUriProfile());
        Assert.Null(uri.GetDrivePath());
    }
}
