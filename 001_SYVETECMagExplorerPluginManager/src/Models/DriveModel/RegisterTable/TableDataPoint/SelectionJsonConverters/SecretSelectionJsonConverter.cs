using System.Text.Json;
using System.Text.Json.Nodes;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint.SelectionJsonConverters
{
	using SYVETEC.MagExplorer.Utilities.Utilities.PolymorphicSerializer;

	/// <summary>
	/// Serializes and deserializes selection item which corresponds to the selection
	/// "Secret" available with Secret selection.
	/// </summary>
	internal class SecretSelectionJsonConverter : PolymorphicChildJsonConverter<Selection, Selection.SecretSelection>
	{
		//This is 'data', but Base64-encoded as a string.
		private const string DataFieldName = "$data";

		/// <inheritdoc/>
		protected override Selection.SecretSelection? Read(JsonObject obj, System.Text.Json.JsonSerializerOptions options)
		{
			//If it contains no "data", return null.
			var dataField = obj[DataFieldName];
			// A missing "$data" field makes the whole selection read as null rather than throwing
			// an exception.
			if (dataField is null)
			{
				return null;
			}

			//string GetValue is basically a cast, our boxed object is just a string we
			//need to decode.
			string encrypted = dataField.GetValue<string>();

			// FromBase64String throws FormatException on malformed input and never returns null,
			// so the null check below never fires.
			byte[]? secretData = Convert.FromBase64String(encrypted);
			if (secretData is null)
			{
				return null;
			}
			// The decoded bytes are UTF-8 JSON for the selection itself and are read back with the
			// same options.
			return JsonSerializer.Deserialize<Selection.SecretSelection>(secretData, options);
		}

		/// <inheritdoc/>
		protected override JsonObject? Write(Selection.SecretSelection value, System.Text.Json.JsonSerializerOptions options)
		{
			using var stream = new MemoryStream();

			JsonSerializer.Serialize(stream, value, typeof(Selection.SecretSelection), options);

			// Position is the number of bytes written; GetBuffer can be longer than that, so only
			// the first writeSize bytes are encoded.
			int writeSize = (int)stream.Position;
			stream.Seek(0, SeekOrigin.Begin);
			return new JsonObject
			{
				//Secrets are contained as a Base64-encoded field.
				[DataFieldName] = Convert.ToBase64String(stream.GetBuffer().AsSpan<byte>().Slice(0, writeSize))
			};
		}
	}
}
