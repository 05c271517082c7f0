using SYVETEC.MagExplorer.PluginManager.Models.licenses;
using System;

namespace SYVETEC.MagExplorer.PluginManager.ServiceContracts;

public class LicenseAttribution
{
    string libraryName;
    string libraryVersion;
    string copyright;
    string licenseType;
    Uri licenseUrl;
    public LicenseAttribution(string LibraryName, string Version, string Copyright, string LicenseId, Uri LicenseUrl)
    {
        this.libraryName = LibraryName;
        this.libraryVersion = Version;
        this.copyright = Copyright;
        this.licenseType = LicenseId;
        this.licenseUrl = LicenseUrl;
    }

    public string LibraryName => libraryName;
    public string LibraryVersion => libraryVersion;
    public string Copyright => copyright;
    public string LicenseType => licenseType;
    public Uri LicenseUrl => licenseUrl;

    /// <summary>
    /// When ForAttribution finds no license for this attribution, the caller gets an empty string
    /// instead of null.
    /// </summary>
    public string GetText()
    {
        if (ISoftwareLicense.ForAttribution(this) is { } license)
        {
            return license.TransformText();
        }
        return "";
    }
}
