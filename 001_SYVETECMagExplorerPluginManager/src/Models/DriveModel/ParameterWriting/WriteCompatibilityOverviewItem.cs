using System.Text;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.ParameterWriting
{
	/// <summary>
	/// Dataset for grid item to be added to the report if changes occurs when writing to USB.
	/// </summary>
	/// <param name="Key">ID for parameter.</param>
	/// <param name="FileValue">The value in the file being written.</param>
	/// <param name="DriveValue">The value in the drive.</param>
	/// <param name="CompatibilityAssesment">The type of compatibility issue, null when no issue.</param>
	public readonly record struct WriteCompatibilityOverviewItem(string Key, string FileValue, string DriveValue, string CompatibilityAssesment)
	{
		/// <summary>
		/// ID for parameter.
		/// </summary>
		public string Key { get; init; } = Key;

		/// <summary>
		/// The value in the file being written.
		/// </summary>
		public string FileValue { get; init; } = FileValue;

		/// <summary>
		/// The value in the drive.
		/// </summary>
		public string DriveValue { get; init; } = DriveValue;

		/// <summary>
		/// The type of compatibility issue, null when no issue.
		/// </summary>
		public string CompatibilityAssesment { get; init; } = CompatibilityAssesment;

		/// <inheritdoc/>
		public override string ToString()
		{
			// Written out in place of the generated ToString so that the output keeps the same
			// "Name { members }" shape.
			StringBuilder builder = new();
			builder.Append(nameof(WriteCompatibilityOverviewItem));
			builder.Append(" { ");
			if (PrintMembers(builder))
			{
				builder.Append(' ');
			}
			builder.Append('}');
			return builder.ToString();
		}

		/// <summary>
		/// Prints all four members in declaration order; CompatibilityAssesment prints as empty
		/// when it is null.
		/// </summary>
		private bool PrintMembers(StringBuilder builder)
		{
			builder.Append(nameof(Key));
			builder.Append(" = ");
			// The cast to object makes the builder append a null value as nothing instead of
			// throwing.
			builder.Append((object)Key);
			builder.Append(", ");
			builder.Append(nameof(FileValue));
			builder.Append(" = ");
			builder.Append((object)FileValue);
			builder.Append(", ");
			builder.Append(nameof(DriveValue));
			builder.Append(" = ");
			builder.Append((object)DriveValue);
			builder.Append(", ");
			builder.Append(nameof(CompatibilityAssesment));
			builder.Append(" = ");
			builder.Append((object)CompatibilityAssesment);
			return true;
		}
	}
}
