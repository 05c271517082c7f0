/*
 * Turns recorded graph rows into typed, read-only data sets and wraps them with the file's
 * metadata for display. A DataSet.Builder is created from the graph metadata. It makes one column
 * builder per field, in common, control and OEM order. Each GraphFileData row passed to Add is
 * spread over those builders by position. ToDataSets then gathers every builder's output in that
 * same order. Decimal fields are scaled by their precision, and hexadecimal values are kept raw.
 * Bitmap fields split into one 0/1 series per named bit.
 */
using SYVETEC.MagExplorer.PluginManager.Models;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using System.Collections.Immutable;
using DriveModel = SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using FileMetadata = SYVETEC.MagExplorer.PluginManager.Models.DriveModel.FileMetadata;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.GraphIO
{
    /// <summary>
    /// The primary-constructor FileMetadata is the graph metadata, while the file-level metadata
    /// arrives as fileInfo and is exposed only through IFileModel.
    /// </summary>
    internal record Q3GraphFile(FileMetadata fileInfo, GraphFileMetadata FileMetadata, IReadOnlyList<Q3GraphFile.DataSet> DataSets)
        : DriveModel.IGraphFile, IFileModel
    {
        public uint Period => FileMetadata.LogPeriod;
        /// <summary>
        /// Computed once at construction from the metadata, though an init can replace it.
        /// </summary>
        public DateTime FirstRecord { get; init; } = GetFirstRecordTimestamp(FileMetadata);
        public DateTime LastRecord => FileMetadata.RecordTime;

        #region Implementation of IGraphFile

        IReadOnlyList<DriveModel.IGraphFile.IDataSet> DriveModel.IGraphFile.DataSets => DataSets;

        public IReadOnlyList<IFileExporter> Exporters => [];

        public string TitleLabel => Q3Drives.Resources.Utilities.Cause;
        public string TitleValue => FileMetadata.RecordReason;

        #endregion

        /// <summary>
        /// Steps back LogCount periods of LogPeriod microseconds from the last record time: a
        /// period of 1000 and a count of 500 give a time 0.5 seconds before RecordTime.
        /// </summary>
        private static DateTime GetFirstRecordTimestamp(GraphFileMetadata gfm) =>
            gfm.RecordTime.Subtract(TimeSpan.FromMicroseconds(gfm.LogPeriod) * gfm.LogCount);

        #region Implementation of IFileModel

        /// <summary>
        /// Explicit so that the public FileMetadata property can keep returning the graph metadata
        /// while IFileModel callers get fileInfo.
        /// </summary>
        FileMetadata IFileModel.FileMetadata => fileInfo;

        #endregion

        /// <summary>
        /// Calls <see cref="Dispose(bool)"/>
        /// </summary>
        public void Dispose()
        {
            // Passing true marks a call made from code rather than from a finalizer, and a derived
            // record can override Dispose(bool) to release its own resources.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            /* We don't actually need this method to dispose of anything,
             * it's here as a placeholder
             */
        }

        /// <summary>
        /// Base for every column series; each nested record pairs a name with its points and has a
        /// Builder that collects raw row values.
        /// </summary>
        internal abstract record DataSet(string DataSetName) : DriveModel.IGraphFile.IDataSet
        {
            internal record HexDataSet(string DataSetName, IReadOnlyList<ulong> DataPoints)
                : DataSet(DataSetName), DriveModel.IGraphFile.IDataSet.IHexDataSet
            {
                #region Implementation of IHexDataSet

                /// <summary>
                /// Hexadecimal points are passed on exactly as read, with no scaling.
                /// </summary>
                IEnumerable<ulong> DriveModel.IGraphFile.IDataSet.IHexDataSet.DataPoints => DataPoints;

                #endregion

                internal class Builder : IDataSetBuilder
                {
                    private readonly ImmutableList<ulong>.Builder builder = ImmutableList.CreateBuilder<ulong>();

                    private string _dataSetName;

                    public Builder(string DataSetName) => _dataSetName = DataSetName;

                    public void Add(ulong value) => builder.Add(value);

                    /// <summary>
                    /// ToImmutable does not empty the builder, so each call returns a snapshot of
                    /// all values added so far.
                    /// </summary>
                    public IReadOnlyList<Q3GraphFile.DataSet> ToDataSets() =>
                        [new HexDataSet(_dataSetName, builder.ToImmutable())];
                }
            }

            internal record UnsignedDataSet(string DataSetName, IReadOnlyList<double> DataPoints, string Units,
                    uint Precision)
                : DataSet(DataSetName), DriveModel.IGraphFile.IDataSet.IUnsignedAnalogDataSet
            {
                #region Implementation of IUnsignedAnalogDataSet

                IEnumerable<double> DriveModel.IGraphFile.IDataSet.IUnsignedAnalogDataSet.DataPoints =>
                    DataPoints;

                #endregion

                internal class Builder : IDataSetBuilder
                {
                    /// <summary>
                    /// Raw values are kept unscaled until ToDataSets, so precision is applied once
                    /// per point at the end.
                    /// </summary>
                    private readonly ImmutableList<ulong>.Builder builder = ImmutableList.CreateBuilder<ulong>();

                    private string _dataSetName;
                    private string _units;
                    private uint _precision;

                    public Builder(string DataSetName, string Units, uint Precision)
                    {
                        _dataSetName = DataSetName;
                        _units = Units;
                        _precision = Precision;
                    }

                    public void Add(ulong value) => builder.Add(value);

                    /// <summary>
                    /// Each raw value is divided by ten to the power of the precision, so 1234 with
                    /// precision 2 becomes 12.34 and precision 0 leaves values unchanged.
                    /// </summary>
                    public IReadOnlyList<Q3GraphFile.DataSet> ToDataSets() => [
                        new UnsignedDataSet(_dataSetName,
                            builder.Select(x => x / Math.Pow(10, _precision)).ToImmutableArray(), _units,
                            _precision),
                    ];
                }
            }

            internal record SignedDataSet(string DataSetName, IReadOnlyList<double> DataPoints, string Units,
                    uint Precision)
                : DataSet(DataSetName), DriveModel.IGraphFile.IDataSet.ISignedAnalogDataSet
            {
                #region Implementation of ISignedAnalogDataSet

                IEnumerable<double> DriveModel.IGraphFile.IDataSet.ISignedAnalogDataSet.DataPoints => DataPoints;

                #endregion

                internal class Builder : IDataSetBuilder
                {
                    /// <summary>
                    /// Unlike the unsigned builder, this one stores signed values so the sign
                    /// survives the scaling in ToDataSets.
                    /// </summary>
                    private readonly ImmutableList<long>.Builder builder = ImmutableList.CreateBuilder<long>();

                    private string _dataSetName;
                    private string _units;
                    private uint _precision;

                    public Builder(string DataSetName, string Units, uint Precision)
                    {
                        _dataSetName = DataSetName;
                        _units = Units;
                        _precision = Precision;
                    }

                    /// <summary>
                    /// The unchecked cast keeps the low 32 bits and reads them as two's complement,
                    /// so 0xFFFFFFFF becomes -1, which becomes -0.1 at precision 1.
                    /// </summary>
                    public void Add(ulong value) => builder.Add(unchecked((int)value));

                    public IReadOnlyList<Q3GraphFile.DataSet> ToDataSets() => [
                        new SignedDataSet(_dataSetName,
                            builder.Select(x => x / Math.Pow(10, _precision)).ToImmutableArray(), _units,
                            _precision),
                    ];
                }
            }

            internal record DigitalDataSet(string DataSetName, IReadOnlyList<byte> DataPoints)
                : DataSet(DataSetName), DriveModel.IGraphFile.IDataSet.IDigitalDataSet
            {
                #region Implementation of IDigitalDataSet

                IEnumerable<byte> DriveModel.IGraphFile.IDataSet.IDigitalDataSet.DataPoints => DataPoints;

                #endregion

                internal class Builder : IDataSetBuilder
                {
                    /// <summary>
                    /// One entry per named bit, each holding that bit's mask and the 0/1 samples
                    /// gathered for it.
                    /// </summary>
                    private readonly ImmutableArray<(string name, ulong mask,
                            ImmutableList<byte>.Builder list)>
                        builder;

                    public Builder(IList<(string name, ulong mask)> DataSetName)
                    {
                        var channels = ImmutableArray.CreateBuilder<(string name, ulong mask,
                            ImmutableList<byte>.Builder list)>();
                        // Channels keep the order of the list passed in, and that order becomes
                        // the output order of the data sets.
                        foreach (var (name, mask) in DataSetName)
                            channels.Add((name, mask, ImmutableList.CreateBuilder<byte>()));

                        builder = channels.ToImmutable();
                    }

                    public void Add(ulong value)
                    {
                        // Every channel gets one sample per row, so all lists from one bitmap
                        // field stay the same length.
                        foreach (var (_, mask, list) in builder)
                        {
                            // A channel records 1 when any bit of its mask is set in the value:
                            // with masks 1, 2 and 4, the value 0b101 gives 1, 0 and 1.
                            list.Add(Convert.ToByte((mask & value) != 0));
                        }
                    }

                    /// <summary>
                    /// AsOrdered keeps the parallel query's results in channel order, so the data
                    /// sets line up with the bit names.
                    /// </summary>
                    public IReadOnlyList<Q3GraphFile.DataSet> ToDataSets() =>
                        ImmutableArray.CreateRange(from item in builder.AsParallel().AsOrdered()
                            select new DigitalDataSet(item.name, item.list.ToImmutable()));
                }
            }

            internal class Builder
            {
                /// <summary>
                /// Index i in each list matches the i-th value of the same section in every
                /// GraphFileData row.
                /// </summary>
                private readonly IReadOnlyList<IDataSetBuilder> commonBuilders;
                private readonly IReadOnlyList<IDataSetBuilder> controlBuilders;
                private readonly IReadOnlyList<IDataSetBuilder> oemBuilders;

                public Builder(GraphFileMetadata gfm)
                {
                    var common = ImmutableArray.CreateBuilder<IDataSetBuilder>();
                    foreach (var x in gfm.CommonFieldData)
                        common.Add(BuilderForAttributeData(x));
                    var control = ImmutableArray.CreateBuilder<IDataSetBuilder>();
                    foreach (var x in gfm.ControlFieldData)
                        control.Add(BuilderForAttributeData(x));
                    var oem = ImmutableArray.CreateBuilder<IDataSetBuilder>();
                    foreach (var x in gfm.OemFieldData)
                        oem.Add(BuilderForAttributeData(x));

                    commonBuilders = common.ToImmutable();
                    controlBuilders = control.ToImmutable();
                    oemBuilders = oem.ToImmutable();
                }

                /// <summary>
                /// Counters restart for each section because common, control and OEM values are
                /// indexed separately.
                /// </summary>
                public void Add(GraphFileData gfd)
                {
                    var item = 0;
                    foreach (var x in gfd.CommonData)
                        AddCommon(item++, x);
                    item = 0;
                    foreach (var x in gfd.ControlData)
                        AddControl(item++, x);
                    item = 0;
                    foreach (var x in gfd.OEMData)
                        AddOem(item++, x);
                }

                private void AddCommon(int index, uint value)
                {
                    // A row holding more values than the metadata declared fields is treated as a
                    // corrupt file. A row holding fewer leaves the later builders without a sample
                    // for that row.
                    if (index >= commonBuilders.Count)
                        throw new ArgumentOutOfRangeException(MagExplorer.Resources.Resources.SharedErrors.CorruptedFile);
                    commonBuilders[index].Add(value);
                }

                private void AddControl(int index, uint value)
                {
                    if (index >= controlBuilders.Count)
                        throw new ArgumentOutOfRangeException(MagExplorer.Resources.Resources.SharedErrors.CorruptedFile);
                    controlBuilders[index].Add(value);
                }

                private void AddOem(int index, uint value)
                {
                    if (index >= oemBuilders.Count)
                        throw new ArgumentOutOfRangeException(MagExplorer.Resources.Resources.SharedErrors.CorruptedFile);
                    oemBuilders[index].Add(value);
                }

                /// <summary>
                /// Concatenation order matches the constructor, giving common, then control, then
                /// OEM. SelectMany flattens each bitmap field into its several digital series.
                /// </summary>
                public IReadOnlyList<Q3GraphFile.DataSet> ToDataSets() => ImmutableArray.ToImmutableArray(
                    commonBuilders.Concat(controlBuilders).Concat(oemBuilders).SelectMany(x => x.ToDataSets()));

                private static IDataSetBuilder BuilderForAttributeData(GraphFileFieldData item)
                {
                    // Decimal fields are chosen by their Signed flag; any other GraphFileFieldData
                    // subtype causes an InvalidOperationException.
                    return item switch {
                        GraphFileDecimalFieldData { Signed: true } b => new SignedDataSet.Builder(b.FieldName, b.Units,
                            b.Precision),
                        GraphFileDecimalFieldData { Signed: false } c => new UnsignedDataSet.Builder(c.FieldName,
                            c.Units, c.Precision),
                        GraphFileHexadecimalFieldData d => new HexDataSet.Builder(d.FieldName),
                        GraphFileBitmapFieldData e => new DigitalDataSet.Builder(
                            GetNameMasks(e.BitNames).ToImmutableArray()),
                        _ => throw new InvalidOperationException(MagExplorer.Resources.Resources.InternalErrors
                           .unsupported_implementation_of_GraphFileFieldData),
                    };
                }

                private static IEnumerable<(string name, ulong mask)>
                    GetNameMasks(IEnumerable<string> names)
                {
                    // Bit 0 goes to the first name. The mask shifts for every entry, including
                    // null ones, so a null skips its bit without moving the bits after it.
                    var mask = 1UL;
                    foreach (var name in names)
                    {
                        // Names ["A", null, "C"] yield A with mask 1 and C with mask 4.
                        if (name is not null)
                            yield return (name, mask);
                        mask <<= 1;
                    }
                }
            }

            /// <summary>
            /// Takes one raw value per row through Add. ToDataSets then converts everything
            /// gathered into one or more finished data sets.
            /// </summary>
            internal interface IDataSetBuilder
            {
                void Add(ulong value);
                IReadOnlyList<Q3GraphFile.DataSet> ToDataSets();
            }
        }
    }
}
