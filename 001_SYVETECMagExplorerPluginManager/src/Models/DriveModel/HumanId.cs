/*
 * Comparable record exposing display text; DefaultHumanId is a lazily created singleton with empty
 * text that compares equal to any object, null included, so it never changes sort order.
 */
namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel;

public abstract record HumanId : IComparable
{
    public abstract int CompareTo(object? obj);

    public abstract string Text { get; }
}


internal record DefaultHumanId : HumanId
{
    private static readonly Lazy<DefaultHumanId> _humanId = new(() => new());
    private DefaultHumanId()
    { }
    public static DefaultHumanId Instance => _humanId.Value;

    public override string Text => string.Empty;

    public override int CompareTo(object? obj) => 0;
}
