/*
 * A data point whose value is the key of one entry in a SelectionList. By default the validator is
 * created lazily, bound to this instance, and accepts only keys that are present in Selections.
 * NotifyChanged refreshes the InvalidSelection attribute before passing the change on. When
 * another SelectionDataPointValidator is assigned, Selections returns a merged list: the
 * validator's entries come first, and this point's own entries are added only for new keys. SetNew
 * and SetValueMarkChanged mark the point Unsaved, while the plain setters do not.
 */
using System.Linq;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;

public record SelectionDataPoint : DataPoint
{
    ///<summary>default constructor: initialize Selections as an empty SelectionList</summary>
    public SelectionDataPoint() => _Selections = [];

    private SelectionDataPointValidator ?DataPointValidator;

    private SelectionList _Selections;

    /// <summary>
    /// Uses only the base record's equality, so the selections and the selected value are not
    /// compared. GetHashCode matches that.
    /// </summary>
    public virtual bool Equals(SelectionDataPoint? sdp) => base.Equals(sdp);

    public override int GetHashCode() => base.GetHashCode();

    protected override IDataPointValidator DefaultValidator
    {
        get
        {
            if (DataPointValidator == null)
            {
                // Created on first use and then kept, so the default validator stays bound to this
                // instance.
                DataPointValidator = new(this);
            }
            return DataPointValidator;
        }
    }

    private class SelectionDataPointValidator(SelectionDataPoint sdp) : IDataPointValidator
    {
        private readonly SelectionDataPoint ContextDataPoint = sdp;

        public SelectionList Selections => ContextDataPoint.Selections;

        public bool ValidateCurrent(DataPoint dp)
        {
            // Checks the passed point's selected value against this validator's list, not against
            // that point's own list.
            return dp is SelectionDataPoint sdp && Selections.Contains(sdp.SelectedValue);
        }

        public bool ValidateNew(uint Key) => Selections.Contains(Key);

        /// <summary>
        /// The input must parse as a number. Display text such as "(  7) - Low" fails here.
        /// </summary>
        public bool ValidateNew(DataPoint dp, string newData) => uint.TryParse(newData, out uint key) && ValidateNew(key);

        public bool IsDefaultValidator(DataPoint dp)
        {
            // Counts as default when it is bound to dp, or when dp's raw list is the same instance
            // or holds equal entries in the same order.
            return ReferenceEquals(dp, ContextDataPoint)
                || (dp is SelectionDataPoint sdp && (ReferenceEquals(Selections, sdp._Selections) || Selections.SequenceEqual(sdp._Selections)));
        }
    }

    public virtual bool ShowValueWithText { get => _Selections.ShowDataWithText; set => _Selections.ShowDataWithText = value; }

    public override IDataPointValidator Validator
    {
        get => base.Validator;
        // Only a SelectionDataPointValidator is accepted, because CurrentValidator casts to that
        // type.
        internal set => base.Validator = value is not SelectionDataPointValidator
            ? throw new ArgumentException("Invlaid Data Validator type")
            : value;
    }
    private SelectionDataPointValidator CurrentValidator => (SelectionDataPointValidator)Validator;

    protected override void NotifyChanged(AccessItem old)
    {
        // Runs before the base notification, so listeners already see the updated InvalidSelection
        // flag.
        if (CurrentValidator.ValidateCurrent(this))
        {
            _attributes &= ~DataAttributes.InvalidSelection;
        }
        else
        {
            _attributes |= DataAttributes.InvalidSelection;
        }
        base.NotifyChanged(old);
    }

    public uint SelectedValue
    {
        get => _selectedValue;
        set
        {
            // A key that is not in the list is dropped silently.
            if (ValidateNew(value))
            {
                // A shallow record copy is taken before the write and handed to NotifyChanged as
                // the old state.
                var old = this with { };
                _selectedValue = value;
                NotifyChanged(old);
            }
        }
    }
    private volatile uint _selectedValue;

    public Selection SelectedItem
    {
        get
        {
            // TryGetValue leaves the out value at its default, so this returns null when the
            // selected value has no entry.
            Selections.TryGetValue(SelectedValue, out var ret);
            return ret;
        }
        set
        {
            if (value != null)
            {
                SetNew(value);
            }
        }
    }

    public override string Text
    {
        get
        {
            Selections.TryGetValue(SelectedValue, out var ret);
            return ret?.Text ?? "";
        }
        set
        {
            // Selects by display text or raw text. Unlike SetNew, this goes through validation and
            // does not set Unsaved. Unknown text is ignored.
            uint ?key = Selections.KeyForString(value);
            if (key.HasValue)
            {
                SelectedValue = key.Value;
            }
        }
    }

    public SelectionList Selections
    {
        get
        {
            // With the default validator, the own list is returned directly, so edits to it affect
            // this point. The merged list is a new copy on every call.
            if (CurrentValidator.IsDefaultValidator(this))
            {
                return _Selections;
            }
            var merged = new SelectionList();
            merged.AddRange(CurrentValidator.Selections);
            merged.AddRangeIgnoreExistingKeys(_Selections);
            return merged;
        }
        set
        {
            // Replacing the list re-runs validation, which sets InvalidSelection if the selected
            // value is not in the new list.
            var old = this with { };
            _Selections = value;
            NotifyChanged(old);
        }
    }

    public override uint UIntValue
    {
        get => (uint)LongValue;
        set => SetValue(value);
    }

    public override long LongValue
    {
        get
        {
            // Returns -1 when the current selection is invalid. Otherwise it returns the entry's
            // value, which equals SelectedValue because entries are keyed by value. In an
            // unchecked context, UIntValue then reads an invalid selection as 4294967295.
            return !ValidateCurrent()
                ? -1L
                : Selections[SelectedValue].Value;
        }
        set => SetValue((uint)value);
    }

    private void SetValue(uint Value)
    {
        if (ValidateNew(Value))
        {
            var old = this with { };
            SelectedValue = Value;
            NotifyChanged(old);
        }
    }

    protected void SetValueMarkChanged(uint value)
    {
        // Does nothing when the value is already current, so an unchanged write neither marks
        // Unsaved nor notifies.
        if (UIntValue != value)
        {
            var old = this with { };
            UIntValue = value;
            _attributes |= DataAttributes.Unsaved;
            NotifyChanged(old);
        }
    }

    public bool ValidateNew(uint Key) => CurrentValidator.ValidateNew(Key);

    public override bool SetNew(string newData)
    {
        uint key;
        // Looks the string up by text, not as a number, and writes the field without the
        // validator. Returns false when no entry matches or when that entry is already selected.
        uint? keyFromString = Selections.KeyForString(newData);
        if (keyFromString != null
            && (key = (uint)keyFromString) != _selectedValue)
        {
            var old = this with { };
            _selectedValue = key;
            _attributes |= DataAttributes.Unsaved;
            NotifyChanged(old);
            return true;
        }
        return false;
    }

    public bool SetNew(Selection newData)
    {
        // Contains uses record equality here, so an entry with the right value but different text
        // is rejected.
        if (Selections.Contains(newData)
        && newData.Value != _selectedValue)
        {
            var old = this with { };
            _selectedValue = newData.Value;
            _attributes |= DataAttributes.Unsaved;
            NotifyChanged(old);
            return true;
        }
        return false;
    }
}
