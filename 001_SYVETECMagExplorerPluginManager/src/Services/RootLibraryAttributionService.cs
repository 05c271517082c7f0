/*
 * Merges the license attributions of every injected attribution service into one sequence of
 * license texts.
 */
using SYVETEC.MagExplorer.PluginManager.Models;
using SYVETEC.MagExplorer.PluginManager.Models.licenses;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace SYVETEC.MagExplorer.PluginManager.Services;

internal class RootLibraryAttributionService : IRootLibraryAttributionService
{
    readonly IReadOnlyList<ILibraryAttributionService> LibraryAttributionServices;
    public RootLibraryAttributionService(IEnumerable<ILibraryAttributionService> libraryAttributionServices)
    {
        // The services are copied once here, so the source enumerable is enumerated only at
        // construction.
        LibraryAttributionServices = [.. libraryAttributionServices];
    }

    /// <summary>
    /// Distinct runs on the raw attributions before mapping, and OfType drops attributions for
    /// which ForAttribution returns null.
    /// </summary>
    public IEnumerable<ISoftwareLicense> GetLicenseAttributions() => LibraryAttributionServices
        .SelectMany(x => x.GetLicenseAttributions())
        .Distinct()
        .Select(ISoftwareLicense.ForAttribution)
        .OfType<ISoftwareLicense>();
}
