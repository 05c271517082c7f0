namespace SYVETEC.MagExplorer.GUI;

#region Namespace Imports
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

using Spectre.Console.Cli;

#endregion

/// <summary>
/// Class used by Spectre.Console to build the dependancy injection container
/// </summary>
internal sealed class TypeRegistrar(IServiceCollection serviceCollection) 
    : ITypeRegistrar, IAsyncDisposable
{
    // Service Collection
    private IServiceCollection _serviceCollection = serviceCollection;

    // Background Services
    private IReadOnlyList<IHostedService> BackgroundTasks = [];

    /// <summary>
    /// Gets the service provider
    /// </summary>
    public ServiceProvider ServiceProvider { get; private set; }

    /// <summary>
    /// Spectre calls Build after all Register calls. Anything registered afterwards is not in this
    /// provider.
    /// </summary>
    public ITypeResolver Build()
    {
        ServiceProvider = _serviceCollection.BuildServiceProvider();

        TaskTypeResolver resolver = new(ServiceProvider);
        // Hosted services start here, before the command runs, and Build blocks until every
        // StartAsync finishes.
        var resolved = resolver.Resolve(typeof(IEnumerable<IHostedService>));

        if (resolved is not null)
        {
            // Only a list result is kept. Any other enumerable leaves BackgroundTasks empty, so
            // nothing is started or later stopped.
            if (resolved is IReadOnlyList<IHostedService> backckgroundServices)
            {
                BackgroundTasks = backckgroundServices;
                StartBackgroundServices();
            }
        }

        return resolver;
    }

    public void Register(Type service, Type implementation)
    {
        // Every registration is a singleton, so one instance serves the whole run.
        _serviceCollection.AddSingleton(service, implementation);
    }

    public void RegisterInstance(Type service, object implementation)
    {
        _serviceCollection.AddSingleton(service, implementation);
    }

    public void RegisterLazy(Type service, Func<object> factory)
    {
        _serviceCollection.AddSingleton(service, _ => factory());
    }

    /// <summary>
    /// Starts the IHostedService instances added to the container
    /// </summary>
    private void StartBackgroundServices()
    {
        Parallel.ForEachAsync(BackgroundTasks, async (ihs, ct) =>
        {
            await ihs.StartAsync(ct);
        }).GetAwaiter().GetResult();
    }

    /// <summary>
    /// Stops the IHostedService instances added to the container
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        // Stop the IHostedService instances
        await Parallel.ForEachAsync(BackgroundTasks, async (ihs, ct) =>
        {
            // Services stop in parallel, with no ordering between them.
            await ihs.StopAsync(ct);
        });
    }
}
