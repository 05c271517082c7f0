/*
 * Code-behind for an Avalonia window whose only behavior is closing itself when OK_Click runs.
 */
using Avalonia.Controls;
using SYVETEC.MagExplorer.GUI.ViewModels;
using Avalonia.Interactivity;

namespace SYVETEC.MagExplorer.GUI.Views
{
    /// <summary>
    /// Interaction logic for AboutView.axaml
    /// </summary>
    internal partial class AboutView : Window
    {
      
        public AboutView()
        {
            // Loads the controls declared in the paired XAML, so it must run before they are used.
            InitializeComponent();
        }
        public void OK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
