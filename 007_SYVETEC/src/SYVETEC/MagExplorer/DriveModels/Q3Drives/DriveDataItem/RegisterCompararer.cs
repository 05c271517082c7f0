/*
 * Compares registers field by field, with an option to treat every date/time register as equal.
 * Equals requires both registers to have the same runtime type and compares the data points at
 * each field id. GetHashCode XORs the long values of all data points. When the flag is set, it
 * returns the constant 1 for date/time registers, so registers that Equals calls equal also get
 * the same hash.
 */
using System.Diagnostics.CodeAnalysis;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveDataItem;

internal class RegisterCompararer : IEqualityComparer<Register>
{
    private bool _assumeDateTimeEqual;

    public RegisterCompararer(bool AssumeDateTimeEqual)
    {
        _assumeDateTimeEqual = AssumeDateTimeEqual;
    }

    public bool Equals(Register? x, Register? y)
    {
        // A null on either side gives false, even when both sides are null.
        if (x == null || y == null || x.GetType() != y.GetType())
            return false;

        // Both registers have the same type at this point, so checking x alone covers y.
        if (_assumeDateTimeEqual && x is DateTimeParameter)
            return true;

        foreach (var fieldId in ParameterFieldIdLists.FieldIDs)
        {
            var point = x.DataPoints[(int)fieldId];
            if (!y.DataPoints[(int)fieldId].Equals(point))
                return false;
        }

        return true;
    }

    public int GetHashCode([DisallowNull] Register obj)
    {
        if (_assumeDateTimeEqual && obj is DateTimeParameter)
            return 1;

        var hash = 0;
        foreach (var point in obj.DataPoints)
        {
            hash ^= point.LongValue.GetHashCode();
        }

        return hash;
    }
}
