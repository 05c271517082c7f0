namespace PluginManager.Coms.CodeControl
{
    using System.Collections.Immutable;
    using System.Text.Json.Serialization;

    using SYVETEC.MagExplorer.Utilities.Security;
    using SYVETEC.MagExplorer.Utilities.Utilities;
}
