/*
 * Reads the descriptions of logged data fields from a drive for one graph file slot, in three
 * groups: common, control and OEM. For each group, GetFieldAttributes sends one attributes request
 * per field index over the com link, with the index set on request field 1, 2 or 3. It turns each
 * response into a decimal, hexadecimal or bitmap field description. The groups are fetched one
 * after another, and the reporter advances once per field read.
 */
using System.Runtime.CompilerServices;

using com.syvetec.q3.serial_com.features.data_log;

using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.PluginManager.Utilities;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Resources;
using SYVETEC.MagExplorer.Utilities.Utilities;

using Google.Protobuf.Reflection;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.GraphIO;

internal class GraphAttributeProvider : IGraphAttributeProvider
{
	public async Task<(
			IReadOnlyList<GraphFileFieldData> CommonFields,
			IReadOnlyList<GraphFileFieldData> ControlFields,
			IReadOnlyList<GraphFileFieldData> OemFields
		)> GetFiedAttributes(
			IQ3Com com,
			Q3GraphFileSlot slot,
			TaskProgressReporter reporter,
			CancellationToken token
		)
	{
		// Each group is awaited in turn, so all requests for one group finish before the next
		// group starts; a cancellation or exception in any group ends the whole call.
		var commonFields = await GetCommonFieldAttributes(com, slot, reporter, token);
		var controlFields = await GetControlFieldAttributes(com, slot, reporter, token);
		var oemFields = await GetOemFieldAttributes(com, slot, reporter, token);
		return (commonFields, controlFields, oemFields);
	}

	#region private methods

	/// <summary>
	/// Skipped empty indices let the common group's index range grow up to 50, while the control
	/// and OEM groups cap it at 10.
	/// </summary>
	private static async Task<IReadOnlyList<GraphFileFieldData>> GetCommonFieldAttributes(
			IQ3Com com,
			Q3GraphFileSlot slot,
			TaskProgressReporter rep,
			CancellationToken token
		) =>
		await GetFieldAttributes(
				com: com,
				fieldIds: slot.CommonDataFieldsPerEntry,
				maxFields: 50,
				indexField: Request_Data_Log_Data_Attributes.Descriptor
						.FindFieldByNumber(1)
						.Accessor,
				rep: rep,
				token
			)
			.ToImmutableArray()
			.AllowContextSwitch();

	private static async Task<IReadOnlyList<GraphFileFieldData>> GetControlFieldAttributes(
			IQ3Com com,
			Q3GraphFileSlot slot,
			TaskProgressReporter rep,
			CancellationToken token
		) =>
		await GetFieldAttributes(
				com: com,
				fieldIds: slot.ControlDataFieldsPerEntry,
				maxFields: 10,
				indexField: Request_Data_Log_Data_Attributes.Descriptor
						.FindFieldByNumber(2)
						.Accessor,
				rep: rep,
				token
			)
			.ToImmutableArray()
			.AllowContextSwitch();

	private static async Task<IReadOnlyList<GraphFileFieldData>> GetOemFieldAttributes(
			IQ3Com com,
			Q3GraphFileSlot slot,
			TaskProgressReporter rep,
			CancellationToken token
		) =>
		await GetFieldAttributes(
				com: com,
				fieldIds: slot.OemDataFieldsPerEntry,
				maxFields: 10,
				indexField: Request_Data_Log_Data_Attributes.Descriptor
						.FindFieldByNumber(3)
						.Accessor,
				rep: rep,
				token
			)
			.ToImmutableArray()
			.AllowContextSwitch();

	private static async IAsyncEnumerable<GraphFileFieldData> GetFieldAttributes(
			IQ3Com com,
			uint fieldIds,
			uint maxFields,
			IFieldAccessor indexField,
			TaskProgressReporter rep,
			[EnumeratorCancellation] CancellationToken token
		)
	{
		for (uint i = 0; i < fieldIds; i++)
		{
			var req = new Request_Data_Log_Data_Attributes();
			// The accessor chooses which request field carries the index, and so which group the
			// drive answers for.
			indexField.SetValue(req, i);
			var resp = await com.WriteRead<Request_Data_Log_Data_Attributes, Response_Data_Log_Data_Attributes>(
					req,
					token
				)
				.AllowContextSwitch();
			if (resp.DataLogDataTypeCase == Response_Data_Log_Data_Attributes.DataLogDataTypeOneofCase.None)
			{
				// An empty response means there is no field at this index, so the loop bound grows
				// by one, capped at maxFields, and the search goes on. Example: with fieldIds 3,
				// maxFields 10 and index 1 empty, the bound becomes 4 and indices 0, 2 and 3 are
				// read.
				fieldIds = fieldIds + 1 > maxFields ? maxFields : fieldIds + 1;
				continue;
			}
			// Only fields actually returned count toward progress; skipped indices do not.
			rep.Increment();
			yield return ParseFieldData(resp, i);
		}
	}

	/// <summary>
	/// The caller has already filtered out None, so any other case not handled here raises
	/// UnexpectedResponseException. The index stored is the drive's index, which can have gaps, not
	/// the position in the returned list.
	/// </summary>
	private static GraphFileFieldData ParseFieldData(
			Response_Data_Log_Data_Attributes rdlda,
			uint index
		) =>
		rdlda.DataLogDataTypeCase switch
		{
			Response_Data_Log_Data_Attributes.DataLogDataTypeOneofCase.MDecimalInfo
				=> GraphFileDecimalFieldData.New(rdlda.MDataFieldName.Value, rdlda.MDecimalInfo, index),
			Response_Data_Log_Data_Attributes.DataLogDataTypeOneofCase.MHexInfo
				=> new GraphFileHexadecimalFieldData(rdlda.MDataFieldName.Value, index),
			Response_Data_Log_Data_Attributes.DataLogDataTypeOneofCase.MBinaryInfo
				=> GraphFileBitmapFieldData.New(rdlda.MDataFieldName.Value, rdlda.MBinaryInfo, index),
			_
			=> throw new UnexpectedResponseException(MagExplorer.Resources.Resources.Shared.ReceivedAnUnrecognizedDataTypeFromTheDriveTryCheckingForUpdatesToMagExplorer)
		};

	#endregion
}
