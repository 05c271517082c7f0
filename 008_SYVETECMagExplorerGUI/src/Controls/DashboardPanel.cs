using Avalonia;
using Avalonia.Controls.Primitives;

namespace SYVETEC.MagExplorer.GUI.Controls;

/// <summary>
/// One dashboard value with its label; App.axaml holds its template.
/// </summary>
internal class DashboardPanel : TemplatedControl
{
    public static readonly StyledProperty<string> LabelProperty =
        AvaloniaProperty.Register<DashboardPanel, string>(nameof(Label), "");

    public string Label
    {
        get => GetValue(LabelProperty);
        set => SetValue(LabelProperty, value);
    }

    public static readonly StyledProperty<string> ValueProperty =
        AvaloniaProperty.Register<DashboardPanel, string>(nameof(Value), "");

    public string Value
    {
        get => GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }
}
