/*
 * Wraps a HumanId that cannot be edited through SetNew or validation. It changes only through
 * Value, which notifies listeners with a snapshot taken before the write, or through Text, which
 * runs the supplied TextConverter. The numeric views come from the HumanId hash. Comparing two
 * such points uses HumanId's own ordering. Filtering can be fuzzy.
 */
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using FuzzySharp;
using static SYVETEC.MagExplorer.Utilities.Services.UserManagement.AccessData;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint
{
    public record HumanIdDataPoint: DataPoint, IDataPointValidator
    {
        public Func<string, HumanId> TextConverter { get; init; }

        public HumanIdDataPoint(Func<string, HumanId> TextConverter)
        {
            this.TextConverter = TextConverter; 
            // Starts from the shared default id until a value or text is assigned.
            this._value = DefaultHumanId.Instance;
        }

        public void Deconstruct(out Func<string, HumanId> TextConverter)
        {
            TextConverter = this.TextConverter;
        }

        private const int FuzzRatio = 85;

        public override bool Filter(string filterText, bool fuzzyFilter)
        {
            if(!fuzzyFilter) return base.Filter(filterText, fuzzyFilter);
            // Fuzz.Ratio scores similarity from 0 to 100 on the lowercased strings; the score must
            // exceed 85, so exactly 85 does not match.
            return Fuzz.Ratio(filterText.ToLower(), this.Text.ToLower()) > FuzzRatio;
        }

        private HumanId _value;
        public HumanId Value { get => _value; set { HumanIdDataPoint thisOld = (HumanIdDataPoint)this with { }; _value = value; NotifyChanged(thisOld); } }

        /// <summary>
        /// Assigns the field directly, so unlike Value this path raises no change notification.
        /// </summary>
        public override string? Text { get => _value.Text; set => _value = TextConverter.Invoke(value); }

        public override uint UIntValue { get => (uint)_value.GetHashCode(); set { } }

        public override long LongValue { get => _value.GetHashCode(); set { } }

       protected override IDataPointValidator DefaultValidator => this;

        public override bool SetNew(string newData) => false;

        public bool ValidateCurrent(DataPoint dp) => true;

        public bool ValidateNew(DataPoint dp, string newData) => false;

        public override int CompareTo(DataPoint? other) => other switch
        {
            null => -1,
            HumanIdDataPoint humanIdDataPoint => this._value.CompareTo(humanIdDataPoint._value),
            DataPoint => this.Text.CompareTo(other.Text)
        };
    }
}
