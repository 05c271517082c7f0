using System.IO.Compression;
using System.Text;
using Q3.DriveDataItem;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveDataItem;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.DriveDataItem;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;
using SYVETEC.MagExplorer.PluginManager.Utilities;

namespace MagExplorer.Tests;

/// <summary>
/// Files the jobs read: a parameter file written by the Q3 plug-in's own writer, and unsigned
/// firmware packages built from text.
/// </summary>
internal static class Q3Files
{
    public static string TempPath(string name) =>
        Path.Combine(Directory.CreateDirectory(Path.Combine(TestEnvironment.Home, Path.GetRandomFileName())).FullName, name);

    /// <summary>
    /// Register 5 "Speed" (numeric, 1500 rpm of 0..3000) and register 7 "Mode" (selection 2 of
    /// Off/On/Auto) under menu A.
    /// </summary>
    public static async Task<FileInfo> WriteParamFileAsync()
    {
        FileInfo file = new(TempPath("drive.param"));
        NumericParameter speed = new([UriUtils.PathToUri(["A", "A1", "5"])])
        {
            RegisterID = 5, RegisterName = "Speed", UserID = "A-05", Value = 1500, Default = 1000,
            Max = 3000, Min = 0, Units = "rpm", Attributes = RegisterAttributes.VisibleInDC | RegisterAttributes.UserAccess,
        };
        SelectionParameter mode = new([UriUtils.PathToUri(["A", "A1", "7"])])
        {
            RegisterID = 7, RegisterName = "Mode", UserID = "A-07",
            Selections = new SelectionList([new Selection.BasicSelection(0, "Off"), new Selection.BasicSelection(1, "On"), new Selection.BasicSelection(2, "Auto")]),
            Value = 2, Default = 0, Attributes = RegisterAttributes.VisibleInDC | RegisterAttributes.UserAccess,
        };
        Q3DriveInfo info = new(new Q3DriveVersion("0312.07"), ControlMode.DC, 0);
        Q3MenuNode menu = new("Root", "", true, [new Q3MenuNode("A", "A", true, [])]);
        await ParWriter.SaveFileAsync(new Q3ParamMetadata(info), FileMetadataExtensions.New(), file, menu, [speed, mode], CancellationToken.None);
        file.Refresh();
        return file;
    }

    /// <summary>
    /// An unsigned DSP-method firmware package: its manifest and one plain firmware file.
    /// </summary>
    public static FileInfo WriteUnsignedPackage(byte[] firmware)
    {
        FileInfo file = new(TempPath("firmware.cff"));
        using ZipArchive zip = ZipFile.Open(file.FullName, ZipArchiveMode.Create);
        using (var manifest = new StreamWriter(zip.CreateEntry("manifest.json").Open(), Encoding.UTF8))
            manifest.Write("""
                {"Manifest_Version":0,"File_Info":"DSP update","Date":"2026-01-01","Product_Series":"QUATTRO",
                 "Product_Version":"0312.08","Allow_Downgrade":true,
                 "Firmware_Files":[{"File_Name":"dsp.bin","File_Security":{"Hash_Type":"SHA512","Hash":"","Enc":0},
                   "Flash_Method":{"$type":"Q3DSPMethod","DSP_Firmware_Update_ID":1,"DSP_CPU_ID":1}}]}
                """);
        using (var data = zip.CreateEntry("dsp.bin").Open())
            data.Write(firmware);
        return file;
    }
}
