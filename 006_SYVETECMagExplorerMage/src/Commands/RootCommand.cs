/*
 * Adapts synchronous commands to the async base. The sealed ExecuteSubAsync runs Execute inline
 * and wraps its exit code in a completed task, so the base's log-level and beep handling still
 * apply.
 */
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using Spectre.Console;
using Spectre.Console.Cli;

namespace SYVETEC.MagExplorer.Mage.Commands;

public abstract class RootCommand<T>(IActiveUser activeUser) 
    : RootAsyncCommand<T>(activeUser)
    where T : RootCommandSettings
{
    public sealed override Task<int> ExecuteSubAsync(CommandContext context, T settings)
        => Task.FromResult(Execute(context, settings));

    public abstract int Execute(CommandContext context,T settings); 
}
