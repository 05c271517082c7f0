/*
 * Option set shared by all commands: log level, beep on finish and no interactivity. The
 * constructor assigns through the abstract properties, so values land in each subclass's
 * overriding properties.
 */
using Spectre.Console.Cli;
using NLog;

namespace SYVETEC.MagExplorer.Mage.Commands;

public abstract class RootCommandSettings : CommandSettings
{
    public abstract LogLevel LogLevel { get; init; }
    public abstract bool BeepOnFinish { get; init; }
    public abstract bool NoInteractivity { get; init; }

    public RootCommandSettings(LogLevel logLevel, bool beepOnFinish, bool noInteractivity)
    {
        LogLevel = logLevel;
        BeepOnFinish = beepOnFinish;
        NoInteractivity = noInteractivity;
    }
}
