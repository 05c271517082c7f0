namespace SYVETEC.MagExplorer.Utilities;

public class LibraryAttributionService
{
    /// <summary>
    /// Returns all NuGet packages attribution. This should have been generated at compile-time.
    /// </summary>
    /// <returns>License Attributions</returns>
    public IEnumerable<LicenseAttribution> GetLicenseAttributions()
    {
        // Entries are listed by hand, so the name and version here must be updated whenever the
        // package reference changes.
        yield return new("NLog", "5.3.4", "Copyright (c) 2004-2024 NLog Project - https://nlog-project.org/", "BSD-3-Clause", new("https://licenses.nuget.org/BSD-3-Clause"));
    }

    public readonly record struct LicenseAttribution(string LibraryName, string LibraryVersion, string Copyright, string LicenseType, Uri LicenseUrl);
}
