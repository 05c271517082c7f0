using System.ComponentModel;
using Avalonia;
using Avalonia.Data.Converters;
using Avalonia.Media;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.ParameterWriting;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;
using SYVETEC.MagExplorer.PluginManager.Models.licenses;
using SYVETEC.MagExplorer.Resources.Resources;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;

namespace SYVETEC.MagExplorer.GUI.Converters;

internal static class Converters
{
    public static FuncValueConverter<bool, IBrush> RowModifiedColorConverter { get; } = new(value =>
        {
            if (!value)
                return Brushes.Black;

            object? localResource = null;
            // With no running application or no "SYVETECBlue" resource, localResource stays null
            // and plain blue is used.
            Application.Current?.TryGetResource("SYVETECBlue", null, out localResource);
            return localResource as IBrush ?? Brushes.Blue;
        }
    );

    public static FuncValueConverter<bool, FontWeight> RowModifiedWeightConverter { get; } = new(value => value ? FontWeight.Bold : FontWeight.Regular);

    /// <summary>
    /// A null license renders as an empty string rather than null.
    /// </summary>
    public static FuncValueConverter<ISoftwareLicense, string> LicenseHTMLConverter { get; } = new(license =>
            license?.TransformText() ?? "");

    /// <summary>
    /// A point counts as invalid when any blocking flag is set, or when its text equals the shared
    /// data-error text even without the Invalid flag. A null point is never invalid.
    /// </summary>
    public static FuncValueConverter<DataPoint, bool> InvalidDataPointConverter { get; } = new( value =>
        value is not null &&
        (value.Attributes.HasFlag(DataPoint.DataAttributes.OverMax) ||
        value.Attributes.HasFlag(DataPoint.DataAttributes.UnderMin) ||
        value.Attributes.HasFlag(DataPoint.DataAttributes.InvalidSelection) ||
        value.Attributes.HasFlag(DataPoint.DataAttributes.Invalid) ||
        value.Text == SharedErrors.DataError)
    );

    public static FuncValueConverter<DataPoint.DataAttributes, bool> UnsavedDataPointConverter { get; } = new(value => value.HasFlag(DataPoint.DataAttributes.Unsaved));

    public static FuncValueConverter<AccessFlags, bool> WriteAccessConverter { get; } = new(value => value.HasFlag(AccessFlags.Write));

    public static FuncValueConverter<AccessFlags, bool> ReadAccessConverter { get; } = new(value => value.HasFlag(AccessFlags.Read));

    /// <summary>
    /// Returns true when the drive value and the file value differ, so equal values give false.
    /// </summary>
    public static FuncValueConverter<WriteCompatibilityOverviewItem, bool> CompatibleConverter { get; } = new(value => value.DriveValue != value.FileValue);
}
