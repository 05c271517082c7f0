namespace SYVETEC.MagExplorer.PluginManager.Models.ProtocolModel;

/// <summary>
/// A protocol a device is talked to with.
/// </summary>
public interface IComProtocolService
{
}
