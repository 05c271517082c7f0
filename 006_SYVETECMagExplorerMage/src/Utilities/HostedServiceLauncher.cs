using Microsoft.Extensions.DependencyInjection;

namespace SYVETEC.MagExplorer.Mage.Utilities;

/// <summary>
/// Only stores the service collection.
/// </summary>
internal class HostedServiceLauncher
{
    private readonly IServiceCollection Services;

    public HostedServiceLauncher(IServiceCollection services)
    {
        Services = services;
    }
}
