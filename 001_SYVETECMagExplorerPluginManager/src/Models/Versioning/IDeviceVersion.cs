/*
 * Device firmware version as text and as major, minor and build numbers, with a development build
 * flag.
 */
namespace SYVETEC.MagExplorer.PluginManager.Models.Versioning
{
    public interface IDeviceVersion
    {
        bool DevelopmentBuild { get; }

        string Version { get; }

        uint Major { get; }

        uint Minor { get; }

        uint Build { get; }
    }
}
