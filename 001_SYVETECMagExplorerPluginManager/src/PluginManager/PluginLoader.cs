using System.Reflection;
using Microsoft.Extensions.DependencyInjection;

namespace PluginManager;

/// <summary>
/// Runs the PluginInitializer of every plug-in that lies beside the program.
/// </summary>
public static class PluginLoader
{
    /// <summary>
    /// A plug-in is an assembly in the program's folder that references this one; each of its
    /// concrete PluginInitializer types is made and registers its services.
    /// </summary>
    public static void LoadPlugins(IServiceCollection services)
    {
        Assembly pluginManager = typeof(PluginLoader).Assembly;
        string pluginManagerName = pluginManager.GetName().Name!;

        foreach (string file in Directory.EnumerateFiles(AppContext.BaseDirectory, "*.dll").Order())
        {
            Assembly assembly;
            try
            {
                assembly = Assembly.Load(AssemblyName.GetAssemblyName(file));
            }
            catch (Exception e) when (e is BadImageFormatException or FileLoadException or FileNotFoundException)
            {
                continue;
            }

            if (!assembly.GetReferencedAssemblies().Any(name => name.Name == pluginManagerName))
                continue;

            foreach (Type type in assembly.GetTypes())
            {
                if (type.IsSubclassOf(typeof(SYVETEC.MagExplorer.PluginManager.PluginInitializer)) && !type.IsAbstract)
                    ((SYVETEC.MagExplorer.PluginManager.PluginInitializer)Activator.CreateInstance(type)!).Initialize(services);
            }
        }
    }
}
