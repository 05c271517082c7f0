using SYVETEC.MagExplorer.PluginManager.ServiceContracts;

using System;
using System.CodeDom.Compiler;

namespace SYVETEC.MagExplorer.PluginManager.Models.licenses
{
    public interface ISoftwareLicense
    {
        public LicenseAttribution Attribution { get; init; }
        public string TransformText();

        public static ISoftwareLicense ForAttribution(LicenseAttribution license)
        {
            return license.LicenseType.ToUpperInvariant() switch
            {
                "LICENSE_MIT.TXT" or "MIT" => new MITLicense() { Attribution = license },
                "MS-EULA" => new MSEulaLicense() { Attribution = license },
                "APACHE-2.0" => new Apache2License() { Attribution = license },
                "BSD-3-CLAUSE" => new BSD3License() { Attribution = license },
                "BSD-2-CLAUSE" => new BSD2License() { Attribution = license },
                _ => ForAttributionByPackage(license),
            };
        }

        private static ISoftwareLicense ForAttributionByPackage(LicenseAttribution license)
        {
            return license.LibraryName switch
            {
                "Google.Protobuf.Tools" => new ProtobufToolsBSD3License() { Attribution = license, CopyrightHolder = "Google Inc." },
                "System.Numerics.Vectors" or "Avalonia.Controls.TreeDataGrid" => new MITLicense() { Attribution = license },
                _ => ForAttributionByUrl(license),
            };
        }

        private static ISoftwareLicense ForAttributionByUrl(LicenseAttribution license)
        {
            return license.LicenseUrl?.AbsoluteUri switch
            {
                "http://go.microsoft.com/fwlink/?LinkId=329770" => new MSEulaLicense() { Attribution = license },
                _ => null,
            };
        }
    }

    [GeneratedCode("Microsoft.VisualStudio.TextTemplating", "17.0.0.0")]
    internal class LicenseBase : LicenseBaseBase, ISoftwareLicense
    {
        private const string CopyrightString = "Copyright ";

        public virtual string TransformText()
        {
            this.Write("\r\n");
            return this.GenerationEnvironment.ToString();
        }

        public required LicenseAttribution Attribution { get; init; }

        protected string Copyright
        {
            get
            {
                if (Attribution.Copyright.StartsWith(CopyrightString, StringComparison.InvariantCultureIgnoreCase))
                {
                    return Attribution.Copyright.Remove(0, CopyrightString.Length);
                }

                return Attribution.Copyright;
            }
        }

        protected void WriteHeader(string LicenseName)
        {
            this.Write("<html>\r\n\t<head>\r\n\t\t<title>");
            this.Write(this.ToStringHelper.ToStringWithCulture(Attribution.LibraryName));
            this.Write("</title>\r\n\t</head>\r\n\t<body>\r\n\t<h1>");
            this.Write(this.ToStringHelper.ToStringWithCulture(LicenseName));
            this.Write("</h1>\r\n\t<h2>Library</h2>\r\n\t");
            this.Write(this.ToStringHelper.ToStringWithCulture(Attribution.LibraryName));
            this.Write("\r\n\t<br/>\r\n\t<h2>License Text</h2>\r\n");
        }

        protected void WriteFooter()
        {
            this.Write("\t</body>\r\n</html>\r\n");
        }

    }
}
