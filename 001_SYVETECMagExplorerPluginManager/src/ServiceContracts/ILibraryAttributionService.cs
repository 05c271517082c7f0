/*
 * A plugin's attribution service lists its license attributions, while the root service returns
 * software licenses. The two interfaces return different element types, LicenseAttribution and
 * ISoftwareLicense.
 */
using SYVETEC.MagExplorer.PluginManager.Models;
using SYVETEC.MagExplorer.PluginManager.Models.licenses;

namespace SYVETEC.MagExplorer.PluginManager.ServiceContracts
{
#nullable enable

    public interface ILibraryAttributionService
    {
        /// <summary>
        /// Gets the license attributions available in this plugin.
        /// </summary>
        IEnumerable<LicenseAttribution> GetLicenseAttributions();
    }

    public interface IRootLibraryAttributionService
    {
        IEnumerable<ISoftwareLicense> GetLicenseAttributions();
    }
}
