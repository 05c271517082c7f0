/*
 * Records a component's identity and version together with the running application's name and
 * version, read by reflection from the entry assembly and from the assembly that defines a chosen
 * type.
 */
using System.Reflection;

namespace SYVETEC.MagExplorer.PluginManager
{
    public readonly record struct ApplicationMetadata(Guid ComponentID, string ComponentName, Version ComponentVersion, Version AssemblyVersion, Version ApplicationVersion, string ApplicationName)
    {
        public static Version GetAssemblyVersion<T>() => Assembly.GetAssembly(typeof(T))?.GetName().Version ?? new Version(0, 0, 0, 0);

        public static Version GetApplicationVersion() => Assembly.GetEntryAssembly()?.GetName()?.Version ?? new Version(0, 0, 0, 0);

        public static string GetApplicationName() => Assembly.GetEntryAssembly()?.GetName()?.Name ?? string.Empty;

        public static ApplicationMetadata New<T>(Guid ComponentId, string ComponentName, Version ComponentVersion) => new (ComponentId, ComponentName, ComponentVersion, GetAssemblyVersion<T>(), GetApplicationVersion(), GetApplicationName());
    }
}
