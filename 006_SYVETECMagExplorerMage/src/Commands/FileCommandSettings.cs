/*
 * Settings base whose sealed Validate runs the subclass hook SubValidate first. Only when that
 * succeeds does it fall through to the base CommandSettings check, so the first failure is the one
 * reported.
 */
using Spectre.Console;
using Spectre.Console.Cli;
using NLog;

namespace SYVETEC.MagExplorer.Mage.Commands;
public abstract class FileCommandSettings : RootCommandSettings
{
    protected FileCommandSettings(LogLevel logLevel, bool beepOnFinish, bool noInteractivity)
        : base(logLevel, beepOnFinish, noInteractivity)
    { }

    public sealed override ValidationResult Validate()
    {
        var res = SubValidate();
        if (!res.Successful) return res;
        return base.Validate();
    }

    public virtual ValidationResult SubValidate() 
        => ValidationResult.Success();
}
