/*
 * Avalonia user control whose constructor builds its content from the paired XAML markup.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace SYVETEC.MagExplorer.GUI.Views;

internal partial class ComparisonResultsPanelView : UserControl
{
    public ComparisonResultsPanelView()
    {
        InitializeComponent();
    }
}
