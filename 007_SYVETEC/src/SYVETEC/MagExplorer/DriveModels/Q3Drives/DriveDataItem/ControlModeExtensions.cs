/*
 * Maps a raw drive value to a control mode: zero gives ICL from the induction lookup and PM from
 * the PM lookup, and any other value gives None.
 */
using ControlMode = Q3.DriveDataItem.ControlMode;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveDataItem;

internal static class ControlModeExtensions
{
    /// <summary>
    /// Induction = 0
    /// </summary>
    public static ControlMode GetControlModeForInductionValue(uint value) =>
        value == 0 ? ControlMode.ICL : ControlMode.None;
    /// <summary>
    /// PM = 0
    /// </summary>
    public static ControlMode GetControlModeForPMValue(uint value) =>
        value == 0 ? ControlMode.PM : ControlMode.None;
}
