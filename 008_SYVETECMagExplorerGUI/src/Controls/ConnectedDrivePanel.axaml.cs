/*
 * Templated panel that shows a drive type and a firmware version, both of which default to
 * "Unknown" until they are set or bound. When its template is applied, it looks for a button named
 * SelectButton. If it finds one, each click becomes a DriveSelected routed event that bubbles up
 * to ancestor controls. A parent can therefore react to the selection without holding a reference
 * to the panel.
 */
using System;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;

namespace SYVETEC.MagExplorer.GUI.Controls;

internal class ConnectedDrivePanel : TemplatedControl
{
    public static readonly StyledProperty<string> DriveTypeProperty =
        AvaloniaProperty.Register<ConnectedDrivePanel, string>(nameof(DriveType), "Unknown");

    public string DriveType
    {
        get => GetValue(DriveTypeProperty);
        set => SetValue(DriveTypeProperty, value);
    }

    public static readonly StyledProperty<string> FirmwareVersionProperty =
        AvaloniaProperty.Register<ConnectedDrivePanel, string>(nameof(FirmwareVersion), "Unknown");

    public string FirmwareVersion
    {
        get => GetValue(FirmwareVersionProperty);
        set => SetValue(FirmwareVersionProperty, value);
    }

    public static readonly RoutedEvent<RoutedEventArgs> DriveSelectedEvent =
        RoutedEvent.Register<ConnectedDrivePanel, RoutedEventArgs>(
            nameof(DriveSelected),
            RoutingStrategies.Bubble
        );

    public event EventHandler<RoutedEventArgs> DriveSelected
    {
        add => AddHandler(DriveSelectedEvent, value);
        remove => RemoveHandler(DriveSelectedEvent, value);
    }

    protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
    {
        var selectButton = e.NameScope.Find<Button>("SelectButton");
        // A template without SelectButton is accepted. The panel then raises no DriveSelected
        // events from clicks, although SelectDrive can still be called directly.
        if (selectButton != null)
        {
            selectButton.Click += SelectDrive;
        }
    }

    public void SelectDrive(object? sender, RoutedEventArgs e)
    {
        var newEventArgs = new RoutedEventArgs(DriveSelectedEvent);
        RaiseEvent(newEventArgs);
    }
}
