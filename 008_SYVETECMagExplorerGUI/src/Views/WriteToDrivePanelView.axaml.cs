/*
 * Code-behind for a panel that loads its XAML layout and passes drive-selection events from
 * connected-drive panels to the view model's asynchronous drive selection.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Interactivity;
using SYVETEC.MagExplorer.GUI.ViewModels;

using System;


namespace SYVETEC.MagExplorer.GUI.Views;

public partial class WriteToDrivePanelView : UserControl
{



	#region Constructors ==============================================================================================



	public WriteToDrivePanelView()
	{
		InitializeComponent();
	}
	private void InitializeComponent() => AvaloniaXamlLoader.Load(this);



	#endregion



	public async void DriveSelected(object sender, RoutedEventArgs e)
	{
		// Events from any other sender type, or arriving while DataContext is not the expected
		// view model, are ignored without effect.
		if (sender is Controls.ConnectedDrivePanel sndr)
		{
			if (DataContext is WriteToDrivePanelViewModel vm)
			{
				// Tag carries the profile's UniqueIdentifier from the template binding; a missing Tag
				// passes null.
				await vm.SelectDriveAsync(sndr.Tag?.ToString());
			}

		}
	}
}
