/*
 * Settings base for commands that read over a communication profile URI. The sealed Validate
 * rejects a profile that fails ValidateUriProfile before the subclass's SubValidate runs, so
 * SubValidate can rely on a checked ComProfile.
 */
using SYVETEC.MagExplorer.PluginManager.DriveModel;
using Spectre.Console;
using Spectre.Console.Cli;
using NLog;

namespace SYVETEC.MagExplorer.Mage.Commands;
public abstract class ReadSettings : RootCommandSettings
{
    public abstract Uri ComProfile { get; init; }

    public ReadSettings(Uri comProfile, LogLevel logLevel, bool beepOnFinish, bool noInteractivity) 
        : base(logLevel, beepOnFinish, noInteractivity)
        => ComProfile = comProfile;

    public sealed override ValidationResult Validate()
    {
        var err = ComProfile.ValidateUriProfile();
        if (err != null)
            return ValidationResult.Error(err);

        return SubValidate();
    }

    public virtual ValidationResult SubValidate() 
        => ValidationResult.Success();
}
