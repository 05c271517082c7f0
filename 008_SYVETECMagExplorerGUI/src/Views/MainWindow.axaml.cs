/*
 * Main window with its own title bar: the client area extends into the window decorations, the
 * title area drags the window, and a double-click on it toggles maximized. It also opens the About
 * view and catches keyboard shortcuts before child controls do. Before closing, it asks each tab
 * whether it may close. Shortcuts and the close check act only when DataContext is a
 * MainWindowViewModel. ToggleWindowStateWith and LastWindowState let F11 and title double-clicks
 * return to the earlier state.
 */
using Avalonia;
using Avalonia.Controls;
using SYVETEC.MagExplorer.GUI.ViewModels;
using System;
using Avalonia.Input;
using NLog;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using SYVETEC.MagExplorer.Core;

namespace SYVETEC.MagExplorer.GUI.Views;

internal partial class MainWindow : Window
{
    private static Logger logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// The window state from before the most recent toggle, which the next toggle returns to.
    /// </summary>
    Avalonia.Controls.WindowState LastWindowState { get; set; }
    /// <summary>
    /// Stays true until every tab has agreed to close. It is then cleared so the second Close call
    /// gets through.
    /// </summary>
    bool _checkForSave = true;

    public MainWindow()
    {
        InitializeComponent();

        // Tunnel routing lets the window see key presses before the focused child does, so
        // shortcuts such as Ctrl+Tab are not taken by inner controls first.
        AddHandler(InputElement.KeyDownEvent, Window_KeyDown, RoutingStrategies.Tunnel);
    }

    protected override void OnOpened(EventArgs e)
    {
        ExtendClientAreaToDecorationsHint = true;
        // Sets LastWindowState so the first toggle has a state to return to.
        LastWindowState = WindowState;
        base.OnOpened(e);
    }

    #region Title bar methods 
    private void Title_PointerPressed(object sender, Avalonia.Input.PointerPressedEventArgs e)
    {
        if (e.GetCurrentPoint(this).Properties.IsLeftButtonPressed)
        {
            BeginMoveDrag(e);
        }
    }

    private void Title_DoubleTapped(object? sender, TappedEventArgs e)
    {
        ToggleWindowStateWith(Avalonia.Controls.WindowState.Maximized);
    }
    #endregion

    #region Menu Bar events
    public void About_Click(object sender, RoutedEventArgs e)
    {
        AboutView av = new AboutView();
        // The About view shares the main view model.
        av.DataContext = DataContext;
        av.Show(this);
    }
    #endregion

    private async void Window_Closing(object? sender, WindowClosingEventArgs e)
    {
        if (_checkForSave)
        {
            // Closing is always cancelled first because the tab checks are awaited. Once all tabs
            // agree, the handler calls Close again itself.
            e.Cancel = true;

            bool canClose = true;

            if (DataContext is MainWindowViewModel model)
            {
                foreach (var viewModel in model.Tabs)
                {
                    if (!await viewModel.CanClose())
                    {
                        canClose = false;
                        // Stops at the first tab that refuses, so later tabs are not asked.
                        break;
                    }
                }
            }

            if (canClose)
            {
                _checkForSave = false;
                Close();
            }
        }
    }

    #region Keyboard Shortcuts
    private void Window_KeyDown(object? sender, KeyEventArgs e)
    {
        if (DataContext is MainWindowViewModel model)
        {
            switch (e.Key)
            {
                case Key.Tab:
                    // Modifiers are compared exactly, so Ctrl+Alt+Tab matches neither branch.
                    if (e.KeyModifiers == KeyModifiers.Control)
                    {
                        model.NextTab();
                        e.Handled = true;
                    }
                    else if (e.KeyModifiers == (KeyModifiers.Control | KeyModifiers.Shift))
                    {
                        model.PreviousTab();
                        e.Handled = true;
                    }
                    break;

                case Key.F11: // F11 toggles full screen
                    ToggleWindowStateWith(Avalonia.Controls.WindowState.FullScreen);
                    e.Handled = true;
                    break;

                case Key.F1: // F1 opens the user manual
                    model.ShowUserManual();
                    e.Handled = true;
                    break;

                case Key.O: // CTRL + O to open a file
                    if (e.KeyModifiers == KeyModifiers.Control)
                    {
                        model.OpenFile(sender, e);
                        e.Handled = true;
                    }
                    break;

                case Key.W: // Ctrl + W to close the active tab
                    if (e.KeyModifiers == KeyModifiers.Control)
                    {
                        ViewModelBase? activeViewModel = model.ActiveTab;

                        if (activeViewModel is not null)
                            model.CloseTabHandlerAsync(activeViewModel);

                        e.Handled = true;
                    }
                    break;

                case Key.T: // Ctrl + T to add a new tab
                    if (e.KeyModifiers == KeyModifiers.Control)
                    {
                        model.AddTab();
                        e.Handled = true;
                    }
                    break;
            }
        }

        logger.Debug("Keypress {key}, {modifiers}, Handled: {handled}", e.Key, e.KeyModifiers, e.Handled);
    }
    #endregion

    private void ToggleWindowStateWith(Avalonia.Controls.WindowState ws)
    {
        var oldWS = WindowState;

        // For example, starting Normal, F11 gives FullScreen with Last = Normal. A second F11 sees
        // FullScreen, ws ≠ Last, so it returns to Normal. If Last already equals ws, it falls back
        // to Normal so the toggle never does nothing.
        if (WindowState == ws)
        {
            if (ws == LastWindowState)
            {
                WindowState = Avalonia.Controls.WindowState.Normal;
            }
            else
                WindowState = LastWindowState;
        }
        else
        {
            WindowState = ws;
        }

        // Records the state from before this toggle, whichever branch ran.
        LastWindowState = oldWS;
    }
}
