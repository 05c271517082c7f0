/*
 * Holds free text and accepts every string. Its numeric views are the string's hash code, and
 * their setters do nothing. Fuzzy filtering compares lowercased text by partial ratio.
 */
namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;

public record StringDataPoint : DataPoint, IDataPointValidator
{
    private const int FuzzRatio = 85;

    public StringDataPoint() => _Text = "";

    public override bool Filter(string filterText, bool fuzzyFilter)
    {
        return fuzzyFilter
            ? FuzzySharp.Fuzz.PartialRatio(filterText.ToLower(), Text.ToLower()) > FuzzRatio
            : base.Filter(filterText, fuzzyFilter);
    }

    public override string Text
    {
        get => _Text;
        set
        {
            var old = this with { };
            _Text = value;
            NotifyChanged(old);
        }
    }
    private volatile string _Text;

    /// <summary>
    /// string.GetHashCode is randomized per process on modern .NET, so these numbers change between
    /// runs.
    /// </summary>
    public override uint UIntValue { get => (uint)Text.GetHashCode(); set { } }

    public override long LongValue { get => Text.GetHashCode(); set { } }

    protected override IDataPointValidator DefaultValidator => this;

    public override bool SetNew(string newData)
    {
        if (newData != Text)
        {
            // Unsaved is set before Text, so the notification from the setter already carries it.
            // An equal string changes nothing but still returns true.
            _attributes |= DataAttributes.Unsaved;
            Text = newData;
        }
        return true;
    }

    public bool ValidateCurrent(DataPoint dp) => true;

    public bool ValidateNew(DataPoint dp, string newData) => true;
}
