/*
 * Immutable name and value pair with value equality, implementing IValuePanel.
 */
namespace SYVETEC.MagExplorer.PluginManager.Models.SlimDriveModel;

public record ValuePanel(string Name, string Value) : IValuePanel;
