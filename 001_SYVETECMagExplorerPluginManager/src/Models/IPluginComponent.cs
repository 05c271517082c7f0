/*
 * Gives each plugin component its application metadata.
 */
namespace SYVETEC.MagExplorer.PluginManager.Models
{
    public interface IPluginComponent
    {
        ApplicationMetadata PluginComponent { get; }
    }
}
