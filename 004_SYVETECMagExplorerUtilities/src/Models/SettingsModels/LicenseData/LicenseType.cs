/*
 * License kinds; None is first, so it is the default value, zero.
 */
namespace SYVETEC.MagExplorer.Utilities.Models.SettingsModels.LicenseData;
public enum LicenseType
{
    None,
    SYVETEC,
    Standard

}
