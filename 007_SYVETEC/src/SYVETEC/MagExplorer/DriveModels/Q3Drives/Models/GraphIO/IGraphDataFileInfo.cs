/*
 * Builds the graph data for a data log record from a data log response. For each of the common,
 * control and OEM groups, the metadata's field list picks values by index out of that group's raw
 * value array. GraphFileMetadata holds the record details and the three field lists that drive
 * this selection.
 */
using com.syvetec.q3.serial_com.features.data_log;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.ParIO;
using Google.Protobuf.Collections;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Text.Json;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.GraphIO
{
    internal record GraphFileData(
        ImmutableArray<UInt32> CommonData,
        ImmutableArray<UInt32> ControlData,
        ImmutableArray<UInt32> OEMData)
    {
        /// <summary>
        /// Each group pairs its metadata field list with the response's data array for the same
        /// group, so each result array keeps the order of its field list.
        /// </summary>
        internal GraphFileData(GraphFileMetadata metadata,
            Response_Data_Log_Data rdld) : this(
            GetDataEnumerable(metadata.CommonFieldData,
                                rdld.MDataLogDataCommon.Data),
            GetDataEnumerable(metadata.ControlFieldData,
                                rdld.MDataLogDataControl.Data),
            GetDataEnumerable(metadata.OemFieldData,
                                rdld.MDataLogDataOem.Data))
        {
        }

        private static ImmutableArray<uint> GetDataEnumerable(
            IReadOnlyList<GraphFileFieldData> fd,
            RepeatedField<uint> data)
        {
            ImmutableArray<uint>.Builder result =
                ImmutableArray.CreateBuilder<uint>();
            foreach (var f in fd)
            {
                // An index outside the data is logged and skipped, so the result can be shorter
                // than the field list; for example, indices 0 and 5 over 3 values give one value.
                if (f.Index >= data.Count || f.Index < 0u)
                {
                    logger.Error("data index does not match data length");
                    continue;
                }

                result.Add(data[(int)f.Index]);
            }

            return result.ToImmutable();
        }

        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
    }

    internal record GraphFileMetadata(
        Q3ParamMetadata Metadata,
        DateTime RecordTime,
        UInt32 LogPeriod,
        UInt32 LogCount,
        String RecordReason,
        IReadOnlyList<GraphFileFieldData> CommonFieldData,
        IReadOnlyList<GraphFileFieldData> ControlFieldData,
        IReadOnlyList<GraphFileFieldData> OemFieldData);
}
