using System;
using System.Collections.Generic;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;

namespace SYVETEC.MagExplorer.PluginManager;

/// <inheritdoc cref="ILibraryAttributionService" />
internal class LibraryAttributionService : ILibraryAttributionService
{
    /// <inheritdoc />
    public IEnumerable<LicenseAttribution> GetLicenseAttributions()
    {
        yield return new LicenseAttribution(LibraryName: "FuzzySharp", Version: "2.0.2", Copyright: "", LicenseId: "MIT", LicenseUrl: new Uri("https://licenses.nuget.org/MIT"));
        // Each new Uri is parsed when the iterator reaches its statement, not when
        // GetLicenseAttributions is called. A malformed link string would therefore throw
        // UriFormatException inside the consumer's enumeration loop.
        yield return new LicenseAttribution(LibraryName: "Microsoft.Extensions.FileSystemGlobbing", Version: "8.0.0", Copyright: "© Microsoft Corporation. All rights reserved.", LicenseId: "MIT", LicenseUrl: new Uri("https://licenses.nuget.org/MIT"));
        // Hosting sits among the single-line entries, while Hosting.Abstractions appears far below
        // in the multi-line group, so a search for a library should cover both parts of the list.
        yield return new LicenseAttribution(LibraryName: "Microsoft.Extensions.Hosting", Version: "8.0.0", Copyright: "© Microsoft Corporation. All rights reserved.", LicenseId: "MIT", LicenseUrl: new Uri("https://licenses.nuget.org/MIT"));
        // Version strings are plain text copied into the record, and nothing here checks them
        // against the assemblies actually loaded.
        yield return new LicenseAttribution(LibraryName: "SYstem.IO.Ports", Version: "8.0.0", Copyright: "© Microsoft Corporation. All rights reserved.", LicenseId: "MIT", LicenseUrl: new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution(LibraryName: "System.Management", Version: "8.0.0", Copyright: "© Microsoft Corporation. All rights reserved.", LicenseId: "MIT", LicenseUrl: new Uri("https://licenses.nuget.org/MIT"));
        // System.Runtime has an empty LicenseId and a link other than the shared MIT one, so a
        // consumer showing the identifier gets nothing and must rely on LicenseUrl.
        // Microsoft.NETCore.Platforms and Microsoft.NETCore.Targets further down follow the same
        // pattern.
        yield return new LicenseAttribution(LibraryName: "System.Runtime", Version: "4.3.1", Copyright: "© Microsoft Corporation. All rights reserved.", LicenseId: "", LicenseUrl: new Uri("http://go.microsoft.com/fwlink/?LinkId=329770"));

        // From here each record is written with one named argument per line. Named arguments bind
        // by parameter name, so reordering them would not change which field receives which value.
        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Configuration",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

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

        // The configuration family runs from Configuration through Configuration.UserSecrets, each
        // entry at 8.0.0 under MIT.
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

        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Hosting.Abstractions",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        // Seven logging entries follow, from Logging through Logging.EventSource, each at 8.0.0
        // under MIT.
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

        // Primitives closes the run of 8.0.0 entries with the Microsoft.Extensions prefix; the two
        // entries after it carry the older version numbers 1.1.1 and 1.1.3.
        yield return new LicenseAttribution(
            LibraryName: "Microsoft.Extensions.Primitives",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        // Like System.Runtime, this entry and the next have an empty LicenseId and share the same
        // non-MIT link.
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

        yield return new LicenseAttribution(
            LibraryName: "NLog",
            Version: "5.3.4",
            Copyright: "Copyright (c) 2004-2024 NLog Project - https://nlog-project.org/",
            LicenseId: "BSD-3-Clause",
            LicenseUrl: new Uri("https://licenses.nuget.org/BSD-3-Clause")
        );

        // Six runtime.* entries list the native System.IO.Ports packages per operating system and
        // architecture. They sort after NLog because the ordering ignores case.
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

        // runtime.native.System.IO.Ports is the one entry of this group with no platform in its
        // name, and it sits between the linux and osx names because of the name ordering.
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

        // The remaining System.* entries close the list, still in name order.
        yield return new LicenseAttribution(
            LibraryName: "System.CodeDom",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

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

        yield return new LicenseAttribution(
            LibraryName: "System.Text.Encodings.Web",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );

        // This is the last record: after it the iterator finishes, so one full enumeration yields
        // 45 items.
        yield return new LicenseAttribution(
            LibraryName: "System.Text.Json",
            Version: "8.0.0",
            Copyright: "© Microsoft Corporation. All rights reserved.",
            LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT")
        );
    }
}
