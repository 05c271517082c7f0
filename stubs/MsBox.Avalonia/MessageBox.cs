// STAND-IN for the MessageBox.Avalonia package (namespace MsBox.Avalonia), which no registry here
// serves. It holds only the members the desktop program calls: a plain modal window with the
// message and one button per answer, returning the answer clicked (None when closed otherwise).
// Assets/info.png is a blank placeholder for the package's info icon.
using Avalonia.Controls;
using Avalonia.Layout;
using MsBox.Avalonia.Enums;

namespace MsBox.Avalonia.Enums
{
    public enum ButtonEnum { Ok, YesNo, OkCancel, OkAbort, YesNoCancel, YesNoAbort }

    public enum ButtonResult { Ok, Yes, No, Abort, Cancel, None }

    public enum Icon { None, Battery, Database, Error, Folder, Forbidden, Info, Plus, Question, Setting, SpeakerLess, SpeakerMore, Stop, Stopwatch, Success, Warning, Wifi }
}

namespace MsBox.Avalonia.Base
{
    public interface IMsBox<T>
    {
        Task<T> ShowWindowDialogAsync(Window owner);
    }
}

namespace MsBox.Avalonia
{
    using MsBox.Avalonia.Base;

    public static class MessageBoxManager
    {
        public static IMsBox<ButtonResult> GetMessageBoxStandard(string title, string text,
            ButtonEnum @enum = ButtonEnum.Ok, Icon icon = Icon.None,
            WindowStartupLocation windowStartupLocation = WindowStartupLocation.CenterScreen)
            => new StandardMessageBox(title, text, @enum, icon, windowStartupLocation);
    }

    internal sealed class StandardMessageBox(string title, string text, ButtonEnum buttons, Icon icon,
        WindowStartupLocation location) : IMsBox<ButtonResult>
    {
        public string Title => title;
        public string Text => text;
        public Icon Icon => icon;

        public static ButtonResult[] Answers(ButtonEnum buttons) => buttons switch
        {
            ButtonEnum.YesNo => [ButtonResult.Yes, ButtonResult.No],
            ButtonEnum.OkCancel => [ButtonResult.Ok, ButtonResult.Cancel],
            ButtonEnum.OkAbort => [ButtonResult.Ok, ButtonResult.Abort],
            ButtonEnum.YesNoCancel => [ButtonResult.Yes, ButtonResult.No, ButtonResult.Cancel],
            ButtonEnum.YesNoAbort => [ButtonResult.Yes, ButtonResult.No, ButtonResult.Abort],
            _ => [ButtonResult.Ok],
        };

        public Task<ButtonResult> ShowWindowDialogAsync(Window owner)
        {
            var result = ButtonResult.None;
            var window = new Window
            {
                Title = title,
                SizeToContent = SizeToContent.WidthAndHeight,
                MinWidth = 300,
                MaxWidth = 700,
                CanResize = false,
                WindowStartupLocation = location,
            };
            var buttonRow = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Right,
                Spacing = 8,
            };
            foreach (var answer in Answers(buttons))
            {
                var button = new Button { Content = answer.ToString(), MinWidth = 70, Name = answer.ToString() };
                button.Click += (_, _) =>
                {
                    result = answer;
                    window.Close();
                };
                buttonRow.Children.Add(button);
            }
            var body = new StackPanel { Margin = new(16), Spacing = 16 };
            body.Children.Add(new TextBlock
            {
                Text = icon == Icon.None ? text : $"[{icon}] {text}",
                TextWrapping = global::Avalonia.Media.TextWrapping.Wrap,
            });
            body.Children.Add(buttonRow);
            window.Content = body;
            return window.ShowDialog(owner).ContinueWith(_ => result, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
