/*
 * Reads or changes one named setting. With no `--set` value, the current value of the key is
 * printed. With a value, the setting is applied and the settings are saved only if applying
 * succeeds. Exit code 0 means the read or write succeeded and 1 means it failed.
 */
namespace SYVETEC.MagExplorer.Mage.Commands.SettingsCommands;

using System.ComponentModel;

using SYVETEC.MagExplorer.Mage.Utilities;
using SYVETEC.MagExplorer.Utilities.Contracts;

using NLog;

using Spectre.Console;
using Spectre.Console.Cli;

/// <summary>Represents a command that reads or changes a single setting.</summary>
public class SettingsCommand : RootAsyncCommand<SettingsCommand.Settings>
{
    private readonly ISettings SettingsService;

    public SettingsCommand(ISettings settings) : base(settings.ActiveUser)
    {
        this.SettingsService = settings;
    }
    public override async Task<int> ExecuteSubAsync(CommandContext context, Settings settings)
    {
        // A value made only of whitespace counts as absent, so `--set " "` reads the key instead
        // of writing it.
        if(string.IsNullOrWhiteSpace(settings.SettingsValue))
        {
            return this.GetValue(settings.SettingsKey);
        }

        // Settings are saved only after the value is accepted, so a rejected value leaves the
        // stored settings as they were.
        if(this.SettingsService.TryApplySetting(settings.SettingsKey, settings.SettingsValue))
        {
            await this.SettingsService.SaveSettingsAsync();
            return 0;
        }
        else
        {
            return 1;
        }

    }

    private int GetValue(string key)
    {
        if(SettingsService.TryGetSetting(key, out var val))
        {
            AnsiConsole.WriteLine(val);
            return 0;
        }
        else
        {
            // The failing key is inserted into the localized message before the markup is written.
            AnsiConsole.MarkupLineInterpolated($"[red]{string.Format(Resources.ErrorOutput.NoSettingsAvailable, key)}[/]");
            return 1;

        }
    }
    public class Settings : RootCommandSettings
    {
        [CommandArgument(0, "<key>")]
        [LocalizedDescription("SettingsKey")]
        public string SettingsKey { get; init; }

        [CommandOption("--set|-s")]
        [LocalizedDescription("SettingsValue")]
        [DefaultValue(null)]
        public string SettingsValue { get; init; }

        [CommandOption("--loglevel", IsHidden = true)]
        [DefaultValue(null)]
        public override LogLevel LogLevel { get; init; }

        /// <summary>
        /// BeepOnFinish and NoInteractivity have no CommandOption, so the command line cannot set
        /// them.
        /// </summary>
        public override bool BeepOnFinish { get; init; }

        public override bool NoInteractivity { get; init; }

        public Settings(string settingsKey, string settingsValue, LogLevel logLevel) : base(logLevel, false, false)
        {
            this.SettingsKey = settingsKey;
            this.SettingsValue = settingsValue;
        }

    }
}
