/*
 * Supplies the fixed list of third-party package license notices, one LicenseAttribution per
 * package. An iterator produces the list lazily, so entries are built only while a caller
 * enumerates them and are built again on every new enumeration.
 */
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;

namespace SYVETEC.MagExplorer.Core;

/// <summary>
/// Because the class is internal, code outside this assembly reaches it only through the
/// ILibraryAttributionService contract it implements.
/// </summary>
internal class LibraryAttributionService : ILibraryAttributionService
{
    public IEnumerable<LicenseAttribution> GetLicenseAttributions()
    {
        // Each new Uri parses its string only when enumeration reaches that item, so a malformed
        // address would throw UriFormatException partway through the list instead of when the
        // method is called.
        yield return new LicenseAttribution("Google.Protobuf", "3.28.2", "Copyright 2015, Google Inc.", "BSD-3-Clause", new Uri("https://licenses.nuget.org/BSD-3-Clause"));
        // The license identifier is an empty string here, so the Uri is the only pointer to the
        // terms; a display that shows only the identifier would show nothing for this entry.
        yield return new LicenseAttribution("Google.Protobuf.Tools", "3.28.2", "Copyright 2015, Google Inc.", "", new Uri("https://github.com/protocolbuffers/protobuf/blob/main/LICENSE"));
        yield return new LicenseAttribution("Grpc.Tools", "2.66.0", "Copyright 2018 The gRPC Authors", "Apache-2.0", new Uri("https://licenses.nuget.org/Apache-2.0"));
        yield return new LicenseAttribution("Microsoft.Extensions.Options", "8.0.2", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.NET.ILLink.Tasks", "8.0.11", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("NLog.Extensions.Logging", "5.3.14", "Copyright (c) 2004-2024 NLog Project - https://nlog-project.org/", "BSD-2-Clause", new Uri("https://licenses.nuget.org/BSD-2-Clause"));
        yield return new LicenseAttribution("FuzzySharp", "2.0.2", "", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.Extensions.Configuration", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.Extensions.Configuration.Abstractions", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.Extensions.Configuration.Binder", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.Extensions.Configuration.CommandLine", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.Extensions.Configuration.EnvironmentVariables", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.Extensions.Configuration.FileExtensions", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.Extensions.Configuration.Json", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.Extensions.Configuration.UserSecrets", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.Extensions.DependencyInjection", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.Extensions.DependencyInjection.Abstractions", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.Extensions.Diagnostics", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.Extensions.Diagnostics.Abstractions", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.Extensions.FileProviders.Abstractions", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.Extensions.FileProviders.Physical", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.Extensions.FileSystemGlobbing", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.Extensions.Hosting", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.Extensions.Hosting.Abstractions", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.Extensions.Logging", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.Extensions.Logging.Abstractions", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.Extensions.Logging.Configuration", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.Extensions.Logging.Console", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.Extensions.Logging.Debug", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.Extensions.Logging.EventLog", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.Extensions.Logging.EventSource", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.Extensions.Options.ConfigurationExtensions", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.Extensions.Primitives", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("Microsoft.NETCore.Platforms", "1.1.1", "© Microsoft Corporation.  All rights reserved.", "", new Uri("http://go.microsoft.com/fwlink/?LinkId=329770"));
        yield return new LicenseAttribution("Microsoft.NETCore.Targets", "1.1.3", "© Microsoft Corporation.  All rights reserved.", "", new Uri("http://go.microsoft.com/fwlink/?LinkId=329770"));
        yield return new LicenseAttribution("NLog", "5.3.4", "Copyright (c) 2004-2024 NLog Project - https://nlog-project.org/", "BSD-3-Clause", new Uri("https://licenses.nuget.org/BSD-3-Clause"));
        // These six entries cover the serial-port native runtime packages: five carry a platform
        // in their id, plus the shared runtime.native package. All have the same version and
        // license as System.IO.Ports.
        yield return new LicenseAttribution("runtime.linux-arm.runtime.native.System.IO.Ports", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("runtime.linux-arm64.runtime.native.System.IO.Ports", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("runtime.linux-x64.runtime.native.System.IO.Ports", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("runtime.native.System.IO.Ports", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("runtime.osx-arm64.runtime.native.System.IO.Ports", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("runtime.osx-x64.runtime.native.System.IO.Ports", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("System.CodeDom", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("System.Diagnostics.DiagnosticSource", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("System.Diagnostics.EventLog", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("System.IO.Ports", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        yield return new LicenseAttribution("System.Management", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        // Another entry with an empty license identifier, like the two NETCore entries above.
        yield return new LicenseAttribution("System.Runtime", "4.3.1", "© Microsoft Corporation. All rights reserved.", "", new Uri("http://go.microsoft.com/fwlink/?LinkId=329770"));
        yield return new LicenseAttribution("System.Text.Encodings.Web", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
        // This is the last entry; once it is yielded the iterator finishes, so a full enumeration
        // produces these fifty items.
        yield return new LicenseAttribution("System.Text.Json", "8.0.0", "© Microsoft Corporation. All rights reserved.", "MIT", new Uri("https://licenses.nuget.org/MIT"));
    }
}
