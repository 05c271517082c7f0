using UtilitiesAttributionService = SYVETEC.MagExplorer.Utilities.LibraryAttributionService;

namespace SYVETEC.MagExplorer.PluginManager
{
    /// <summary>
    /// Adapts the Utilities attribution service to this plugin's contract by copying each field
    /// into a LicenseAttribution.
    /// </summary>
    internal class UtilitiesAttributeServiceWrapper : ServiceContracts.ILibraryAttributionService
    {
        /// <summary>
        /// A single static instance is shared by every wrapper instance.
        /// </summary>
        static readonly UtilitiesAttributionService libraryAttributionService = new UtilitiesAttributionService();
        public IEnumerable<ServiceContracts.LicenseAttribution> GetLicenseAttributions() => libraryAttributionService.GetLicenseAttributions().Select(x => new ServiceContracts.LicenseAttribution(x.LibraryName, x.LibraryVersion, x.Copyright, x.LicenseType, x.LicenseUrl));
    }
}
