using SYVETEC.MagExplorer.PluginManager.DriveModel;
using Spectre.Console;
using Spectre.Console.Cli;
using NLog;

namespace SYVETEC.MagExplorer.Mage.Commands;
public abstract class WriteSettings : RootCommandSettings
{
    public abstract Uri ComProfile { get; init; }

    public WriteSettings(Uri comProfile, LogLevel logLevel, bool beepOnFinish, bool noInteractivity) 
        : base(logLevel, beepOnFinish, noInteractivity)
        => ComProfile = comProfile;

    /// <summary>
    /// A "dfu" host is accepted even when profile validation fails, since firmware can then be
    /// written without a com profile.
    /// </summary>
    public sealed override ValidationResult Validate()
    {
        var err = ComProfile.ValidateUriProfile();
        if (err != null && ComProfile.Host != "dfu")
            return ValidationResult.Error(err);

        return SubValidate();
    }

    public virtual ValidationResult SubValidate()
        => ValidationResult.Success();
}
