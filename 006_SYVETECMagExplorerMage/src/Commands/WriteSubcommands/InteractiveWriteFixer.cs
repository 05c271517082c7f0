/*
 * Prompts the user for a replacement value for one register-table row. It takes the row's first
 * column flagged as a value column and chooses the prompt by the kind of data point in that
 * column. TryFixRow builds a short-lived ref struct holding the row and header and runs it at
 * once. The Result reports whether the value was set, refused or could not be prompted for.
 */
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
using TableDataPoint = SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;
using Spectre.Console;

namespace SYVETEC.MagExplorer.Mage.Commands.WriteSubcommands;

readonly ref struct InteractiveWriteFixer
{
    /// <summary>
    /// Unfixable means no prompt was shown. UserFail means a prompt ran but SetNew refused the
    /// chosen value.
    /// </summary>
    internal enum Result
    { 
        UserFail,
        Unfixable,
        Fixed
    }

    readonly DataRow DataRow;
    readonly HeaderRow Header;

    private InteractiveWriteFixer(DataRow dataRows, HeaderRow header)
    {
        DataRow = dataRows;
        Header = header;
    }

    public static Result TryFixRow(DataRow dataRow, HeaderRow header)
        => new InteractiveWriteFixer(dataRow, header).Run();

    private Result Run()
    {
        // First throws if no column carries the ValueColumn flag. The index it finds selects the
        // matching data point in the row.
        var pendingCol = Header.Columns
            .Select((column, index) => (column, index))
            .First(item => item.column.ColumnAttributes.HasFlag(ColumnAttributes.ValueColumn))
            .index;
        var pendingDp = DataRow.DataPoints[pendingCol];

        return pendingDp switch
        {
            TableDataPoint.NumericDataPoint ndp => FixNumeric(ndp),
            TableDataPoint.SelectionDataPoint sdp => FixSelection(sdp),
            _ => Result.Unfixable
        };
    }

    private Result FixNumeric(TableDataPoint.NumericDataPoint ndp)
    {
        // The prompt re-asks until ValidateNew accepts the text, but SetNew still decides the
        // result.
        string input = AnsiConsole.Prompt(
            new TextPrompt<string>(Resources.Output.InputNewValue)
                .Validate(x => ndp.ValidateNew(x) ? ValidationResult.Success() : ValidationResult.Error())
        );
        if (ndp.SetNew(input))
            return Result.Fixed;
        else
            return Result.UserFail;
    }


    private Result FixSelection(TableDataPoint.SelectionDataPoint sdp)
    {
        // Choices are shown by their Text, and that same Text is what SetNew receives.
        var selection = AnsiConsole.Prompt(
            new SelectionPrompt<TableDataPoint.Selection>()
            {
                Converter = selection => selection.Text
            }
            .Title(Resources.Output.SelectNewValue)
            .AddChoices(sdp.Selections));

        if (sdp.SetNew(selection.Text))
            return Result.Fixed;
        else
            return Result.UserFail;
    }
}
