using System.Text;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.ParameterWriting
{
	/// <summary>
	/// Dataset for list view item to be added to the report if changes occurs when writing to USB.
	/// </summary>
	/// <param name="Label">Label for the item.</param>
	/// <param name="Value">Value for the item.</param>
	public readonly record struct WriteCompatibilityListItem(string Label, string Value)
	{
		/// <summary>
		/// Label for the item.
		/// </summary>
		public string Label { get; init; } = Label;

		/// <summary>
		/// Value for the item.
		/// </summary>
		public string Value { get; init; } = Value;

		/// <summary>
		/// Initializes an instance of this struct with a numeric value.
		/// </summary>
		/// <param name="label">Label for the item.</param>
		/// <param name="value">Value for the item.</param>
		public WriteCompatibilityListItem(string label, int value) : this(label, value.ToString()) { }

		/// <inheritdoc/>
		public override string ToString()
		{
			StringBuilder builder = new();
			builder.Append(nameof(WriteCompatibilityListItem));
			builder.Append(" { ");
			if (PrintMembers(builder))
			{
				builder.Append(' ');
			}
			builder.Append('}');
			return builder.ToString();
		}

		private bool PrintMembers(StringBuilder builder)
		{
			builder.Append(nameof(Label));
			builder.Append(" = ");
			// The cast to object makes a null Label or Value append as nothing.
			builder.Append((object)Label);
			builder.Append(", ");
			builder.Append(nameof(Value));
			builder.Append(" = ");
			builder.Append((object)Value);
			return true;
		}
	}
}
