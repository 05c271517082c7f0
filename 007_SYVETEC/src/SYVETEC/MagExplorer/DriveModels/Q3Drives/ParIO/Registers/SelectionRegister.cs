#nullable enable
namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO.Registers;

using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;

/// <summary>
/// Register which contains multiple predefined states.
/// </summary>
public record SelectionRegister(uint RegisterID, string RegisterName, string UserID, HashSet<Uri> Path, long Value, long Default, DriveDataItem.RegisterAttributes RegisterAttributes, SelectionList Selections)
: FileRegister(RegisterID, RegisterName, UserID, Path, Value, Default, RegisterAttributes);
