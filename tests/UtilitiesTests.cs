using System.IO.Compression;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using SYVETEC.MagExplorer.Utilities.Utilities;

namespace MagExplorer.Tests;

public class UtilitiesTests
{
    [Fact]
    public async Task PermissionsHoldOnlyForUsersWhoseGroupsGrantThem()
    {
        Group switchers = new("switchers", [Permission.SwitchUser]);
        Group expired = new("expired", [], [new TimeLockedPermission([Permission.ForceWriteParameters], DateTime.Now.AddDays(-1))]);
        User granted = new("granted", [switchers, expired]);

        Assert.True(granted.HasPermission(Permission.SwitchUser));
        Assert.False(granted.HasPermission(Permission.ForceWriteParameters));
        Assert.False(Users.Noone.HasPermission(Permission.SwitchUser));
        Assert.False(await Users.Noone.HasPermissionAsync(Permission.SwitchUser));
        Assert.False(Users.Factory.HasPermission(Permission.SwitchUser));

        Assert.Equal(AccessFlags.None, new ActiveUser(Users.Noone).GetAccess(AccessData.FactoryOnly));
        Assert.Equal(AccessFlags.ReadWrite, new ActiveUser(Users.Factory).GetAccess(AccessData.FactoryOnly));
    }

    [Fact]
    public async Task ArchiveEntryWhoseHashCommentDoesNotMatchIsRefused()
    {
        MemoryStream stream = new();
        await using (IArchive archive = IArchive.FromZipStream(stream, ZipArchiveMode.Create, leaveOpen: true))
        {
            await archive.WriteJsonArchiveAsync("good", 1);
            await archive.WriteJsonArchiveAsync("bad", 2);
        }

        using (ZipArchive zip = new(stream, ZipArchiveMode.Update, leaveOpen: true))
            zip.GetEntry("bad")!.Comment = zip.GetEntry("good")!.Comment;

        stream.Position = 0;
        await using IArchive read = IArchive.FromZipStream(stream, ZipArchiveMode.Read);
        Assert.Equal(1, await read.ReadJsonArchiveAsync<int>("good"));
        await Assert.ThrowsAsync<IOException>(() => read.ReadJsonArchiveAsync<int>("bad"));
    }
}
