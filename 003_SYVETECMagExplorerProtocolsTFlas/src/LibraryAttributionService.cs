/*
 * Supplies license notices for third-party libraries through ILibraryAttributionService, as a
 * lazily produced sequence of LicenseAttribution records with one record per library name.
 * GetLicenseAttributions is an iterator, so nothing is built until a caller enumerates, and each
 * enumeration constructs every record and Uri afresh. The class has no fields. Repeated or
 * concurrent enumerations therefore produce the same 45 entries in the same fixed order:
 * alphabetical by library name, with case ignored.
 */
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;

namespace SYVETEC.MagExplorer.Protocols.TFlash;

/// <summary>
/// Needs no constructor arguments or injected services, so every instance returns identical output
/// and any number of instances can exist side by side.
/// </summary>
internal class LibraryAttributionService : ILibraryAttributionService
{
    /// <summary>
    /// Each yield return pauses the method until the caller asks for the next item. A caller that
    /// stops early, for example with First() or Take(3), never constructs the later records.
    /// ToList() or Count() runs all 45 blocks, and runs them again on every call because nothing is
    /// cached.
    /// </summary>
    public IEnumerable<LicenseAttribution> GetLicenseAttributions()
    {
        yield return new LicenseAttribution(
            LibraryName: "FuzzySharp",
            Version: "2.0.2",
            Copyright: "",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Configuration",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        // The Configuration.* entries run in alphabetical order of their last segment: the bare
        // name, then Abstractions, Binder, CommandLine, EnvironmentVariables, FileExtensions, Json
        // and UserSecrets.
        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Configuration.Abstractions",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Configuration.Binder",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Configuration.CommandLine",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Configuration.EnvironmentVariables",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Configuration.FileExtensions",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Configuration.Json",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Configuration.UserSecrets",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        // DependencyInjection sorts after every Configuration.* name, which is why it appears
        // here. A new Microsoft.Extensions package keeps the order only if it is inserted where
        // its full name falls, not appended at the end.
        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.DependencyInjection",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.DependencyInjection.Abstractions",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Diagnostics",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        // Within each Microsoft.Extensions family the bare name comes before its dotted
        // sub-packages, as with Diagnostics before Diagnostics.Abstractions, because the shorter
        // prefix sorts first.
        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Diagnostics.Abstractions",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.FileProviders.Abstractions",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.FileProviders.Physical",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        // FileSystemGlobbing follows FileProviders.Physical because names compare character by
        // character, and after the shared "File" prefix P precedes S.
        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.FileSystemGlobbing",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Hosting",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Hosting.Abstractions",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        // The Logging entries, including Logging.EventLog, are separate from
        // System.Diagnostics.EventLog further down; each package name is attributed on its own
        // even where names overlap.
        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Logging",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Logging.Abstractions",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Logging.Configuration",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Logging.Console",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Logging.Debug",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Logging.EventLog",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Logging.EventSource",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Options",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Options.ConfigurationExtensions",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        // Primitives is the last Microsoft.Extensions.* entry. The Microsoft.NETCore.* names sort
        // after it because the character following "Microsoft." is E in one and N in the other.
        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Primitives",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        // Microsoft.NETCore.Platforms, Microsoft.NETCore.Targets and System.Runtime are the only
        // entries with an empty LicenseId and a license Uri other than the NuGet license page.
        // Their versions, 1.1.1, 1.1.3 and 4.3.1, also differ from the 8.0.0 shared by most
        // entries, so a consumer grouping by LicenseId or Version sees them apart from the rest.
        yield return new LicenseAttribution(
            LibraryName: "Microsoft.NETCore.Platforms",
            Version: "1.1.1",
            Copyright: "© Microsoft Corporation.  All rights reserved.",
            LicenseId: "",
            LicenseUrl: new Uri("http://go.microsoft.com/fwlink/?LinkId=329770")
        );

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.NETCore.Targets",
            Version: "1.1.3",
            Copyright: "© Microsoft Corporation.  All rights reserved.",
            LicenseId: "",
            LicenseUrl: new Uri("http://go.microsoft.com/fwlink/?LinkId=329770")
        );

        // NLog carries the only BSD-3-Clause identifier, so across the list LicenseId takes
        // exactly three distinct values: MIT, BSD-3-Clause and the empty string.
        yield return new LicenseAttribution(
            LibraryName: "NLog",
            Version: "5.3.4",
            Copyright: "Copyright (c) 2004-2024 NLog Project - https://nlog-project.org/",
            LicenseId: "BSD-3-Clause",
            LicenseUrl: new Uri("https://licenses.nuget.org/BSD-3-Clause")
        );

        // Six runtime.* entries for System.IO.Ports native assets follow. Five name a platform
        // (linux-arm, linux-arm64, linux-x64, osx-arm64, osx-x64) and one,
        // runtime.native.System.IO.Ports, does not. They are listed in name order rather than
        // grouped by platform, which is why the one without a platform sits between the linux and
        // osx entries, since n falls between l and o.
        yield return new LicenseAttribution(
            LibraryName: "runtime.linux-arm.runtime.native.System.IO.Ports",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "runtime.linux-arm64.runtime.native.System.IO.Ports",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "runtime.linux-x64.runtime.native.System.IO.Ports",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "runtime.native.System.IO.Ports",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "runtime.osx-arm64.runtime.native.System.IO.Ports",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "runtime.osx-x64.runtime.native.System.IO.Ports",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        // The System.* entries close the list. They sort after the lowercase runtime.* names
        // because the order ignores case; an ordinal sort would place uppercase S before lowercase
        // r and put them first.
        yield return new LicenseAttribution(
            LibraryName: "System.CodeDom",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        // DiagnosticSource precedes EventLog because D sorts before E after the shared
        // System.Diagnostics prefix, and both precede System.IO.Ports.
        yield return new LicenseAttribution(
            LibraryName: "System.Diagnostics.DiagnosticSource",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "System.Diagnostics.EventLog",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        // System.IO.Ports has its own entry besides the six runtime.* packages above; the list
        // attributes each package name separately, whether or not the packages are related.
        yield return new LicenseAttribution(
            LibraryName: "System.IO.Ports",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "System.Management",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        yield return new LicenseAttribution(
            LibraryName: "System.Runtime",
            Version: "4.3.1",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "",
            LicenseUrl: new Uri("http://go.microsoft.com/fwlink/?LinkId=329770")
        );

        yield return new LicenseAttribution(
            LibraryName: "System.Text.Encodings.Web",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        // After this final yield return the method body ends, so the iterator reports no more
        // items after System.Text.Json. Enumerating again starts a new iterator that begins from
        // FuzzySharp.
        yield return new LicenseAttribution(
            LibraryName: "System.Text.Json",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );
    }
}
