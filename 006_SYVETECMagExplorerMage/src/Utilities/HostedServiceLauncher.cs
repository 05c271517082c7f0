using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Spectre.Console.Cli;

namespace SYVETEC.MagExplorer.Mage.Utilities;

/// <summary>
/// Holds the service collection for the command host: commands are built from it, and its hosted
/// services run from the moment the provider is built until the launcher is disposed.
/// </summary>
internal class HostedServiceLauncher : ITypeRegistrar, IAsyncDisposable
{
    private readonly IServiceCollection Services;
    private IReadOnlyList<IHostedService> hostedServices = [];

    public HostedServiceLauncher(IServiceCollection services)
    {
        Services = services;
    }

    public void Register(Type service, Type implementation) => Services.AddSingleton(service, implementation);

    public void RegisterInstance(Type service, object implementation) => Services.AddSingleton(service, implementation);

    public void RegisterLazy(Type service, Func<object> factory) => Services.AddSingleton(service, _ => factory());

    /// <summary>
    /// Every hosted service has started when this returns.
    /// </summary>
    public ITypeResolver Build()
    {
        ServiceProvider provider = Services.BuildServiceProvider();
        hostedServices = [.. provider.GetServices<IHostedService>()];
        foreach (IHostedService service in hostedServices)
            service.StartAsync(CancellationToken.None).GetAwaiter().GetResult();
        return new Resolver(provider);
    }

    public async ValueTask DisposeAsync()
    {
        foreach (IHostedService service in hostedServices)
            await service.StopAsync(CancellationToken.None);
    }

    private sealed class Resolver(IServiceProvider provider) : ITypeResolver
    {
        public object? Resolve(Type? type) => type is null ? null : provider.GetService(type);
    }
}
