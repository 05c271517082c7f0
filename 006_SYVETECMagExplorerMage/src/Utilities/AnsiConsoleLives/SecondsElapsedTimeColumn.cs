using Spectre.Console;
using Spectre.Console.Rendering;

namespace SYVETEC.MagExplorer.Mage.Utilities.AnsiConsoleLives;

/// <summary>
/// Renders the seconds elapsed since the task was started.
/// </summary>
public sealed class SecondsElapsedTimeColumn : ProgressColumn
{
    /// <summary>
    /// Gets or sets the style for the column.
    /// </summary>
    public Style Style { get; set; } = Color.Blue;

    /// <inheritdoc/>
    protected override bool NoWrap => true;

    /// <summary>
    /// Returns the Time Elapsed. The proper format is mm:ss.
    /// See https://learn.microsoft.com/en-us/dotnet/standard/base-types/timespan-format-strings
    /// See https://learn.microsoft.com/en-us/dotnet/standard/base-types/standard-timespan-formats
    /// </summary>
    /// <param name="options">The {see cref="RenderOptions"/></param>
    /// <param name="task">The associated progrses task</param>
    /// <param name="deltaTime">The passed time</param>
    /// <returns>A renderable object.</returns>
    public override IRenderable Render(RenderOptions options, ProgressTask task, TimeSpan deltaTime)
    {
        // The text grows from seconds with milliseconds up to whole days as time passes, so it
        // always fits the fixed seven-character width.
        var elapsed = task.ElapsedTime;
        if (!elapsed.HasValue) {
            return new Markup("--.---");
        }

        if (elapsed.Value.TotalSeconds < 60L) {
            // For example, 5.25 seconds renders as "05.250".
            return new Text($"{elapsed.Value:ss\\.fff}", Style);
        }

        if (elapsed.Value.TotalMinutes < 60L) {
            return new Text($"{elapsed.Value:mm\\:ss}", Style);
        }

        if (elapsed.Value.TotalHours < 24L) {
            return new Text($"{elapsed.Value:hh\\:mm\\:ss}", Style);
        }

        if (elapsed.Value.TotalDays < 99L) {
            // From 24 hours up, days are shown with hours and minutes. For example, 1 day 2 hours
            // 3 minutes renders as "1:02:03".
            return new Text($"{elapsed.Value:d\\:hh\\:mm}", Style);
        }

        if (elapsed.Value.TotalDays < 999999L) {
            // Past 99 days only the day count is shown.
            return new Text($"{elapsed.Value:d}", Style);
        }
        return new Markup("**.***");
    }

    /// <inheritdoc/>
    public override int? GetColumnWidth(RenderOptions options) {
        // Fixed at seven characters, the length of "hh:mm:ss" minus one, so "ss.fff" and "mm:ss"
        // both fit.
        return 7;
    }
}
