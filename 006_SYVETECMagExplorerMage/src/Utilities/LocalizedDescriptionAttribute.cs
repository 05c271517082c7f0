/*
 * Looks up the description text by key in the CommandDescriptions resources when the attribute is
 * created; an unknown key throws ArgumentOutOfRangeException.
 */
using System.ComponentModel;

namespace SYVETEC.MagExplorer.Mage.Utilities;

internal class LocalizedDescriptionAttribute : DescriptionAttribute
{
    public string Key { get; init; }

    public LocalizedDescriptionAttribute(string key) : base(Resources.CommandDescriptions.ResourceManager.GetString(key) ?? throw new ArgumentOutOfRangeException(nameof(key)))
    {
        Key = key;
    }
}
