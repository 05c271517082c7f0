/*
 * Represents one data set plotted on a trend chart, with a color and observable selection and
 * visibility flags. The toolkit turns the flags into IsSelected and IsVisible properties that
 * raise change notification. Analog channels hold one series and one axis that are set from
 * outside. Digital channels create an empty series collection and a one-element axis collection of
 * their own, scaled for values of 0 and 1.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using static SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel.IGraphFile;
using SYVETEC.MagExplorer.Resources;
using SYVETEC.MagExplorer.Utilities;
using LiveChartsCore;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using SkiaSharp;
using System.Collections.ObjectModel;

namespace SYVETEC.MagExplorer.GUI.Models
{
    internal partial class TrendChannel : ObservableObject
    {
        public TrendChannel(IDataSet dataSet)
        {
            this.DataSet = dataSet;
            // Channels start visible; this sets the generated property, not the _isVisible field
            // directly, so change notification goes through the usual path.
            this.IsVisible = true;
        }

        public IDataSet DataSet { get; }

        public SKColor Color { get; set; }

        /// <summary>
        /// The analog series and axis are left null here; the trend tab assigns both when it adds
        /// the channel.
        /// </summary>
        public class AnalogChannel : TrendChannel
        {
            public AnalogChannel(IDataSet dataSet)
                : base(dataSet)
            {
            }

            public ISeries Series { get; set; }

            public Axis YAxis { get; set; }

            public bool IsPrimaryChannel { get; set; }
        }

        public class DigitalChannel : TrendChannel
        {
            public DigitalChannel(IDataSet.IDigitalDataSet dataSet)
                : base(dataSet)
            {
                this.Series = [];
                // The axis is named after the data set. Limits of -0.1 and 1.1 leave a margin
                // around the 0 and 1 levels, and MinStep 1 keeps ticks from landing between them.
                Axis axis = new()
                {
                    Name = dataSet.DataSetName,
                    NameTextSize = 14,
                    TextSize = 12,
                    DrawTicksPath = true,
                    MinLimit = -0.1,
                    MaxLimit = 1.1,
                    MinStep = 1
                };
                YAxis = [axis];
            }

            public ObservableCollection<ISeries> Series { get; }

            public ObservableCollection<Axis> YAxis { get; }
        }

        [ObservableProperty]
        private bool _isSelected;

        [ObservableProperty]
        private bool _isVisible;
    }
}
