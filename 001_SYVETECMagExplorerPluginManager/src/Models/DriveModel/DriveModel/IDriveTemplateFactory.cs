namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;

/// <summary>
/// The optional feature of a drive factory that makes drive templates; no factory offers it yet.
/// </summary>
public interface IDriveTemplateFactory
{
}
