/*
 * A dashboard entry for one register id that shows placeholder text for both its value and its
 * name until a register is attached. The service attaches the register by creating a new copy with
 * with.
 */
using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveDataItem;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel;
using SYVETEC.MagExplorer.PluginManager.Models.SlimDriveModel;
using SYVETEC.MagExplorer.Resources;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.Dashboard;

internal record Q3ValuePanel(uint RegisterID, Register? Register = null) : IValuePanel
{
    /// <summary>
    /// The special-register value is converted to uint and used as the register id, with no
    /// register attached.
    /// </summary>
    internal Q3ValuePanel(SpecialRegisters sr) : this((uint)sr){}

    public string Value => Register?.StringValue ?? MagExplorer.Resources.Resources.Shared.PlaceholderText;

    public string Name => Register?.RegisterName ?? MagExplorer.Resources.Resources.Shared.PlaceholderText;
}
