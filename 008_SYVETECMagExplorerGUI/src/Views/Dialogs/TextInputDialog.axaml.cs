/*
 * A modal prompt that asks for one line of text. Prompt fills in the title, description, initial
 * text, required flag and optional validator, then awaits ShowDialog. OK closes the window with
 * the text only when the required check and the validator both pass; Cancel closes it with null.
 * Enter and Escape call the same OK and Cancel handlers, and a left-button press on the panel
 * drags the window.
 */
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Threading;
using Avalonia.VisualTree;
using NLog;
using System;
using System.Threading.Tasks;

namespace SYVETEC.MagExplorer.GUI.Views.Dialogs
{
    public partial class TextInputDialog : Window
    {
        private readonly static Logger logger = LogManager.GetCurrentClassLogger();

        private bool InputRequired;
        private Func<string, bool>? Validation;

        public TextInputDialog()
        {
            InitializeComponent();
        }

        public static async Task<string?> Prompt(Window? parent, string title, string description, bool isRequired = true, string initialValue = "", Func<string, bool>? validation = null)
        {
            var dialog = new TextInputDialog();
            dialog.Label.Content = description;
            dialog.DialogTitle.Content = title;
            dialog.Input.Text = initialValue;
            dialog.Validation = validation;
            dialog.InputRequired = isRequired;

            // The awaited result is whatever Close is called with: the text on OK, or null on
            // Cancel.
            return await dialog.ShowDialog<string>(parent!);
        }

        private void ButtonOK_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            if (InputRequired && string.IsNullOrWhiteSpace(Input.Text))
            {
                // The hint goes into the watermark, and the dialog stays open.
                Input.Watermark = "Input required";
                return;
            }
            if (Validation is not null)
            {
                // A null Text reaches the validator as an empty string; when it returns false, the
                // dialog stays open and shows nothing new.
                if (Validation(Input.Text ?? string.Empty) == false)
                {
                    return;
                }
            }
            Close(Input.Text);
        }

        private void Window_KeyDown(object? sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    // Enter goes through the same checks as the OK button, so an invalid entry
                    // does not close the dialog.
                    ButtonOK_Click(sender, e);
                    e.Handled = true;
                    break;

                case Key.Escape:
                    ButtonCancel_Click(sender, e);
                    e.Handled = true;
                    break;
            }
            // Logged after Handled is set, so the log shows whether the key was mapped.
            logger.Debug("Keypress {key}, {modifiers}, Handled: {handled}", e.Key, e.KeyModifiers, e.Handled);
        }

        private void ButtonCancel_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            Close(null);
        }

        private void StackPanel_PointerPressed(object? sender, PointerPressedEventArgs e)
        {
            if (e.GetCurrentPoint(this).Properties.IsLeftButtonPressed)
            {
                BeginMoveDrag(e);
            }
        }
    }
}
