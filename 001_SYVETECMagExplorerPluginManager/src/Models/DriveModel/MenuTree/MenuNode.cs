using System.Text.Json.Serialization;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.MenuTree
{
	/// <summary>
	/// Contains the name of a menu node and the left job submenu
	/// </summary>
	/// <param name="MenuName">Name of the menu as string.</param>
	/// <param name="MenuCode">Navigation code from the parent menu.</param>
	/// <param name="Visible">Whether the node should be shown to the user.</param>
	/// <param name="Submenus">Transition to the next node from here.</param>
	public abstract record MenuNode(string MenuName, string MenuCode, bool Visible, IReadOnlyList<MenuNode> Submenus)
	{
		/// <summary>
		/// Name of the menu as string.
		/// </summary>
		public string MenuName { get; init; } = MenuName;

		/// <summary>
		/// Navigation code from the parent menu.
		/// </summary>
		public string MenuCode { get; init; } = MenuCode;

		/// <summary>
		/// Whether the node should be shown to the user.
		/// </summary>
		public bool Visible { get; init; } = Visible;

		/// <summary>
		/// Transition to the next node from here.
		/// </summary>
		[JsonIgnore]
		public IReadOnlyList<MenuNode> Submenus { get; init; } = Submenus;
	}
}
