/*
 * Property-change notifying class that declares no members of its own.
 */
namespace SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel
{
    using SYVETEC.MagExplorer.PluginManager.Models.Versioning;
    using SYVETEC.MagExplorer.Utilities.Utilities;

    public class PayloadSync : NotifyPropertyChanged
    {
    }
}
