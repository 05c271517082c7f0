/*
 * Models a table row as a fixed list of data points and re-raises each point's change as a row
 * event that also carries the row. Before one row takes over another's validators, the two rows
 * must have the same point count and RowIdentifier. The validators are copied either in place or
 * into a copy whose points are cloned and rewired to that copy. Active-user changes go down to
 * every point, and rows sort by the absolute path of the first Uri their Path set yields.
 */
#region Using Directives

using System.Collections.Immutable;

using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;

#endregion

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;

public delegate void DataRowDataChanged(DataRow row, DataPoint old, DataPoint dp);

/// <summary>
/// Represents a single row within a terver table
/// </summary>
public abstract record DataRow : AccessItem, IComparable<DataRow>
{
    public IImmutableList<DataPoint> DataPoints { get; private init; }
    private AccessData _access { get; set; }

    /// <summary>
    /// Subscribing here links each point to this row; a with-copy skips this constructor, so copies
    /// are rewired by Forwarding instead.
    /// </summary>
    public DataRow(IImmutableList<DataPoint> DataPoints, AccessData Access)
    {
        _access = Access;
        this.DataPoints = DataPoints;
        foreach (var dp in DataPoints)
        {
            dp.ChangeNotifier += NotifyDataChanged;
        }
    }

    public abstract HashSet<Uri> Path { get; }
    public abstract string StaticGrouping { get; }
    public abstract ulong RowIdentifier { get; }
    public abstract bool Validate();
    public abstract bool Modified { get; }
    public abstract string StringValue { get; }

    public bool Corrupt { get; init; } = false;
    /// <summary>
    /// Handler for change events of the datacollection
    /// </summary>

    public event DataRowDataChanged? DataChangeNotifier;
    /// <summary>
    /// implementation of property notify datarowdatachanged
    /// </summary>
    protected void NotifyDataChanged(DataPoint old, DataPoint dp)
    {
        DataChangeNotifier?.Invoke(this, old, dp);
    }
    /// <summary>
    /// Sets the new user on each existing point in place rather than building new points.
    /// </summary>
    protected override void OnActiveUserChanged(MagExplorer.Utilities.Contracts.IActiveUser value)
    {
        foreach (var dp in DataPoints)
        {
            dp.ActiveUser = value;
        }
    }
    public abstract bool ValueEquals(DataRow other);

    /// <summary>
    /// Validators are paired by position, so point order must match across the rows; a null other
    /// passes the checks and leaves every validator unchanged.
    /// </summary>
    public void ValidateAgainst(DataRow? other)
    {
        VerifyOtherType(other);

        if (other is not DataRow o)
            return;

        foreach (var (myItem, otherItem) in DataPoints.Zip(o.DataPoints))
        {
            myItem.Validator = otherItem.Validator;
        }
    }

    public DataRow CopyValidatingAgainst(DataRow? other)
    {
        VerifyOtherType(other);

        if (other is not DataRow validationSource)
        {
            // With no source row, each point is still cloned with an empty with, so the copy
            // shares no point objects with this row.
            return Forwarding(this with { DataPoints = DataPoints.Select(x => x with { }).ToImmutableArray() });
        }

        IEnumerable<DataPoint> ValidatedDataPoints()
        {
            foreach (var (myItem, otherItem) in this.DataPoints.Zip(validationSource.DataPoints))
            {
                yield return myItem with { Validator = otherItem.Validator };
            }
        }

        return Forwarding(this with { DataPoints = ValidatedDataPoints().ToImmutableArray() });
    }

    /// <summary>
    /// A with-copy runs no constructor and carries this row's listeners, so the copy drops them and
    /// forwards its own points' changes, as a constructed row does.
    /// </summary>
    private static DataRow Forwarding(DataRow copy)
    {
        copy.DataChangeNotifier = null;
        foreach (var dp in copy.DataPoints)
        {
            dp.ChangeNotifier += copy.NotifyDataChanged;
        }
        return copy;
    }
    /// <summary>
    /// Implementation of equalityContract property
    /// </summary>

    protected override Type EqualityContract => typeof(DataRow);

    /// <summary>
    /// A null row passes; otherwise a different point count or RowIdentifier throws
    /// ArgumentException before any validator is copied.
    /// </summary>
    protected void VerifyOtherType(DataRow? other)
    {
        if (other != null && other.DataPoints.Count != DataPoints.Count)
            throw new ArgumentException($"Invalid data row", nameof(other));

        if (other != null && this.RowIdentifier != other.RowIdentifier)
            throw new ArgumentException($"Invalid data row, different identifier", nameof(other));
    }
    /// <summary>
    /// If only this row has a path the result is -1, for example against a null other or a pathless
    /// row, so rows without a path sort after those with one; two pathless rows compare equal.
    /// </summary>
    public virtual int CompareTo(DataRow? other)
    {
        var selfPath = Path.FirstOrDefault();
        var otherPath = other?.Path.FirstOrDefault();

        if (selfPath != null && otherPath != null)
            return selfPath.AbsolutePath.CompareTo(otherPath.AbsolutePath);
        if (selfPath == null && otherPath != null)
            return 1;
        if (otherPath == null && selfPath != null)
            return -1;
        return 0;
    }
}
