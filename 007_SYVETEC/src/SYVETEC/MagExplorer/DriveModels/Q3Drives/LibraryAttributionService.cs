using SYVETEC.MagExplorer.PluginManager.ServiceContracts;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives;

/// <summary>
/// Has no fields and no constructor logic, so every instance, whether one is shared or several are
/// created, produces an identical sequence, and each enumeration keeps its own iterator state.
/// </summary>
internal class LibraryAttributionService : ILibraryAttributionService
{
	/// <inheritdoc />
	public IEnumerable<LicenseAttribution> GetLicenseAttributions()
	{
		#region Google Protobuf (BSD-3-Clause)

		// Because the method uses yield return, none of these objects exist until a caller starts
		// enumerating; each fresh enumeration restarts from this entry and builds new records and
		// Uri objects, and a caller that stops early, for example with First(), never builds the
		// entries after that point.
		yield return new LicenseAttribution(
			LibraryName: "Google.Protobuf",
			Version: "3.28.2",
			Copyright: "Copyright 2015, Google Inc.",
			LicenseId: "BSD-3-Clause",
			LicenseUrl: new Uri("https://licenses.nuget.org/BSD-3-Clause"));
		// A new Uri is parsed for every entry as it is yielded, so a malformed link string would
		// throw UriFormatException only when enumeration reaches that entry, not when the service
		// is created or the method is called.
		yield return new LicenseAttribution(
			LibraryName: "Google.Protobuf.Tools",
			Version: "3.28.2",
			Copyright: "Copyright 2015, Google Inc.",
			LicenseId: "",
			LicenseUrl: new Uri("https://github.com/protocolbuffers/protobuf/blob/main/LICENSE"));

		yield return new LicenseAttribution(
			LibraryName: "Grpc.Tools",
			Version: "2.66.0",
			Copyright: "Copyright 2018 The gRPC Authors",
			LicenseId: "Apache-2.0",
			LicenseUrl: new Uri("https://licenses.nuget.org/Apache-2.0"));
		
		#endregion

		#region FuzzySharp (MIT)

		yield return new LicenseAttribution(
			LibraryName: "FuzzySharp",
			Version: "2.0.2",
			Copyright: "",
			LicenseId: "MIT",
            LicenseUrl: new Uri("https://licenses.nuget.org/MIT"));

		#endregion

		#region Microsoft.Extensions (MIT License)

		// Named arguments bind each value by parameter name, so their order in the call does not
		// matter here.
		yield return new LicenseAttribution(
			LibraryName: "Microsoft.Extensions.Configuration",
			Version: "8.0.0",
			Copyright: "© Microsoft Corporation. All rights reserved.",
			LicenseId: "MIT",
			LicenseUrl: new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"Microsoft.Extensions.Configuration.Abstractions",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"Microsoft.Extensions.Configuration.Binder",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"Microsoft.Extensions.Configuration.CommandLine",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"Microsoft.Extensions.Configuration.EnvironmentVariables",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"Microsoft.Extensions.Configuration.FileExtensions",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"Microsoft.Extensions.Configuration.Json",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"Microsoft.Extensions.Configuration.UserSecrets",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		// Within this region entries follow ordinal name order, and nothing here sorts the
		// sequence, so this is the order a caller sees unless it sorts on its own.
		yield return new LicenseAttribution(
			"Microsoft.Extensions.DependencyInjection",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"Microsoft.Extensions.DependencyInjection.Abstractions",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"Microsoft.Extensions.Diagnostics",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"Microsoft.Extensions.Diagnostics.Abstractions",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"Microsoft.Extensions.FileProviders.Abstractions",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"Microsoft.Extensions.FileProviders.Physical",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"Microsoft.Extensions.FileSystemGlobbing",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"Microsoft.Extensions.Hosting",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"Microsoft.Extensions.Hosting.Abstractions",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"Microsoft.Extensions.Logging",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"Microsoft.Extensions.Logging.Abstractions",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"Microsoft.Extensions.Logging.Configuration",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"Microsoft.Extensions.Logging.Console",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"Microsoft.Extensions.Logging.Debug",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"Microsoft.Extensions.Logging.EventLog",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"Microsoft.Extensions.Logging.EventSource",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"Microsoft.Extensions.Options",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"Microsoft.Extensions.Options.ConfigurationExtensions",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"Microsoft.Extensions.Primitives",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));

		#endregion

		#region Microsoft.NETCore (Custom) @ https://go.microsoft.com/fwlink/?LinkId=329770

		// The Uri here is built from the same link the region heading names; only the Uri value
		// reaches callers, and the heading text is never part of the output.
		yield return new LicenseAttribution(
			"Microsoft.NETCore.Platforms",
			"1.1.1",
			"© Microsoft Corporation.  All rights reserved.",
			"",
			new Uri("http://go.microsoft.com/fwlink/?LinkId=329770"));
		// Versions are plain strings and nothing compares them with the packages the program
		// loads, so this list has to be edited by hand whenever a dependency's version changes.
		yield return new LicenseAttribution(
			"Microsoft.NETCore.Targets",
			"1.1.3",
			"© Microsoft Corporation.  All rights reserved.",
			"",
			new Uri("http://go.microsoft.com/fwlink/?LinkId=329770"));

		#endregion

		#region NLog (BSD 3-Clause)

		yield return new LicenseAttribution(
			"NLog",
			"5.3.4",
			"Copyright (c) 2004-2024 NLog Project - https://nlog-project.org/",
			"BSD-3-Clause",
			new Uri("https://licenses.nuget.org/BSD-3-Clause"));

		#endregion

		#region runtime.linux (MIT License)

		// The native serial-port packages appear once per runtime identifier, and nothing checks
		// the current operating system, so every platform receives all six entries in this region.
		yield return new LicenseAttribution(
			"runtime.linux-arm.runtime.native.System.IO.Ports",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"runtime.linux-arm64.runtime.native.System.IO.Ports",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"runtime.linux-x64.runtime.native.System.IO.Ports",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		// This runtime-independent package sits between the platform-specific ones because the
		// region keeps ordinal name order.
		yield return new LicenseAttribution(
			"runtime.native.System.IO.Ports",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"runtime.osx-arm64.runtime.native.System.IO.Ports",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"runtime.osx-x64.runtime.native.System.IO.Ports",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));

		#endregion

		#region System.CodeDom (MIT License)

		yield return new LicenseAttribution(
			"System.CodeDom",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));

		#endregion

		#region System.Diagnostics (MIT License)

		yield return new LicenseAttribution(
			"System.Diagnostics.DiagnosticSource",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		yield return new LicenseAttribution(
			"System.Diagnostics.EventLog",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));

		#endregion

		#region System.IO (MIT License)

		// Nothing removes duplicates: if a package were listed twice, for instance under two
		// regions, callers would receive both entries.
		yield return new LicenseAttribution(
			"System.IO.Ports",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));

		#endregion

		#region System.Management (MIT License)

		yield return new LicenseAttribution(
			"System.Management",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));

		#endregion

		#region System (Custom) @ https://go.microsoft.com/fwlink/?LinkId=329770

		// Like the two NETCore entries, this one points at the custom license link rather than a
		// license page for a standard identifier.
		yield return new LicenseAttribution(
			"System.Runtime",
			"4.3.1",
			"© Microsoft Corporation. All rights reserved.",
			"",
			new Uri("http://go.microsoft.com/fwlink/?LinkId=329770"));

		#endregion

		#region System.Text (MIT License)

		yield return new LicenseAttribution(
			"System.Text.Encodings.Web",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));
		// Final entry; after it the iterator ends, so one full enumeration yields 48
		// LicenseAttribution values.
		yield return new LicenseAttribution(
			"System.Text.Json",
			"8.0.0",
			"© Microsoft Corporation. All rights reserved.",
			"MIT",
			new Uri("https://licenses.nuget.org/MIT"));

		#endregion

	}
}
