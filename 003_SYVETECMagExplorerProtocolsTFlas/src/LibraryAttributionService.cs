using SYVETEC.MagExplorer.PluginManager.ServiceContracts;

namespace SYVETEC.MagExplorer.Protocols.TFlash;

/// <summary>
/// Lists the third-party packages this plugin ships, for the host's licence display. Entries are
/// written by hand, so any package added, removed or upgraded must be changed here as well, or the
/// displayed list no longer matches what is shipped.
/// </summary>
internal class LibraryAttributionService : ILibraryAttributionService
{
    /// <summary>
    /// This is an iterator: nothing runs until the caller enumerates it, and every enumeration
    /// builds fresh LicenseAttribution objects and Uri instances. Callers that read the list more
    /// than once pay that cost each time, and object identity is never preserved between passes.
    /// The entries come out in the order written, which is alphabetical by package name; keep that
    /// order when inserting so the displayed list stays sorted.
    /// </summary>
    public IEnumerable<LicenseAttribution> GetLicenseAttributions()
    {
        yield return new LicenseAttribution(
            LibraryName: "FuzzySharp",
            VersionNumber: "2.0.2",
            Copyright: "",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Configuration",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Configuration.Abstractions",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Configuration.Binder",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Configuration.CommandLine",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Configuration.EnvironmentVariables",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Configuration.FileExtensions",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Configuration.Json",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Configuration.UserSecrets",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        // The dependency injection packages are listed alongside configuration, logging and
        // hosting because they are shipped with the plugin, not because this class uses them
        // itself.
        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.DependencyInjection",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.DependencyInjection.Abstractions",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Diagnostics",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Diagnostics.Abstractions",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.FileProviders.Abstractions",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.FileProviders.Physical",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.FileSystemGlobbing",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Hosting",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Hosting.Abstractions",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Logging",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Logging.Abstractions",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Logging.Configuration",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Logging.Console",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Logging.Debug",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Logging.EventLog",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Logging.EventSource",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Options",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Options.ConfigurationExtensions",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Primitives",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.NETCore.Platforms",
            VersionNumber: "1.1.1",
            Copyright: "© Microsoft Corporation.  All rights reserved.",
            LicenseType: "",
            LicenseUri: new Uri("http://go.microsoft.com/fwlink/?LinkId=329770")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.NETCore.Targets",
            VersionNumber: "1.1.3",
            Copyright: "© Microsoft Corporation.  All rights reserved.",
            LicenseType: "",
            LicenseUri: new Uri("http://go.microsoft.com/fwlink/?LinkId=329770")
        );

        yield return new LicenseAttribution(
            LibraryName: "NLog",
            VersionNumber: "5.3.4",
            Copyright: "Copyright (c) 2004-2024 NLog Project - https://nlog-project.org/",
            LicenseType: "BSD-3-Clause",
            LicenseUri: new Uri("https://licenses.nuget.org/BSD-3-Clause")
        );

        // The serial port support ships one native runtime package for each operating system and
        // CPU target. Each of them needs its own attribution entry, even though their licence data
        // is the same as the managed System.IO.Ports entry.
        yield return new LicenseAttribution(
            LibraryName: "runtime.linux-arm.runtime.native.System.IO.Ports",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "runtime.linux-arm64.runtime.native.System.IO.Ports",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "runtime.linux-x64.runtime.native.System.IO.Ports",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        // This is the shared native package that the platform-specific entries around it belong
        // to. Keep it in the list together with them.
        yield return new LicenseAttribution(
            LibraryName: "runtime.native.System.IO.Ports",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "runtime.osx-arm64.runtime.native.System.IO.Ports",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "runtime.osx-x64.runtime.native.System.IO.Ports",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "System.CodeDom",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "System.Diagnostics.DiagnosticSource",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "System.Diagnostics.EventLog",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "System.IO.Ports",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "System.Management",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        // This is an older package line with an empty LicenseType and the same general licence Uri
        // as the platform packages above.
        yield return new LicenseAttribution(
            LibraryName: "System.Runtime",
            VersionNumber: "4.3.1",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "",
            LicenseUri: new Uri("http://go.microsoft.com/fwlink/?LinkId=329770")
        );

        yield return new LicenseAttribution(
            LibraryName: "System.Text.Encodings.Web",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "System.Text.Json",
            VersionNumber: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseType: "MIT",
            LicenseUri: new Uri("https://licenses.nuget.org/MIT")
        );
    }
}
