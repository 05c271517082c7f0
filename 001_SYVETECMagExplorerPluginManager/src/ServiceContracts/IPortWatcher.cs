namespace SYVETEC.MagExplorer.PluginManager.ServiceContracts;

/// <summary>
/// A service that watches for ports coming and going.
/// </summary>
public interface IPortWatcher
{
}
