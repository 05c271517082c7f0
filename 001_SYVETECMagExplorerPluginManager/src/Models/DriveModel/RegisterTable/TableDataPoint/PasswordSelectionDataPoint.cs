/*
 * Stores the value of a selection entry that is secret: the numeric value is never shown next to
 * the text, and any access that is assigned gets merged with a fixed default. SetNew tries the
 * value route first and the text route second, and each route runs only when its flag is on.
 */
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;

public record PasswordSelectionDataPoint : SelectionDataPoint, ISecretDataPoint
{
    public override bool ShowValueWithText { get => false; set { } }

    public override AccessData Access
    {
        get => _access;
        // Every assigned value is passed through MergeRestrictive against the same default that
        // the field starts with. It is never stored as given.
        set => _access = AccessData.EveryoneWriteFactoryWriteRead.MergeRestrictive(value);
    }

    private AccessData _access = AccessData.EveryoneWriteFactoryWriteRead;

    public bool SetByValue { get => _setByValue; set => _setByValue = value; }
    private bool _setByValue = true; ///<summary>internal: if true, strings entered as password will be handled as passwords derived from selections</summary>

    public bool SetByText { get => _setByText; set => _setByText = value; }
    private bool _setByText; ///<summary>internal: if true, strings entered as password will be handled as text of the selected password entries</summary>

    public bool TrySetByValue(uint value)
    {
        // Returns true even when the value is already selected. In that case SetValueMarkChanged
        // leaves the Unsaved flag untouched.
        if (Selections.IndexOfFirst(x => x.Value == value) >= 0)
        {
            SetValueMarkChanged(value);
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool TrySetByText(string text)
    {
        // Matches on the composed Text of each entry. The first entry in list order wins, and its
        // value, not its text, gets stored.
        int index = Selections.IndexOfFirst(x => x.Text == text);
        if (index >= 0)
        {
            SetValueMarkChanged(Selections.GetByIndex(index).Value);
            return true;
        }
        else
        {
            return false;
        }
    }

    public override bool SetNew(string newData)
    {
        // The value route runs first, so a string that both flags would accept is taken as a
        // value.
        if (SetByValue && ((ISecretDataPoint)this).TrySetByValue(newData)) { return true; }
        if (SetByText && ((ISecretDataPoint)this).TrySetByText(newData)) { return true; }
        return false;
    }
}
