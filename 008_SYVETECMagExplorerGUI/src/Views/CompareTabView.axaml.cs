/*
 * Keeps two side-by-side scroll viewers in step: scrolling either one copies its offset onto the
 * other, so both panes always show the same region.
 */
using Avalonia.Controls;
using SYVETEC.MagExplorer.GUI.ViewModels;
using SYVETEC.MagExplorer.Utilities;

namespace SYVETEC.MagExplorer.GUI.Views;

public partial class CompareTabView : UserControl
{
    public CompareTabView()
    {
        InitializeComponent();
    }

    private void LeftScrollChanged(object? sender, ScrollChangedEventArgs e)
    {
        // Offset holds both axes, so horizontal and vertical positions follow together.
        rightScrollViewer.Offset = leftScrollViewer.Offset;
    }

    private void RightScrollChanged(object? sender, ScrollChangedEventArgs e)
    {
        leftScrollViewer.Offset = rightScrollViewer.Offset;
    }
}
