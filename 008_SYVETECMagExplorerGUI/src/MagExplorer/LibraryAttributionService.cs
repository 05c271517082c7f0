using System;
using System.Collections.Generic;

using SYVETEC.MagExplorer.PluginManager.ServiceContracts;

namespace MagExplorer;

/// <summary>
/// Internal, so code outside this assembly reaches it only through ILibraryAttributionService. It
/// has no fields and no constructor logic, so every instance yields equal sequences.
/// </summary>
internal class LibraryAttributionService : ILibraryAttributionService
{
    /// <summary>
    /// Returns a lazily evaluated sequence: the caller gets an enumerator at once, and each entry
    /// is built only when MoveNext reaches its yield. Enumerating twice, for example LINQ Count
    /// followed by a foreach, builds every object twice and produces separate instances with equal
    /// values. Callers that compare by reference or need one snapshot should call ToList once.
    /// Stopping early, as First or Take do, skips building the entries that remain. A Uri string
    /// that fails to parse would throw UriFormatException at that entry, after the earlier entries
    /// had already been handed out.
    /// </summary>
    public IEnumerable<LicenseAttribution> GetLicenseAttributions()
    {
        yield return new LicenseAttribution(
            "Avalonia",
            "11.1.3",
            "Copyright 2013-2024 © The AvaloniaUI Project",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Avalonia.Controls.DataGrid",
            "11.1.3",
            "Copyright 2013-2024 © The AvaloniaUI Project",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Avalonia.Controls.ItemsRepeater",
            "11.1.3",
            "Copyright 2013-2024 © The AvaloniaUI Project",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        // The license identifier is an empty string and the Uri is null, so consumers must handle
        // both before they build a link or label. Its version also differs from the other Avalonia
        // entries in this run, which shows that versions are recorded per package, not per family.
        yield return new LicenseAttribution(
            "Avalonia.Controls.TreeDataGrid",
            "11.0.10",
            "Copyright © AvaloniaUI 2023",
            "",
            null
        );
        // Same values as the first Avalonia entry apart from the name; nothing links the two, so a
        // mismatch between them would pass unnoticed.
        yield return new LicenseAttribution(
            "Avalonia.Desktop",
            "11.1.3",
            "Copyright 2013-2024 © The AvaloniaUI Project",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Avalonia.Diagnostics",
            "11.1.3",
            "Copyright 2013-2024 © The AvaloniaUI Project",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Avalonia.Fonts.Inter",
            "11.1.3",
            "Copyright 2013-2024 © The AvaloniaUI Project",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Avalonia.HtmlRenderer",
            "11.0.0",
            "Copyright 2022 © The AvaloniaUI Project",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Avalonia.Themes.Fluent",
            "11.1.3",
            "Copyright 2013-2024 © The AvaloniaUI Project",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "CommunityToolkit.Mvvm",
            "8.3.2",
            "(c) .NET Foundation and Contributors. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "DialogHost.Avalonia",
            "0.8.1",
            "",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        // The version has a pre-release suffix. Because versions are plain strings, nothing here
        // orders or compares them, and a plain text sort would not follow semantic-version rules.
        yield return new LicenseAttribution(
            "LiveChartsCore.SkiaSharpView.Avalonia",
            "2.0.0-rc2",
            "",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        // A four-part version is stored exactly as written, the same as three-part ones, since the
        // field is not interpreted.
        yield return new LicenseAttribution(
            "MessageBox.Avalonia",
            "3.1.6.13",
            "",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        // Not every entry is MIT: this one has a BSD-2-Clause identifier and the matching Uri.
        // Consumers must read the license of each entry rather than assume one license for the
        // whole list.
        yield return new LicenseAttribution(
            "NLog.Extensions.Logging",
            "5.3.14",
            "Copyright (c) 2004-2024 NLog Project - https://nlog-project.org/",
            "BSD-2-Clause",
            new Uri("https://licenses.nuget.org/BSD-2-Clause")
        );
        yield return new LicenseAttribution(
            "Spectre.Console.Cli",
            "0.49.2-preview.0.7",
            "Patrik Svensson, Phil Scott, Nils Andresen, Cédric Luthi, Frank Ray",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Avalonia.Angle.Windows.Natives",
            "2.1.22045.20230930",
            "Copyright 2013-2023 © The AvaloniaUI Project",
            "LICENSE",
            new Uri("https://aka.ms/deprecateLicenseUrl")
        );
        yield return new LicenseAttribution(
            "Avalonia.AvaloniaEdit",
            "11.0.0",
            "",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Avalonia.BuildServices",
            "0.0.29",
            "",
            "",
            null
        );
        yield return new LicenseAttribution(
            "Avalonia.Controls.ColorPicker",
            "11.1.3",
            "Copyright 2013-2024 © The AvaloniaUI Project",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Avalonia.FreeDesktop",
            "11.1.3",
            "Copyright 2013-2024 © The AvaloniaUI Project",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Avalonia.Native",
            "11.1.3",
            "Copyright 2013-2024 © The AvaloniaUI Project",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Avalonia.Remote.Protocol",
            "11.1.3",
            "Copyright 2013-2024 © The AvaloniaUI Project",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Avalonia.Skia",
            "11.1.3",
            "Copyright 2013-2024 © The AvaloniaUI Project",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Avalonia.Svg",
            "11.0.0",
            "Copyright © Wiesław Šoltés 2023",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Avalonia.Themes.Simple",
            "11.1.3",
            "Copyright 2013-2024 © The AvaloniaUI Project",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Avalonia.Win32",
            "11.1.3",
            "Copyright 2013-2024 © The AvaloniaUI Project",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Avalonia.X11",
            "11.1.3",
            "Copyright 2013-2024 © The AvaloniaUI Project",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "ColorTextBlock.Avalonia",
            "11.0.2",
            "Copyright (c) 2020 whistyun",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        // Again only the name and version are filled in. A filter on the license identifier
        // matches this entry only when it looks for the empty string.
        yield return new LicenseAttribution(
            "ExCSS",
            "4.1.4",
            "",
            "",
            null
        );
        yield return new LicenseAttribution(
            "Fizzler",
            "1.2.1",
            "Copyright © 2009 Atif Aziz, Colin Ramsay. All rights reserved. Portions Copyright © 2008 Novell, Inc.",
            "COPYING.txt",
            new Uri("https://aka.ms/deprecateLicenseUrl")
        );
        yield return new LicenseAttribution(
            "FuzzySharp",
            "2.0.2",
            "",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        // Carries a BSD-3-Clause identifier with its matching Uri, a third license kind besides
        // MIT and BSD-2-Clause.
        yield return new LicenseAttribution(
            "Google.Protobuf",
            "3.28.2",
            "Copyright 2015, Google Inc.",
            "BSD-3-Clause",
            new Uri("https://licenses.nuget.org/BSD-3-Clause")
        );
        // Same package family and version as the entry before, yet the identifier is empty and the
        // Uri points at a repository page. Entries are not derived from one another, so a change
        // to one does not carry over to its sibling.
        yield return new LicenseAttribution(
            "Google.Protobuf.Tools",
            "3.28.2",
            "Copyright 2015, Google Inc.",
            "",
            new Uri("https://github.com/protocolbuffers/protobuf/blob/main/LICENSE")
        );
        // An empty identifier with a non-null Uri. Unlike the rows that pair an empty identifier
        // with null, this one still gives a link to follow, so code must check the Uri for null
        // separately from the identifier.
        yield return new LicenseAttribution(
            "HarfBuzzSharp",
            "7.3.0.2",
            "© Microsoft Corporation. All rights reserved.",
            "",
            new Uri("https://go.microsoft.com/fwlink/?linkid=868514")
        );
        // Each platform's native-asset package gets its own entry, identical apart from the name.
        // All five HarfBuzzSharp rows must be updated together when the version changes.
        yield return new LicenseAttribution(
            "HarfBuzzSharp.NativeAssets.Linux",
            "7.3.0.2",
            "© Microsoft Corporation. All rights reserved.",
            "",
            new Uri("https://go.microsoft.com/fwlink/?linkid=868514")
        );
        yield return new LicenseAttribution(
            "HarfBuzzSharp.NativeAssets.macOS",
            "7.3.0.2",
            "© Microsoft Corporation. All rights reserved.",
            "",
            new Uri("https://go.microsoft.com/fwlink/?linkid=868514")
        );
        yield return new LicenseAttribution(
            "HarfBuzzSharp.NativeAssets.WebAssembly",
            "7.3.0.2",
            "© Microsoft Corporation. All rights reserved.",
            "",
            new Uri("https://go.microsoft.com/fwlink/?linkid=868514")
        );
        yield return new LicenseAttribution(
            "HarfBuzzSharp.NativeAssets.Win32",
            "7.3.0.2",
            "© Microsoft Corporation. All rights reserved.",
            "",
            new Uri("https://go.microsoft.com/fwlink/?linkid=868514")
        );
        // Another empty identifier paired with a link to a repository license page, rather than a
        // license-index page.
        yield return new LicenseAttribution(
            "HtmlAgilityPack",
            "1.11.42",
            "Copyright © ZZZ Projects Inc.",
            "",
            new Uri("https://github.com/zzzprojects/html-agility-pack/blob/master/LICENSE")
        );
        // The LiveChartsCore rows share one pre-release version with the Avalonia-specific
        // LiveChartsCore entry in the first run, and each must be kept in step by hand.
        yield return new LicenseAttribution(
            "LiveChartsCore",
            "2.0.0-rc2",
            "",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "LiveChartsCore.SkiaSharpView",
            "2.0.0-rc2",
            "",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Markdown.Avalonia",
            "11.0.2",
            "Copyright (c) 2010 Bevan Arps, 2020 whistyun",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Markdown.Avalonia.Html",
            "11.0.2",
            "© Simon Baynes 2013; whistyun 2023",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Markdown.Avalonia.Svg",
            "11.0.2",
            "Copyright (c) 2023 grifsun, whistyun",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Markdown.Avalonia.SyntaxHigh",
            "11.0.2",
            "Copyright (c) 2021 whistyun",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Markdown.Avalonia.Tight",
            "11.0.2",
            "Copyright (c) 2010 Bevan Arps, 2020 whistyun",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "MicroCom.Runtime",
            "0.11.0",
            "Copyright 2021 © Nikita Tsukanov",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Microsoft.Extensions.Configuration",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Microsoft.Extensions.Configuration.Abstractions",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Microsoft.Extensions.Configuration.Binder",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Microsoft.Extensions.Configuration.CommandLine",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Microsoft.Extensions.Configuration.EnvironmentVariables",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Microsoft.Extensions.Configuration.FileExtensions",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Microsoft.Extensions.Configuration.Json",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Microsoft.Extensions.Configuration.UserSecrets",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Microsoft.Extensions.DependencyInjection",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Microsoft.Extensions.DependencyInjection.Abstractions",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Microsoft.Extensions.Diagnostics",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Microsoft.Extensions.Diagnostics.Abstractions",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Microsoft.Extensions.FileProviders.Abstractions",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Microsoft.Extensions.FileProviders.Physical",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Microsoft.Extensions.FileSystemGlobbing",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Microsoft.Extensions.Hosting",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Microsoft.Extensions.Hosting.Abstractions",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Microsoft.Extensions.Logging",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Microsoft.Extensions.Logging.Abstractions",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Microsoft.Extensions.Logging.Configuration",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Microsoft.Extensions.Logging.Console",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Microsoft.Extensions.Logging.Debug",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Microsoft.Extensions.Logging.EventLog",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Microsoft.Extensions.Logging.EventSource",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        // Its version differs from the neighbouring Microsoft.Extensions entries, so keep it
        // separate when updating the family.
        yield return new LicenseAttribution(
            "Microsoft.Extensions.Options",
            "8.0.2",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Microsoft.Extensions.Options.ConfigurationExtensions",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Microsoft.Extensions.Primitives",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Microsoft.NETCore.Platforms",
            "1.1.1",
            "© Microsoft Corporation.  All rights reserved.",
            "",
            new Uri("http://go.microsoft.com/fwlink/?LinkId=329770")
        );
        yield return new LicenseAttribution(
            "Microsoft.NETCore.Targets",
            "1.1.3",
            "© Microsoft Corporation.  All rights reserved.",
            "",
            new Uri("http://go.microsoft.com/fwlink/?LinkId=329770")
        );
        // This version differs from the NLog.Extensions.Logging entry in the first run, and the
        // license is BSD-3-Clause rather than BSD-2-Clause. Related packages are recorded
        // independently.
        yield return new LicenseAttribution(
            "NLog",
            "5.3.4",
            "Copyright (c) 2004-2024 NLog Project - https://nlog-project.org/",
            "BSD-3-Clause",
            new Uri("https://licenses.nuget.org/BSD-3-Clause")
        );
        // One entry per runtime-specific native package, all at the same version. The
        // runtime.native entry without a platform prefix sits among them only because of the
        // alphabetical order of this run.
        yield return new LicenseAttribution(
            "runtime.linux-arm.runtime.native.System.IO.Ports",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "runtime.linux-arm64.runtime.native.System.IO.Ports",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "runtime.linux-x64.runtime.native.System.IO.Ports",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "runtime.native.System.IO.Ports",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "runtime.osx-arm64.runtime.native.System.IO.Ports",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "runtime.osx-x64.runtime.native.System.IO.Ports",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "ShimSkiaSharp",
            "1.0.0",
            "Copyright © Wiesław Šoltés 2023",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        // The SkiaSharp rows use an empty identifier with a non-null Uri, like the HarfBuzzSharp
        // rows.
        yield return new LicenseAttribution(
            "SkiaSharp",
            "2.88.8",
            "© Microsoft Corporation. All rights reserved.",
            "",
            new Uri("https://go.microsoft.com/fwlink/?linkid=868514")
        );
        // Records a different patch version from the other SkiaSharp rows around it, so a shared
        // version must not be assumed for this family either.
        yield return new LicenseAttribution(
            "SkiaSharp.HarfBuzz",
            "2.88.6",
            "© Microsoft Corporation. All rights reserved.",
            "",
            new Uri("https://go.microsoft.com/fwlink/?linkid=868514")
        );
        yield return new LicenseAttribution(
            "SkiaSharp.NativeAssets.Linux",
            "2.88.8",
            "© Microsoft Corporation. All rights reserved.",
            "",
            new Uri("https://go.microsoft.com/fwlink/?linkid=868514")
        );
        yield return new LicenseAttribution(
            "SkiaSharp.NativeAssets.macOS",
            "2.88.8",
            "© Microsoft Corporation. All rights reserved.",
            "",
            new Uri("https://go.microsoft.com/fwlink/?linkid=868514")
        );
        yield return new LicenseAttribution(
            "SkiaSharp.NativeAssets.WebAssembly",
            "2.88.8",
            "© Microsoft Corporation. All rights reserved.",
            "",
            new Uri("https://go.microsoft.com/fwlink/?linkid=868514")
        );
        yield return new LicenseAttribution(
            "SkiaSharp.NativeAssets.Win32",
            "2.88.8",
            "© Microsoft Corporation. All rights reserved.",
            "",
            new Uri("https://go.microsoft.com/fwlink/?linkid=868514")
        );
        yield return new LicenseAttribution(
            "Spectre.Console",
            "0.49.2-preview.0.7",
            "Patrik Svensson, Phil Scott, Nils Andresen, Cédric Luthi, Frank Ray",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "Svg.Custom",
            "1.0.0",
            "Copyright © Wiesław Šoltés 2023",
            "MS-PL",
            new Uri("https://licenses.nuget.org/MS-PL")
        );
        yield return new LicenseAttribution(
            "Svg.Model",
            "1.0.0",
            "Copyright © Wiesław Šoltés 2023",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "System.CodeDom",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        // The older System entries pair an empty identifier with an http link, not https. The Uri
        // keeps the scheme as written, so a consumer that opens links gets exactly that scheme.
        yield return new LicenseAttribution(
            "System.Collections",
            "4.3.0",
            "© Microsoft Corporation.  All rights reserved.",
            "",
            new Uri("http://go.microsoft.com/fwlink/?LinkId=329770")
        );
        // Empty identifier with a repository license link, the same pattern as the other System
        // entries that use this link instead of the http redirect.
        yield return new LicenseAttribution(
            "System.Collections.Immutable",
            "1.6.0",
            "© Microsoft Corporation. All rights reserved.",
            "",
            new Uri("https://github.com/dotnet/corefx/blob/master/LICENSE.TXT")
        );
        yield return new LicenseAttribution(
            "System.Diagnostics.Debug",
            "4.3.0",
            "© Microsoft Corporation.  All rights reserved.",
            "",
            new Uri("http://go.microsoft.com/fwlink/?LinkId=329770")
        );
        yield return new LicenseAttribution(
            "System.Diagnostics.DiagnosticSource",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "System.Diagnostics.EventLog",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "System.Globalization",
            "4.3.0",
            "© Microsoft Corporation.  All rights reserved.",
            "",
            new Uri("http://go.microsoft.com/fwlink/?LinkId=329770")
        );
        yield return new LicenseAttribution(
            "System.IO",
            "4.3.0",
            "© Microsoft Corporation.  All rights reserved.",
            "",
            new Uri("http://go.microsoft.com/fwlink/?LinkId=329770")
        );
        // The version differs from the System packages around it. Each System row carries its own
        // version, whatever its namespace prefix.
        yield return new LicenseAttribution(
            "System.IO.Pipelines",
            "6.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "System.IO.Ports",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "System.Management",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "System.Memory",
            "4.5.4",
            "© Microsoft Corporation. All rights reserved.",
            "",
            new Uri("https://github.com/dotnet/corefx/blob/master/LICENSE.TXT")
        );
        yield return new LicenseAttribution(
            "System.Numerics.Vectors",
            "4.5.0",
            "© Microsoft Corporation.  All rights reserved.",
            "",
            new Uri("https://github.com/dotnet/corefx/blob/master/LICENSE.TXT")
        );
        yield return new LicenseAttribution(
            "System.ObjectModel",
            "4.3.0",
            "© Microsoft Corporation.  All rights reserved.",
            "",
            new Uri("http://go.microsoft.com/fwlink/?LinkId=329770")
        );
        yield return new LicenseAttribution(
            "System.Reactive",
            "5.0.0",
            "Copyright (c) .NET Foundation and Contributors.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "System.Reflection",
            "4.3.0",
            "© Microsoft Corporation.  All rights reserved.",
            "",
            new Uri("http://go.microsoft.com/fwlink/?LinkId=329770")
        );
        yield return new LicenseAttribution(
            "System.Reflection.Primitives",
            "4.3.0",
            "© Microsoft Corporation.  All rights reserved.",
            "",
            new Uri("http://go.microsoft.com/fwlink/?LinkId=329770")
        );
        yield return new LicenseAttribution(
            "System.Resources.ResourceManager",
            "4.3.0",
            "© Microsoft Corporation.  All rights reserved.",
            "",
            new Uri("http://go.microsoft.com/fwlink/?LinkId=329770")
        );
        yield return new LicenseAttribution(
            "System.Runtime",
            "4.3.1",
            "© Microsoft Corporation. All rights reserved.",
            "",
            new Uri("http://go.microsoft.com/fwlink/?LinkId=329770")
        );
        yield return new LicenseAttribution(
            "System.Text.Encoding",
            "4.3.0",
            "© Microsoft Corporation.  All rights reserved.",
            "",
            new Uri("http://go.microsoft.com/fwlink/?LinkId=329770")
        );
        // Back to the MIT identifier and Uri shape shared by the newer System packages in this
        // run.
        yield return new LicenseAttribution(
            "System.Text.Encodings.Web",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "System.Text.Json",
            "8.0.0",
            "© Microsoft Corporation. All rights reserved.",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
        yield return new LicenseAttribution(
            "System.Threading",
            "4.3.0",
            "© Microsoft Corporation.  All rights reserved.",
            "",
            new Uri("http://go.microsoft.com/fwlink/?LinkId=329770")
        );
        yield return new LicenseAttribution(
            "System.Threading.Tasks",
            "4.3.0",
            "© Microsoft Corporation.  All rights reserved.",
            "",
            new Uri("http://go.microsoft.com/fwlink/?LinkId=329770")
        );
        yield return new LicenseAttribution(
            "System.ValueTuple",
            "4.5.0",
            "© Microsoft Corporation.  All rights reserved.",
            "",
            new Uri("https://github.com/dotnet/corefx/blob/master/LICENSE.TXT")
        );
        // The last of 119 entries. After this yield the iterator ends and MoveNext returns false,
        // so the sequence is exactly the entries written above, with no deduplication and no
        // sentinel element.
        yield return new LicenseAttribution(
            "Tmds.DBus.Protocol",
            "0.16.0",
            "Tom Deseyn",
            "MIT",
            new Uri("https://licenses.nuget.org/MIT")
        );
    }
}
