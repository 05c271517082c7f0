/*
 * Menu tree node for Q3 drives that carries its children as a MenuNodeList of Q3MenuNode,
 * alongside the base MenuNode members. It restates the record-generated members (text form,
 * hashing, equality, copy constructor and deconstruction) so that Q3Submenus takes part in each of
 * them.
 */
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.MenuTree;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
using System.Collections.Generic;
using System.Text;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;

public record Q3MenuNode(string MenuName, string MenuCode, bool Visible, MenuNodeList<Q3MenuNode> Q3Submenus) :
    MenuNode(MenuName, MenuCode, Visible, Q3Submenus)
{
    /// <summary>
    /// Starts from the same positional value that is also passed to the base as its submenu list.
    /// </summary>
    public MenuNodeList<Q3MenuNode> Q3Submenus { get; init; } = Q3Submenus;

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("Q3MenuNode");
        builder.Append(" { ");
        // PrintMembers here always returns true, so the text always reads "Q3MenuNode { members }"
        // with a space before the closing brace.
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        builder.Append("Q3Submenus = ");
        builder.Append(Q3Submenus);
        return true;
    }

    public override int GetHashCode()
    {
        // The submenu list enters the hash just as it enters Equals below, so equal nodes hash
        // equally.
        return base.GetHashCode() * -1521134295 + EqualityComparer<MenuNodeList<Q3MenuNode>>.Default.GetHashCode(Q3Submenus);
    }

    public virtual bool Equals(Q3MenuNode? other)
    {
        return ReferenceEquals(this, other) || base.Equals(other) && EqualityComparer<MenuNodeList<Q3MenuNode>>.Default.Equals(Q3Submenus, other.Q3Submenus);
    }

    /// <summary>
    /// Used by with-expressions; it takes over the original's Q3Submenus value unchanged.
    /// </summary>
    protected Q3MenuNode(Q3MenuNode original) : base(original)
    {
        this.Q3Submenus = original.Q3Submenus;
    }

    public void Deconstruct(out string MenuName, out string MenuCode, out bool Visible, out MenuNodeList<Q3MenuNode> Q3Submenus)
    {
        MenuName = this.MenuName;
        MenuCode = this.MenuCode;
        Visible = this.Visible;
        Q3Submenus = this.Q3Submenus;
    }
}
