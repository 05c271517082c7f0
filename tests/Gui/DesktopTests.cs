/*
 * Checks the main window with no drive attached. It should open with a single active drive
 * discovery tab, and adding, switching and closing tabs should always leave an existing tab
 * active.
 */
using Avalonia.Headless.XUnit;
using SYVETEC.MagExplorer.GUI.ViewModels;

namespace MagExplorer.Tests.Gui;

public class DesktopTests
{
    [AvaloniaFact]
    public void StartOpensTheMainWindowWithTheConnectToDriveTab()
    {
        var main = GuiApp.OpenMainWindow();

        var tab = Assert.IsType<DriveDiscoveryTabViewModel>(Assert.Single(main.Tabs));
        Assert.Same(tab, main.ActiveTab);
        Assert.NotNull(tab.DriveProfiles);
    }

    [AvaloniaFact]
    public void TabsAddSwitchAndClose()
    {
        var main = GuiApp.OpenMainWindow();

        main.AddTabCommand.Execute(null);
        Assert.Equal(2, main.Tabs.Count);
        Assert.Same(main.Tabs[1], main.ActiveTab);
        // With two tabs and the last one active, NextTab wraps around to the first.
        main.NextTab();
        Assert.Same(main.Tabs[0], main.ActiveTab);

        // Closing the active first tab leaves the added tab as the only tab and the active one.
        main.Tabs[0].CloseCommand.Execute(null);
        Assert.Single(main.Tabs);
        Assert.Same(main.Tabs[0], main.ActiveTab);
    }
}
