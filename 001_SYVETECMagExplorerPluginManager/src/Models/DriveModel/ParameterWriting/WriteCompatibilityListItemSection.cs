using System.Collections.Immutable;
using System.Text;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.ParameterWriting
{
	/// <summary>
	/// Data storage for list view item if changes occurs when writing to USB.
	/// </summary>
	/// <param name="SectionName">Section name to appear as a section header in the list.</param>
	/// <param name="OverviewItems">Items in this section.</param>
	public readonly record struct WriteCompatibilityListItemSection(string SectionName, IImmutableList<WriteCompatibilityListItem> OverviewItems)
	{
		/// <summary>
		/// Section name to appear as a section header in the list.
		/// </summary>
		public string SectionName { get; init; } = SectionName;

		/// <summary>
		/// Items in this section.
		/// </summary>
		public IImmutableList<WriteCompatibilityListItem> OverviewItems { get; init; } = OverviewItems;

		/// <summary>
		/// Creates a new section instance copying this properties, except the list
		/// has a new item at the specific index.
		/// </summary>
		/// <param name="index">Index in the list where the item should be added.</param>
		/// <param name="value">Value of the new item.</param>
		/// <returns>A copy of this object, except the list item is now replaced.</returns>
		public WriteCompatibilityListItemSection CopyModifyingList(int index, WriteCompatibilityListItem value)
		{
			// SetItem replaces the item at index and returns a new list, so this section stays
			// unchanged. An index outside the list throws ArgumentOutOfRangeException.
			var res = this with { OverviewItems = this.OverviewItems.SetItem(index, value) };
			return res;
		}

		/// <summary>
		/// Creates a new section instance copying this properties, except the list
		/// has an updated value function at the specific index.
		/// </summary>
		/// <param name="index">Index in the list where the item is.</param>
		/// <returns>A copy of this object, except the list item is now replaced.</returns>
		public WriteCompatibilityListItemSection CopyModifyingList(int index, Func<WriteCompatibilityListItem, WriteCompatibilityListItem> valueFunction)
		{
			// The function receives the current item at index, and its result replaces that item;
			// e.g. item => item with { Value = "0" } rewrites only Value.
			var res = this with { OverviewItems = this.OverviewItems.SetItem(index, valueFunction(OverviewItems[index])) };
			return res;
		}

		/// <inheritdoc/>
		public override string ToString()
		{
			StringBuilder builder = new();
			builder.Append(nameof(WriteCompatibilityListItemSection));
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
			builder.Append(nameof(SectionName));
			builder.Append(" = ");
			builder.Append((object)SectionName);
			builder.Append(", ");
			builder.Append(nameof(OverviewItems));
			builder.Append(" = ");
			// The list is printed through its own ToString, which usually shows the type name and
			// not the items.
			builder.Append((object)OverviewItems);
			return true;
		}
	}
}
