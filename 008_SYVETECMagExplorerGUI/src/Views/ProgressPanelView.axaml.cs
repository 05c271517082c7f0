/*
 * Avalonia user control whose constructor only loads its markup-defined layout.
 */
using Avalonia.Controls;

namespace SYVETEC.MagExplorer.GUI.Views
{
    public partial class ProgressPanelView : UserControl
    {
        public ProgressPanelView()
        {
            InitializeComponent();
        }
    }
}
