/*
 * Turns key presses on a parameter tab into shortcuts: Ctrl+F focuses the search bar, and Ctrl+S
 * or Ctrl+Shift+S call the view model's save or save-as. Shortcuts apply only while the
 * DataContext is a ParameterTabViewModel.
 */
using Avalonia.Controls;
using Avalonia.Input;
using SYVETEC.MagExplorer.GUI.ViewModels;
using NLog;

namespace SYVETEC.MagExplorer.GUI.Views;

internal partial class ParameterTabView : UserControl
{
    private static readonly Logger logger = LogManager.GetCurrentClassLogger();

    public ParameterTabView()
    {
        InitializeComponent();
    }

    private void UserControl_KeyDown(object? sender, KeyEventArgs e)
    {
        if (DataContext is ParameterTabViewModel vm)
        {
            switch (e.Key)
            {
                case Key.F:
                    // The modifiers must match exactly, so Ctrl+Shift+F or Ctrl+Alt+F does nothing
                    // here.
                    if (e.KeyModifiers == KeyModifiers.Control)
                    {
                        SearchBar.Focus();
                        // Marking the event handled keeps parent controls from also reacting to
                        // it.
                        e.Handled = true;
                    }
                    break;
                case Key.S:
                    if (e.KeyModifiers == KeyModifiers.Control)
                    {
                        vm.SaveButtonPressed();
                        e.Handled = true;
                    }
                    else if (e.KeyModifiers == (KeyModifiers.Control | KeyModifiers.Shift))
                    {
                        vm.SaveAsButtonPressed();
                        e.Handled = true;
                    }
                    break;
            }
        }

        // This runs after the switch, so every key is logged along with whether a shortcut handled
        // it.
        logger.Debug("Keypress {key}, {modifiers}, Handled: {handled}", e.Key, e.KeyModifiers, e.Handled);
    }
}
