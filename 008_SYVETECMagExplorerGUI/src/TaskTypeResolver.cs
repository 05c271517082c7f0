namespace SYVETEC.MagExplorer.GUI;

#region Namespace Imports

using System;

using Spectre.Console.Cli;

#endregion

/// <summary>
/// Class used by Spectre.Console to resolve calls to the dependancy injection container
/// </summary>
/// <param name="provider">Dependancy Injection Provider</param>
internal sealed class TaskTypeResolver(IServiceProvider provider) : ITypeResolver
{
    /// <summary>
    /// A null type returns null without reaching the provider. Unregistered types also give null
    /// through GetService.
    /// </summary>
    private readonly IServiceProvider _provider = provider;

    /// <summary>
    /// Resolves an instance of the requested type from the service provider
    /// </summary>
    public object Resolve(Type type) => (type == null) ? null : _provider.GetService(type);
}
