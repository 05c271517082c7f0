/*
 * Base for the async commands. Before the subclass's ExecuteSubAsync runs, it applies any
 * requested log level to file logging, and afterwards it beeps if asked.
 */
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using Spectre.Console;
using Spectre.Console.Cli;
using MEQ3.Core.Logging;

namespace SYVETEC.MagExplorer.Mage.Commands;

public abstract class RootAsyncCommand<T>(IActiveUser activeUser)
    : AsyncCommand<T> where T : RootCommandSettings
{
    protected readonly IActiveUser ActiveUser = activeUser;

    public sealed override async Task<int> ExecuteAsync(CommandContext context, T settings)
    {
        if (settings.LogLevel is not null)
            ILogConfig.UpdateFileLogLevel(ActiveUser, settings.LogLevel);

        // The beep sits in finally, so it sounds whether the command returns an exit code or
        // throws.
        try
        {
            return await ExecuteSubAsync(context, settings);
        }
        finally
        {
            if (settings.BeepOnFinish)
                Console.Beep();
        }
    }

    public abstract Task<int> ExecuteSubAsync(CommandContext context, T settings);
}
