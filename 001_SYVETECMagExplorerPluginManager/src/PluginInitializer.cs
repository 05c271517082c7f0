/*
 * Base type whose Initialize implementations add services to a dependency-injection service
 * collection.
 */
using Microsoft.Extensions.DependencyInjection;

namespace SYVETEC.MagExplorer.PluginManager
{
    public abstract class PluginInitializer
    {
        public abstract void Initialize(IServiceCollection services);
    }
}
