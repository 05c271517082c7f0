/*
 * Presents one trend graph file as a tab. Each data set in the file becomes an analog or digital
 * channel with a chart series that starts hidden, and the analog and digital charts share one
 * time-labelled X axis. Every channel's PropertyChanged event goes to ChannelSelected, which
 * recounts selections, keeps at most four per kind enabled, and shows or hides the channel. Each
 * kind draws colours from its own pool of four, marking a colour taken on activation and free on
 * deactivation. The file handle obtained in the constructor is released in Dispose.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Avalonia.Controls;
using static SYVETEC.MagExplorer.GUI.Models.TrendChannel;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.Utilities.Utilities;
using CommunityToolkit.Mvvm.ComponentModel;
using LiveChartsCore;
using LiveChartsCore.Kernel;
using LiveChartsCore.Kernel.Sketches;
using LiveChartsCore.Measure;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.SkiaSharpView.Painting.Effects;
using MsBox.Avalonia.Enums;
using NLog;

namespace SYVETEC.MagExplorer.GUI.ViewModels;

internal partial class TrendTabViewModel : ViewModelBase
{
    /// <summary>
    /// Holds every analog channel, whatever the filter; AnalogChannels only exposes a filtered copy
    /// of it.
    /// </summary>
    private readonly ObservableCollection<AnalogChannel> _analogChannels = [];

    /// <summary>
    /// Colour pool for analog channels, where true means the colour is in use. Activation takes the
    /// first entry still marked false, and deactivation clears the flag via the channel's stored
    /// Color.
    /// </summary>
    private readonly Dictionary<SkiaSharp.SKColor, bool> _analogColors = new()
    {
        { SkiaSharp.SKColors.Blue, false }, { SkiaSharp.SKColors.Green, false }, { SkiaSharp.SKColors.Red, false },
        { SkiaSharp.SKColors.Orange, false }
    };

    /// <summary>
    /// Same pool scheme for digital channels, with a different colour order.
    /// </summary>
    private readonly Dictionary<SkiaSharp.SKColor, bool> _digitalColors = new()
    {
        { SkiaSharp.SKColors.Red, false }, { SkiaSharp.SKColors.Orange, false }, { SkiaSharp.SKColors.Blue, false },
        { SkiaSharp.SKColors.Green, false }
    };

    /// <summary>
    /// Bound flags that turn false once four channels of the kind are selected, matching the four
    /// colours in each pool.
    /// </summary>
    [ObservableProperty] private bool _isAnalogChannelsEnabled = true;

    [ObservableProperty] private bool _isDigitalChannelsEnabled = true;

    private readonly FileInfo _fileInfo;

    private readonly IDisposableReferenceHandle<IGraphFile> _graphFileHandle;

    private readonly ObservableCollection<DigitalChannel> _digitalChannels = [];

    /// <summary>
    /// Width added to the digital left margin for each selected analog channel; for example, three
    /// selected gives 80 * 3 = 240.
    /// </summary>
    private readonly int _marginWidth = 80;

    /// <summary>
    /// Only the left value is changed, recomputed from the analog selection count on every analog
    /// activate and deactivate.
    /// </summary>
    [ObservableProperty] private Margin _digitalDrawMargin = new(Margin.Auto);

    private string _analogFilter = "";

    private string _digitalFilter = "";
    private bool isDisposed;

    /// <summary>
    /// Auto while any digital chart is shown, and collapsed to 0 pixels when the last one is
    /// removed.
    /// </summary>
    [ObservableProperty] private GridLength _splitHeight = new(0, GridUnitType.Auto);

    public IGraphFile GraphFile { get; }

    /// <summary>
    /// Builds a new collection on every read, keeping channels whose name contains the filter,
    /// ignoring case; the empty default filter keeps all of them.
    /// </summary>
    public ObservableCollection<AnalogChannel> AnalogChannels =>
        new(_analogChannels.Where(channel =>
            channel.DataSet.DataSetName.Contains(AnalogFilter, StringComparison.InvariantCultureIgnoreCase)));

    public ObservableCollection<ISeries> AnalogSeries { get; } = [];

    public ObservableCollection<ICartesianAxis> AnalogXAxis { get; }

    public ObservableCollection<ICartesianAxis> AnalogYAxes { get; } = [];

    public ObservableCollection<DigitalChannel> DigitalChannels =>
        new(_digitalChannels.Where(channel =>
            channel.DataSet.DataSetName.Contains(DigitalFilter, StringComparison.InvariantCultureIgnoreCase)));

    public ObservableCollection<DigitalChannel> DigitalCharts { get; } = [];

    public ObservableCollection<ICartesianAxis> DigitalXAxis { get; }

    /// <summary>
    /// Counts over the full list, so channels hidden by the filter still count toward the limit of
    /// four.
    /// </summary>
    private int AnalogChannelsSelected => _analogChannels.Where(channel => channel.IsSelected).Count();

    private int DigitalChannelsSelected => _digitalChannels.Where(channel => channel.IsSelected).Count();

    public string AnalogFilter
    {
        get => _analogFilter;
        set
        {
            SetProperty(ref _analogFilter, value);
            // The filtered view is a computed property, so the setter must raise its change or the
            // bound list would not refresh.
            OnPropertyChanged(nameof(AnalogChannels));
        }
    }

    public string DigitalFilter
    {
        get => _digitalFilter;
        set
        {
            SetProperty(ref _digitalFilter, value);
            OnPropertyChanged(nameof(DigitalChannels));
        }
    }

    private static readonly Logger logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    ///     Constructor
    ///     Creates a new instance of the <see cref="TrendTabViewModel" /> class.
    /// </summary>
    /// <param name="graphFileHandle">Trend Graph File</param>
    /// <param name="fileInfo">FileInfo containing name of the Graph File</param>
    /// <exception cref="ArgumentException">The Trend File contains an unknown DataSet</exception>
    public TrendTabViewModel(IDisposableReferenceHandle<IGraphFile> graphFileHandle, FileInfo fileInfo)
    {
        // The handle is kept so Dispose can release it; GraphFile is the item it wraps.
        _graphFileHandle = graphFileHandle;
        GraphFile = graphFileHandle.GetItem();
        _fileInfo = fileInfo;
        Header = fileInfo.Name;
        SetIcon("data_line_regular");
        logger.Info("New tab created: " + Header);

        // Must run before the axes are built so series and Y axes exist; throws ArgumentException
        // on an unknown data set type.
        PopulateChannels();

        var duration = GraphFile.LastRecord - GraphFile.FirstRecord;
        // Period is applied in microseconds (see AddMicroseconds below), so a 10 s span with
        // Period 1000 gives 10,000 points; the cast drops any fractional remainder.
        var pointCount = (int)(duration.TotalMicroseconds / GraphFile.Period);
        var labels = new List<string>(pointCount);

        // One label per point index, e.g. FirstRecord plus 1.5 s formats as HH:mm:ss:fff with 500
        // as the millisecond field.
        for (var i = 0; i < pointCount; i++)
            labels.Add(GraphFile.FirstRecord.AddMicroseconds(GraphFile.Period * i).ToString("HH:mm:ss:fff"));

        AnalogXAxis =
        [
            new Axis
            {
                // Point indices serve as X coordinates, so the range 0..pointCount lines up with
                // the label list.
                MinLimit = 0,
                MaxLimit = pointCount,
                Labels = labels,
                TicksPaint = new SolidColorPaint(SkiaSharp.SKColors.Black),
                DrawTicksPath = true,
                SeparatorsPaint = new SolidColorPaint
                {
                    Color = SkiaSharp.SKColors.Gray,
                    StrokeThickness = 1,
                    PathEffect = new DashEffect([3, 3])
                }
            }
        ];

        DigitalXAxis =
        [
            new Axis
            {
                // Same configuration and the same label list as the analog axis, so both charts
                // show identical times.
                MinLimit = 0,
                MaxLimit = pointCount,
                Labels = labels,
                TicksPaint = new SolidColorPaint(SkiaSharp.SKColors.Black),
                DrawTicksPath = true,
                SeparatorsPaint = new SolidColorPaint
                {
                    Color = SkiaSharp.SKColors.Gray,
                    StrokeThickness = 1,
                    PathEffect = new DashEffect([3, 3])
                }
            }
        ];

        // Linking the axes both ways makes zooming or panning either chart move the other.
        AnalogXAxis.First().SharedWith = DigitalXAxis;
        DigitalXAxis.First().SharedWith = AnalogXAxis;
    }

    #region Private Methods

    private void PopulateChannels()
    {
        foreach (var dataSet in GraphFile.DataSets)
            switch (dataSet)
            {
                // The three analog kinds all become AnalogChannel; the AddAnalogChannel overload
                // is picked by the element type of DataPoints.
                case IGraphFile.IDataSet.IUnsignedAnalogDataSet unsignedAnalogDataSet:
                    var analogChannel1 = new AnalogChannel(unsignedAnalogDataSet);
                    analogChannel1.PropertyChanged += ChannelSelected;
                    AddAnalogChannel(analogChannel1, unsignedAnalogDataSet.DataPoints);
                    break;
                case IGraphFile.IDataSet.ISignedAnalogDataSet signedAnalogDataSet:
                    var analogChannel2 = new AnalogChannel(signedAnalogDataSet);
                    analogChannel2.PropertyChanged += ChannelSelected;
                    AddAnalogChannel(analogChannel2, signedAnalogDataSet.DataPoints);
                    break;
                case IGraphFile.IDataSet.IHexDataSet hexDataSet:
                    var analogChannel3 = new AnalogChannel(hexDataSet);
                    analogChannel3.PropertyChanged += ChannelSelected;
                    AddAnalogChannel(analogChannel3, hexDataSet.DataPoints);
                    break;
                case IGraphFile.IDataSet.IDigitalDataSet digitalDataSet:
                    var digitalChannel = new DigitalChannel(digitalDataSet);
                    digitalChannel.PropertyChanged += ChannelSelected;
                    AddDigitalChannel(digitalChannel, digitalDataSet.DataPoints);
                    break;
                default:
                    throw new ArgumentException(GUIStrings.UnknownDataSet);
            }
    }

    /// <summary>
    /// async void because it is an event handler; it runs for any property change raised by a
    /// channel, not only for selection.
    /// </summary>
    private async void ChannelSelected(object? sender, PropertyChangedEventArgs e)
    {
        if (sender is Models.TrendChannel trendChannel)
        {
            // Counts already include the change, so with four of a kind selected the flag becomes
            // false; with three it stays true.
            IsAnalogChannelsEnabled = AnalogChannelsSelected < 4;
            IsDigitalChannelsEnabled = DigitalChannelsSelected < 4;

            if (trendChannel.IsSelected)
                switch (trendChannel.DataSet)
                {
                    case IGraphFile.IDataSet.IUnsignedAnalogDataSet:
                    case IGraphFile.IDataSet.ISignedAnalogDataSet:
                    case IGraphFile.IDataSet.IHexDataSet:
                        // The cast holds because PopulateChannels wraps every analog data set in
                        // an AnalogChannel.
                        ActivateAnalogChannel((AnalogChannel)trendChannel);
                        break;
                    case IGraphFile.IDataSet.IDigitalDataSet:
                        ActivateDigitalChannel((DigitalChannel)trendChannel);
                        break;
                    default:
                        await ShowMessageBoxAsync(GUIStrings.Error, GUIStrings.UnknownDataSet, Icon.Error);
                        break;
                }
            else
                switch (trendChannel.DataSet)
                {
                    case IGraphFile.IDataSet.IUnsignedAnalogDataSet:
                    case IGraphFile.IDataSet.ISignedAnalogDataSet:
                    case IGraphFile.IDataSet.IHexDataSet:
                        DeactivateAnalogChannel((AnalogChannel)trendChannel);
                        break;
                    case IGraphFile.IDataSet.IDigitalDataSet:
                        DeactivateDigitalChannel((DigitalChannel)trendChannel);
                        break;
                    default:
                        await ShowMessageBoxAsync(GUIStrings.Error, GUIStrings.UnknownDataSet, Icon.Error);
                        break;
                }
        }
    }

    private void AddAnalogChannel(AnalogChannel channel, IEnumerable<double> dataPoints)
    {
        // The axis starts hidden, and activation shows it.
        channel.YAxis = new Axis { Name = channel.DataSet.DataSetName, IsVisible = false };
        var series = new LineSeries<double>
        {
            Name = channel.YAxis.Name, Values = dataPoints.ToArray(), LineSmoothness = 0, GeometrySize = 5, Fill = null,
            ScalesYAt = AnalogYAxes.Count, IsVisible = false
        };

        channel.Series = series;

        _analogChannels.Add(channel);
        AnalogSeries.Add(channel.Series);
        AnalogYAxes.Add(channel.YAxis);
    }

    /// <summary>
    /// Differs from the double overload by Mapping, which plots the point index as X and the value
    /// as Y.
    /// </summary>
    private void AddAnalogChannel(AnalogChannel channel, IEnumerable<ulong> dataPoints)
    {
        channel.YAxis = new Axis { Name = channel.DataSet.DataSetName, IsVisible = false };
        var series = new LineSeries<ulong>
        {
            Name = channel.YAxis.Name,
            Values = dataPoints.ToArray(),
            LineSmoothness = 0,
            GeometrySize = 5,
            Fill = null,
            ScalesYAt = AnalogYAxes.Count,
            IsVisible = false,
            Mapping = (data, index) => new Coordinate(index, data)
        };

        channel.Series = series;

        _analogChannels.Add(channel);
        AnalogSeries.Add(channel.Series);
        AnalogYAxes.Add(channel.YAxis);
    }

    private void ActivateAnalogChannel(AnalogChannel channel)
    {
        // If every flag is true, FirstOrDefault yields a default pair and its default key.
        var newColor = _analogColors.FirstOrDefault(pair => pair.Value == false).Key;

        // If the cast fails, only the series styling is skipped; the axis is still coloured and
        // shown.
        var newSeries = channel.Series as ILineSeries;

        // Reset here and set again below only when this is the single selected analog channel.
        channel.IsPrimaryChannel = false;

        if (newSeries != null)
        {
            newSeries.GeometryStroke = new SolidColorPaint(newColor, 2);
            newSeries.GeometryFill = new SolidColorPaint(newColor, 2);
            newSeries.Stroke = new SolidColorPaint(newColor, 2);
            newSeries.IsVisible = true;
        }

        channel.YAxis.NamePaint = new SolidColorPaint(newColor, 2);
        channel.YAxis.LabelsPaint = new SolidColorPaint(newColor, 2);
        channel.YAxis.TicksPaint = new SolidColorPaint(newColor, 2);
        channel.YAxis.SubticksPaint = new SolidColorPaint(newColor, 2);
        // Cleared so that only the primary channel's axis draws grid lines.
        channel.YAxis.SeparatorsPaint = null;
        channel.YAxis.IsVisible = true;

        // This channel is already selected, so a count of 1 means it is the only one, and it
        // becomes primary with dashed separators.
        if (AnalogChannelsSelected == 1)
        {
            channel.YAxis.SeparatorsPaint = new SolidColorPaint(SkiaSharp.SKColors.Gray)
            {
                StrokeThickness = 1,
                PathEffect = new DashEffect([3, 3])
            };
            channel.IsPrimaryChannel = true;
        }

        // One channel leaves the margin at Auto; two give 160.
        var marginWidth = AnalogChannelsSelected > 1 ? _marginWidth * AnalogChannelsSelected : Margin.Auto;

        DigitalDrawMargin = new Margin(marginWidth, Margin.Auto, Margin.Auto, Margin.Auto);

        // The colour is stored on the channel so DeactivateAnalogChannel can return it to the
        // pool.
        _analogColors[newColor] = true;
        channel.Color = newColor;
    }

    private void DeactivateAnalogChannel(AnalogChannel channel)
    {
        // Both are assigned in AddAnalogChannel, so every populated channel passes.
        if (channel.Series != null && channel.YAxis != null)
        {
            channel.IsPrimaryChannel = false;

            // Once this channel's primary flag is cleared and no primary remains, the first
            // still-selected channel takes over the dashed separators.
            var analogSelectedChannels = _analogChannels.Where(c => c.IsPrimaryChannel);

            if (analogSelectedChannels.Count() == 0)
            {
                var selectedChannel = _analogChannels.FirstOrDefault(c => c.IsSelected);

                if (selectedChannel != null)
                    selectedChannel.YAxis.SeparatorsPaint = new SolidColorPaint(SkiaSharp.SKColors.Gray)
                    {
                        StrokeThickness = 1,
                        PathEffect = new DashEffect([3, 3])
                    };
            }

            // The count already excludes this channel; dropping from three selected to two gives
            // 160.
            var marginWidth = AnalogChannelsSelected > 1 ? _marginWidth * AnalogChannelsSelected : Margin.Auto;

            DigitalDrawMargin = new Margin(marginWidth, Margin.Auto, Margin.Auto, Margin.Auto);

            channel.Series.IsVisible = false;

            channel.YAxis.IsVisible = false;

            // Frees the colour for the next activation.
            _analogColors[channel.Color] = false;
        }
    }

    private void AddDigitalChannel(DigitalChannel channel, IEnumerable<byte> dataSet)
    {
        // The series goes into the channel's own collection, and it appears only after the channel
        // is added to DigitalCharts.
        var chartSeries = channel.Series;

        var series = new StepLineSeries<byte>
        {
            Name = channel.DataSet.DataSetName,
            Values = dataSet.ToArray(),
            Fill = null,
            GeometrySize = 0,
            Mapping = (data, index) => new Coordinate(index, data)
        };

        chartSeries.Add(series);

        _digitalChannels.Add(channel);
    }

    private void ActivateDigitalChannel(DigitalChannel channel)
    {
        // Same first-free colour rule as the analog pool.
        var newColor = _digitalColors.FirstOrDefault(pair => pair.Value == false).Key;

        // Only the first series in the channel is styled.
        if (channel.Series.First() is IStepLineSeries newSeries)
        {
            newSeries.GeometryStroke = new SolidColorPaint(newColor, 2);
            newSeries.GeometryFill = new SolidColorPaint(newColor, 2);
            newSeries.Stroke = new SolidColorPaint(newColor, 2);
        }


        // A digital channel carries its Y axes as a collection, and only the first one is
        // coloured.
        var yAxis = channel.YAxis.First();

        yAxis.NamePaint = new SolidColorPaint(newColor, 2);
        yAxis.LabelsPaint = new SolidColorPaint(newColor, 2);
        yAxis.TicksPaint = new SolidColorPaint(newColor, 2);
        yAxis.SubticksPaint = new SolidColorPaint(newColor, 2);
        yAxis.IsVisible = true;

        _digitalColors[newColor] = true;
        channel.Color = newColor;

        // Digital channels appear by joining DigitalCharts, whereas analog channels toggle
        // IsVisible.
        DigitalCharts.Add(channel);

        // Restores the digital area's height, which DeactivateDigitalChannel may have collapsed to
        // zero.
        SplitHeight = new GridLength(0, GridUnitType.Auto);
    }

    private void DeactivateDigitalChannel(DigitalChannel channel)
    {
        DigitalCharts.Remove(channel);
        // The colour is freed even if the channel was not in DigitalCharts.
        _digitalColors[channel.Color] = false;

        if (DigitalCharts.Count == 0) SplitHeight = new GridLength(0, GridUnitType.Pixel);
    }

    protected override void Dispose(bool disposing)
    {
        if (!isDisposed)
        {
            // The handle is released only on an explicit dispose, and isDisposed stops a second
            // call from releasing it again.
            if (disposing) _graphFileHandle.Release();

            isDisposed = true;
        }
    }

    #endregion
}
