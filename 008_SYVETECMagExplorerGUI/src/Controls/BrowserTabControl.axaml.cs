/*
 * Tab control that loads its XAML markup when constructed and exposes AddTabCommand as a styled
 * property, so a command can be bound to it from styles, templates or a view model.
 */
using System.Windows.Input;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace SYVETEC.MagExplorer.GUI.Controls;

public partial class BrowserTabControl : TabControl
{
    public BrowserTabControl()
    {
        InitializeComponent();
    }


    public ICommand AddTabCommand
    {
        get => GetValue(AddTabCommandProperty);
        set => SetValue(AddTabCommandProperty, value);
    }

    public static readonly StyledProperty<ICommand> AddTabCommandProperty =
        AvaloniaProperty.Register<BrowserTabControl, ICommand>(nameof(AddTabCommand));

    private void InitializeComponent()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
