/*
 * Gathers the text a template writes into one StringBuilder that is created on first use, and
 * turns values into text with the invariant culture so the output does not depend on the machine's
 * locale.
 */
namespace SYVETEC.MagExplorer.PluginManager.Models.licenses;

using System.Globalization;
using System.Text;

/// <summary>
/// Base of the text templates: collects what the template writes.
/// </summary>
internal class LicenseBaseBase
{
    private StringBuilder? generationEnvironment;

    protected StringBuilder GenerationEnvironment
    {
        get => generationEnvironment ??= new StringBuilder();
        set => generationEnvironment = value;
    }

    public ToStringInstanceHelper ToStringHelper { get; } = new();

    public void Write(string textToAppend) => GenerationEnvironment.Append(textToAppend);

    public class ToStringInstanceHelper
    {
        /// <summary>
        /// A null object gives an empty string.
        /// </summary>
        public string ToStringWithCulture(object objectToConvert) =>
            Convert.ToString(objectToConvert, CultureInfo.InvariantCulture) ?? string.Empty;
    }
}
