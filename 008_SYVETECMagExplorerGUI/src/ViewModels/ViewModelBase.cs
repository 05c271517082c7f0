/*
 * Base for tab view models: it holds the tab's header, its icon and flags that enable save,
 * save-as and export, with change notifications generated by the toolkit. Closing runs through a
 * relay command that raises CloseEvent with the model itself, and CanClose lets subclasses refuse,
 * answering true by default. A static helper shows a modal message box over the desktop main
 * window. SetIcon swaps the icon for a geometry resource, and Dispose follows the standard pattern
 * with an overridable hook.
 */
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SYVETEC.MagExplorer.GUI.Views;
using MsBox.Avalonia;
using MsBox.Avalonia.Enums;
using NLog;

namespace SYVETEC.MagExplorer.GUI.ViewModels;

internal abstract partial class ViewModelBase : ObservableObject, IDisposable
{
    [ObservableProperty] private string _header = "New Tab";
    /// <summary>
    /// Default icon, parsed from path data for each instance until SetIcon replaces it.
    /// </summary>
    [ObservableProperty] private Geometry _tabIcon = StreamGeometry.Parse(
        "M22.7399 6.32717C24.3781 8.48282 24.2132 11.571 22.2453 13.5389L20.3007 15.4835C20.0078 15.7764 19.533 15.7764 19.2401 15.4835L12.5226 8.76595C12.2297 8.47306 12.2297 7.99818 12.5226 7.70529L14.4671 5.76075C16.4352 3.79268 19.5237 3.62792 21.6793 5.26646L24.7238 2.22166C25.0167 1.92875 25.4916 1.92873 25.7845 2.22161C26.0774 2.51449 26.0774 2.98936 25.7845 3.28227L22.7399 6.32717ZM19.7704 13.8925L21.1846 12.4783C22.7467 10.9162 22.7467 8.3835 21.1846 6.82141C19.6225 5.25931 17.0899 5.25931 15.5278 6.82141L14.1135 8.23562L19.7704 13.8925Z M12.7778 11.215C13.0707 11.5079 13.0707 11.9828 12.7778 12.2757L10.6514 14.402L13.5982 17.3489L15.7238 15.2234C16.0167 14.9305 16.4916 14.9305 16.7844 15.2234C17.0773 15.5163 17.0773 15.9912 16.7844 16.284L14.6589 18.4095L15.4858 19.2364C15.7787 19.5293 15.7787 20.0042 15.4858 20.2971L13.5412 22.2416C11.5732 24.2096 8.48484 24.3745 6.32918 22.7361L3.28475 25.7808C2.99187 26.0737 2.517 26.0737 2.22409 25.7808C1.93118 25.488 1.93116 25.0131 2.22404 24.7202L5.26853 21.6754C3.63025 19.5197 3.79509 16.4314 5.76306 14.4635L7.7076 12.5189C8.0005 12.226 8.47537 12.226 8.76826 12.5189L9.59072 13.3414L11.7172 11.215C12.0101 10.9221 12.485 10.9221 12.7778 11.215ZM6.83028 21.1875C8.3929 22.7431 10.9207 22.7409 12.4806 21.181L13.8948 19.7668L8.23793 14.1099L6.82372 15.5241C5.26383 17.084 5.26163 19.6117 6.81709 21.1743L6.82366 21.1808L6.83028 21.1875Z");
    [ObservableProperty] private bool _saveEnabled;
    [ObservableProperty] private bool _saveAsEnabled;
    [ObservableProperty] private bool _exportEnabled;

    /// <summary>
    /// Passes this model as the argument, so a subscriber can tell which tab asked to close.
    /// </summary>
    public event CloseHandler? CloseEvent;
    
    /// <summary>
    /// Generates a CloseCommand that views can bind to.
    /// </summary>
    [RelayCommand]
    protected virtual void Close()
    {
        CloseEvent?.Invoke(this);
    }

    /// <summary>
    /// ValueTask lets an override check asynchronously, for example by asking the user, before
    /// returning false to keep the tab open.
    /// </summary>
    public virtual ValueTask<bool> CanClose()
    {
        return ValueTask.FromResult(true);
    }

    public static async Task<ButtonResult> ShowMessageBoxAsync(string title, string message, Icon icon, ButtonEnum buttons = ButtonEnum.Ok)
    {
        try
        {
            var msg = MessageBoxManager.GetMessageBoxStandard(title, message, buttons, icon, WindowStartupLocation.CenterOwner);        
            // Without a classic desktop lifetime or a main window, no dialog appears and
            // ButtonResult.None is returned.
            if (App.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime lifeTime)
            {
                var window = lifeTime.MainWindow;
                if (window is not null)
                    return await msg.ShowWindowDialogAsync(window);
            }
            return ButtonResult.None;
        }
        catch (Exception ex)
        {
            LogManager.GetCurrentClassLogger().Error(ex, "");
            // The error is logged and then rethrown, so the caller still sees the failure.
            throw;
        }
    }

    protected void SetIcon(string icon)
    {
        if (App.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime mainLifeTime)
        {
            // The icon stays unchanged if the window isn't a MainWindow or the key is missing or
            // null; a resource that isn't a StreamGeometry makes the cast throw.
            if (mainLifeTime.MainWindow is MainWindow mainWindow &&
                mainWindow.TryFindResource(icon, out var res) && res is not null)
            {
                TabIcon = (StreamGeometry)res;
            }
        }
    }

    /// <summary>
    /// Empty hook that subclasses override to release resources when disposing is true.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
}
