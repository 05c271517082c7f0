/*
 * Lets the Space key toggle the IsSelected flag of the channel at the list box's selected index,
 * in the view model's analog or digital channel list. Deselecting always works, but selecting
 * needs that list's enabled flag on the view model. Each key press is logged at debug level.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using SYVETEC.MagExplorer.GUI.ViewModels;
using NLog;

namespace SYVETEC.MagExplorer.GUI.Views;

public partial class TrendTabView : UserControl
{
    private static readonly Logger logger = LogManager.GetCurrentClassLogger();

    public TrendTabView()
    {
        InitializeComponent();
    }

    private void AnalogListBox_KeyDown(object? sender, KeyEventArgs e)
    {
        if (e.Key == Key.Space)
        {
            // SelectedIndex is -1 when nothing is selected, and the guard keeps it a valid index
            // into AnalogChannels.
            if (sender is ListBox analogListBox && analogListBox.SelectedIndex >= 0)
            {
                if (DataContext is TrendTabViewModel viewModel)
                {
                    bool selected = viewModel.AnalogChannels[analogListBox.SelectedIndex].IsSelected;
                    // For example, with IsAnalogChannelsEnabled false, a selected channel can
                    // still be cleared, but an unselected one stays unselected.
                    if (selected || viewModel.IsAnalogChannelsEnabled)
                    {
                        viewModel.AnalogChannels[analogListBox.SelectedIndex].IsSelected = !selected;
                    }
                }
            }
        }
        // Handled is never set here, so the key event keeps routing.
        logger.Debug("Keypress {key}, {modifiers}, Handled: {handled}", e.Key, e.KeyModifiers, e.Handled);
    }
    
    private void DigitalListBox_KeyDown(object? sender, KeyEventArgs e)
    {
        if (e.Key == Key.Space)
        {
            if (sender is ListBox analogListBox && analogListBox.SelectedIndex >= 0)
            {
                if (DataContext is TrendTabViewModel viewModel)
                {
                    bool selected = viewModel.DigitalChannels[analogListBox.SelectedIndex].IsSelected;
                    // This follows the same rule as the analog list, gated by
                    // IsDigitalChannelsEnabled.
                    if (selected || viewModel.IsDigitalChannelsEnabled)
                    {
                        viewModel.DigitalChannels[analogListBox.SelectedIndex].IsSelected =
                            !viewModel.DigitalChannels[analogListBox.SelectedIndex].IsSelected;
                    }
                }
            }
        }
        logger.Debug("Keypress {key}, {modifiers}, Handled: {handled}", e.Key, e.KeyModifiers, e.Handled);
    }
}
