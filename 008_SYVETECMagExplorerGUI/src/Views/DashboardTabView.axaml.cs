/*
 * Avalonia view that loads its markup and, when F6 is pressed, has its dashboard view model read
 * parameters.
 */
using System;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using SYVETEC.MagExplorer.GUI.ViewModels;

namespace SYVETEC.MagExplorer.GUI.Views;

internal partial class DashboardTabView : UserControl
{
    public DashboardTabView()
    {
        InitializeComponent();
    }

    private async void UserControl_KeyDown(object sender, KeyEventArgs e)
    {
        // A null or other data context makes every key, F6 included, do nothing.
        if (DataContext is DashboardTabViewModel vm)
        {
            if (e.Key == Key.F6)
            {
                await vm.ReadParametersAsync();
                e.Handled = true;
            }
        }
    }
}
