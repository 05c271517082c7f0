/*
 * Describes a loaded graph file: its title text, the times of the first and last records, a
 * period, and a list of named data sets. Data sets come in four kinds that differ by the type of
 * their points.
 */
namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel
{
    using System;
    using System.Collections.Generic;

    public interface IGraphFile : IFileModel, IDisposable
    {
        string TitleLabel { get; }

        string TitleValue { get; }

        DateTime FirstRecord { get; }

        DateTime LastRecord { get; }

        uint Period { get; }

        IReadOnlyList<IGraphFile.IDataSet> DataSets { get; }

        /// <summary>
        /// Digital points are bytes and hex points are ulong. Both analog kinds hold doubles with a
        /// precision and units, and the signed and unsigned kinds declare the same members.
        /// </summary>
        public interface IDataSet
        {
            string DataSetName { get; }

            public interface IDigitalDataSet : IGraphFile.IDataSet
            {
                IEnumerable<byte> DataPoints { get; }
            }

            public interface IHexDataSet : IGraphFile.IDataSet
            {
                IEnumerable<ulong> DataPoints { get; }
            }

            public interface ISignedAnalogDataSet : IGraphFile.IDataSet
            {
                IEnumerable<double> DataPoints { get; }

                uint Precision { get; }

                string Units { get; }
            }

            public interface IUnsignedAnalogDataSet : IGraphFile.IDataSet
            {
                IEnumerable<double> DataPoints { get; }

                uint Precision { get; }

                string Units { get; }
            }
        }
    }
}
