using System.Text.Json.Nodes;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint.SelectionJsonConverters
{
	using SYVETEC.MagExplorer.Utilities.Utilities.PolymorphicSerializer;

	/// <summary>
	/// Serializes and deserializes selection item which corresponds to the selection
	/// "Blank" available with Blank selection.
	/// </summary>
	internal class BlankSelectionConverter : PolymorphicChildJsonConverter<Selection, Selection.BlankSelection>
	{
		/// <inheritdoc/>
		protected override Selection.BlankSelection? Read(JsonObject obj, System.Text.Json.JsonSerializerOptions options)
		{
			// A blank selection carries no data, so any JSON object reads back as a new empty
			// instance.
			return new Selection.BlankSelection();
		}

		/// <inheritdoc/>
		protected override JsonObject? Write(Selection.BlankSelection value, System.Text.Json.JsonSerializerOptions options)
		{
			// Written as an empty object, since there is no state to keep.
			return new JsonObject();
		}
	}
}
