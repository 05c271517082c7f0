/*
 * Keys for settings commands, parsed from text through SettingsKeysConverter.
 */
using SYVETEC.MagExplorer.Mage.Utilities;
using System.ComponentModel;

namespace SYVETEC.MagExplorer.Mage.Commands.SettingsCommands;

[TypeConverter(typeof(SettingsKeysConverter))]
public enum SettingsKeys
{
    None,
    License
}
