/*
 * Holds a drive's registers in a collection keyed by register ID, with a second sorted index from
 * menu path URIs to IDs, and exposes them as a table that raises collection-change events on add,
 * insert, replace, remove and clear. Add gives each register the drive's control mode and the
 * table's shared active-user object. Once a corrupt register arrives through Add, the table marks
 * itself corrupt, and that register and each one added after it become read-only. View filters
 * rows by the active user's read access, text, menu path and modified state, then sorts them by a
 * column. Copy builds either a plain copy or one validated against another table, and Except,
 * Union and Intersect compare two tables register by register.
 */
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.DriveDataItem;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using System.Collections;
using System.Collections.Immutable;
using System.Collections.Specialized;
using static SYVETEC.MagExplorer.Utilities.Services.UserManagement.AccessFlags;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveDataItem;

/// <inheritdoc/>
internal sealed class RegisterTable : Table<Register>
{
    private readonly ISettings settings;
    public readonly Q3DriveInfo driveInfo;
    /// <summary>
    /// Only ever set to true, by Add; nothing in this class resets it.
    /// </summary>
    private bool _Corrupt;
    /// <summary>
    /// Handed to every register that goes through Add, and used by View to decide which rows the
    /// user may read; it is disposed together with the table.
    /// </summary>
    internal readonly ActiveFileUser Q3ActiveUser;
    /// <summary>
    /// Keyed by RegisterID and also indexed by path; see RegisterDictionary below.
    /// </summary>
    private readonly RegisterDictionary Registers = [];

    public override bool Corrupt
    { get => _Corrupt; protected set => _Corrupt = value; }

    public override HeaderRow HeaderRow => ParameterFieldIdLists.HeaderRow;

    /// <summary>
    /// The active-user object starts from the user in settings and is checked against the Q3 user
    /// list.
    /// </summary>
    public RegisterTable(ISettings settings, Q3DriveInfo driveInfo)
    {
        this.settings = settings;
        this.driveInfo = driveInfo;
        Q3ActiveUser = new ActiveFileUser(settings.ActiveUser, Q3Users.Q3User, Q3Users.Q3UserList);
    }

    private bool disposedValue;
    /// <summary>
    /// The same cleanup runs whatever the disposing flag is: the registers (each one disposed)
    /// first, then the active-user object, and only once.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            Registers.Dispose();
            Q3ActiveUser.Dispose();
            disposedValue = true;
        }
    }

    //necessary for serialization, do not remove
    public RegisterTable(IEnumerable<Register> Registers, Q3DriveInfo driveInfo, ISettings settings)
    {
        // Q3ActiveUser and driveInfo are assigned before the loop because Add reads both; settings
        // is only read later, by View and Copy.
        Q3ActiveUser = new ActiveFileUser(settings.ActiveUser, Q3Users.Q3User, Q3Users.Q3UserList);
        this.driveInfo = driveInfo;
        foreach (var reg in Registers)
        {
            Add(reg);
        }
        this.settings = settings;
    }

    /// <summary>
    /// The new table gets a fresh active-user object, and registers reach it through Add, so every
    /// copied register is given that object and the current control mode.
    /// </summary>
    public RegisterTable Copy(RegisterTable? validateAgainst = null, DataRowWithCompareChanged? Comparer = null)
    {
        RegisterTable registerTable = new(settings, driveInfo);

        //if null there is no validating, if not null do advanced copy, all other cases should not happen
        if (validateAgainst is null)
        {
            SimpleCopy(registerTable);
        }
        else if (validateAgainst is RegisterTable otherTable)
        {
            AdvancedCopy(registerTable, otherTable, Comparer);
        }
        else
        {
            throw new InvalidOperationException(MagExplorer.Resources.Resources.InternalErrors.FlowControlBreakInRegisterCopyQ3);
        }

        return registerTable;
    }

    /// <summary>
    /// Select runs lazily inside AddRange, so each register is copied, reported to Comparer and
    /// then added before the next one is processed. TryGetById returns null when other has no
    /// register with the same ID, and that null is still passed to CopyValidatingAgainst and to
    /// Comparer.
    /// </summary>
    private void AdvancedCopy(RegisterTable newTable, RegisterTable other, DataRowWithCompareChanged? Comparer)
    {
        newTable.AddRange(Registers.Select(x =>
        {
            var otherReg = other.TryGetById(x.RegisterID);
            var Copy = (Register)x.CopyValidatingAgainst(otherReg);

            //subscribe notification when this object gets changed compared to the original
            if (Comparer is not null)
            {
                // The handler captures the counterpart found at copy time, so every later data
                // change of the copy is compared against that same register.
                Copy.DataChangeNotifier += (row, old, dp) =>
                {
                    Comparer((Register)row, otherReg!);
                };

                //emit this event for initialization
                Comparer(Copy, otherReg!);
            }

            return Copy;
        }));
    }

    /// <summary>
    /// Each register is duplicated with a with-expression and then added through Add, so the copy
    /// is stamped with the new table's active user and control mode.
    /// </summary>
    private void SimpleCopy(RegisterTable newTable)
    {
        //deep copy
        newTable.AddRange(Registers.Select(static x => x with { }));
    }

    /// <summary>
    /// Yields the registers here that pass Filter and have no equal counterpart with the same ID in
    /// registers; a counterpart counts as equal only if it exists, its comparer hash matches and
    /// comparer.Equals agrees. Filter receives the counterpart even when it is null. Example: ID 5
    /// with equal values on both sides is skipped, and ID 7, absent from registers, is yielded if
    /// Filter(reg, null) returns true.
    /// </summary>
    internal IEnumerable<Register> Except(RegisterTable registers, IEqualityComparer<Register> comparer, Func<Register, Register, bool> Filter)
    {
        foreach (var reg in Registers)
        {
            var otherReg = registers.TryGetById(reg.RegisterID);

            var equal = Filter(reg, otherReg!);
            if (equal)
            {
                if (otherReg is not null && comparer.GetHashCode(reg) == comparer.GetHashCode(otherReg) && comparer.Equals(reg, otherReg))
                { }
                else
                {
                    yield return reg;
                }
            }
        }
    }

    /// <summary>
    /// All registers of this table come first, then those of the other table that Except(this,
    /// comparer) returns, keeping only Register instances.
    /// </summary>
    internal IEnumerable<Register> Union(RegisterTable registers, IEqualityComparer<Register> comparer)
    {
        foreach (Register reg in Registers)
        {
            yield return reg;
        }

        foreach (var reg in registers.Except(this, comparer).OfType<Register>())
        {
            yield return reg;
        }
    }

    /// <summary>
    /// A register is yielded when a register with the same ID exists in the other table and their
    /// comparer hashes match; comparer.Equals is not called here.
    /// </summary>
    internal IEnumerable<Register> Intersect(RegisterTable registers, IEqualityComparer<Register> comparer)
    {
        foreach (var reg in Registers)
        {
            var otherReg = registers.TryGetById(reg.RegisterID);

            if (otherReg is not null)
            {
                var equal = comparer.GetHashCode(reg) == comparer.GetHashCode(otherReg);
                if (equal)
                {
                    yield return reg;
                }
            }
        }
    }

    /// <summary>
    /// The register's access value is mapped through the active user, and the row is kept only when
    /// the result includes Read.
    /// </summary>
    private IEnumerable<Register> GetDataRowsForDisplay()
    {
        return Registers.Where(x => Q3ActiveUser.GetAccess(x.Access).HasFlag(Read));
    }

    /// <summary>
    /// The steps run in this order: access filter, text filter, menu filter, modified-only filter
    /// and then sort. Everything stays lazy until ToImmutableList, which returns a snapshot.
    /// </summary>
    public override IReadOnlyList<DataRow> View(FilterAndSortInstructions filterAndSort = default)
    {
        // A default argument means ascending order, no text or menu filter and no filter options.
        if (filterAndSort == default)
        {
            filterAndSort = new(null, SortOrder.Ascending, "", "", default);
        }

        // With no column given, rows are sorted by the UserID column.
        var sortColumn = filterAndSort.DataColumn ?? ParameterFieldIdLists.ColumnForId(ParameterFieldId.UserID);
        var relevantDataRow = GetDataRowsForDisplay();

        //column filtering
        if (filterAndSort.TextFilter != "")
        {
            relevantDataRow = relevantDataRow.SearchUserVisibleDataPoints(Q3ActiveUser, filterAndSort.TextFilter, settings.AppConfig.FuzzyFilter);
        }

        //menu filtering
        if (filterAndSort.MenuFilter != "" && filterAndSort.MenuFilter != string.Format(Resources.Q3Drives.QuattroS, driveInfo.Version.Version))
        {
            // Substring match on each path's text, case-sensitive: with MenuFilter "Motor", a row
            // is kept when at least one of its paths contains "Motor". The filter is skipped when
            // it equals the drive's root menu name formatted with its version.
            relevantDataRow = relevantDataRow.Where(x => x.Path.Any(y => y.ToString().Contains(filterAndSort.MenuFilter)));
        }

        if (filterAndSort.FilterOptions.HasFlag(FilterOptions.ModifiedOnly))
        {
            relevantDataRow = relevantDataRow.Where(x => x.Modified);
        }

        // The column index is looked up again for each row's sort key. Any SortOrder other than
        // Ascending or Descending throws.
        relevantDataRow = filterAndSort.SortOrder switch
        {
            SortOrder.Ascending => relevantDataRow.OrderBy(register => register.DataPoints[HeaderRow.Columns.IndexOf(sortColumn)]),
            SortOrder.Descending => relevantDataRow.OrderByDescending(register => register.DataPoints[HeaderRow.Columns.IndexOf(sortColumn)]),
            _ => throw new InvalidOperationException(MagExplorer.Resources.Resources.InternalErrors.InvalidSortOrderInRegisterTable)
        };

        return relevantDataRow.ToImmutableList();
    }

    /// <summary>
    /// Comparison is only built against another RegisterTable; any other table type gives null.
    /// </summary>
    public override CompareTable<RegisterTable, Register>? Compare(Table<Register> otherTable) => otherTable is RegisterTable otherRegisterTable ? new CompareTableQ3(this, otherRegisterTable, settings, HeaderRow) : null;

    protected override Register GetByIndex(int index) => Registers[index];
    /// <summary>
    /// Unlike Add, this stores the value as given, and the Replace event carries the new item, the
    /// old item and the index.
    /// </summary>
    protected override void SetByIndex(int index, Register value)
    {
        if (value is null)
        {
            throw new NotSupportedException();
        }
        var item = value;
        var old = Registers[index];
        Registers[index] = item;

        CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, old, index));
    }

    /// <summary>
    /// The path goes through the path index, and an unknown path throws KeyNotFoundException.
    /// </summary>
    public override Register this[Uri Path] => Registers[Path];
    /// <summary>
    /// The cast keeps only the low 32 bits in an unchecked context; for example, 4294967301 looks
    /// up ID 5.
    /// </summary>
    public override Register? TryGetById(ulong id) => Registers.TryGetById((uint)id);

    /// <summary>
    /// Contains is checked first, and a KeyNotFoundException from the lookup is still turned into
    /// false, so this never throws for an unknown path.
    /// </summary>
    public override bool TryGetDataRow(Uri Path, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out Register dr)
    {
        dr = null;
        if (!Registers.Contains(Path))
        {
            return false;
        }
        try
        {
            dr = Registers[Path];
            return true;
        }
        catch (KeyNotFoundException)
        {
            return false;
        }
    }

    #region IListOfDataRow implementation

    #region ICollection<DataRow> implementation
    public override int Count => Registers.Count;

    public override event NotifyCollectionChangedEventHandler? CollectionChanged;

    public void AddRange(IEnumerable<Register> items)
    {
        foreach (Register item in items)
        {
            Add(item);
        }
    }

    /// <summary>
    /// The order matters: corrupt state is raised before the read-only check, so the corrupt
    /// register itself becomes read-only. The register is stamped and watched before it is stored.
    /// A RegisterID that is already present makes Registers.Add throw after these steps have run.
    /// The event index is Count - 1 because Add appends.
    /// </summary>
    public override void Add(Register reg)
    {
        if (reg.Corrupt)
        {
            Corrupt = true;
        }

        if (Corrupt)
        {
            reg.Attributes |= RegisterAttributes.ReadOnly;
        }

        reg.ControlMode = driveInfo.ControlMode;

        //copy registers will not generate active file user
        reg.ActiveUser = Q3ActiveUser;

        WatchDataPoints(reg);
        Registers.Add(reg);

        CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, reg, Registers.Count - 1));
    }

    /// <summary>
    /// Registers.Clear also empties the path index through ClearItems; listeners get a Reset.
    /// </summary>
    public override void Clear()
    {
        Registers.Clear();
        CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    public override bool Contains(Register item) => Registers.Contains(item);
    public override bool Contains(ulong itemId) => Registers.ContainsId((uint)itemId);
    /// <summary>
    /// Units selection counts as present under its own ID or under ID 526.
    /// </summary>
    internal bool Contains(SpecialRegisters registerId) => registerId switch
    {
        SpecialRegisters.UnitsSelection => Contains((uint)SpecialRegisters.UnitsSelection) || Contains(526),
        _ => Contains((uint)registerId),
    };
    public Register GetForId(uint registerID) => Registers.GetById(registerID);
    /// <summary>
    /// Units selection falls back to register 526 when register 308 is absent; every other value is
    /// looked up by its numeric ID, which throws if missing.
    /// </summary>
    internal Register GetForId(SpecialRegisters registerID) => registerID switch
    {
        SpecialRegisters.UnitsSelection when !Contains(308) => Registers.GetById(526),
        _ => Registers.GetById((uint)registerID),
    };
    /// <summary>
    /// This relies on Contains and GetForId above choosing the same register for units selection.
    /// </summary>
    internal bool TryGetForId(SpecialRegisters registerID, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out Register register)
    {
        if (Contains(registerID))
        {
            register = GetForId(registerID);
            return true;
        }
        else
        {
            register = null;
            return false;
        }
    }

    /// <summary>
    /// Writes in insertion order starting at arrayIndex; an array that is too short throws
    /// IndexOutOfRangeException partway through.
    /// </summary>
    public override void CopyTo(Register[] array, int arrayIndex)
    {
        int i = arrayIndex;
        foreach (var reg in Registers)
        {
            array[i++] = reg;
        }
    }

    public override void CopyTo(DataRow[] array, int arrayIndex)
    {
        int i = arrayIndex;
        foreach (var reg in Registers)
        {
            array[i++] = reg;
        }
    }
    #endregion

    #region IList<DataRow> implementation
    /// <summary>
    /// Null gives -1 instead of being looked up.
    /// </summary>
    public override int IndexOf(Register item) => item is null ? -1 : Registers.IndexOf(item);
    /// <summary>
    /// A null item is ignored without an event. Unlike Add, the item is not stamped or watched, and
    /// the corrupt state is not updated.
    /// </summary>
    public override void Insert(int index, Register item)
    {
        if (item is not null)
        {
            var r = item;
            Registers.Insert(index, r);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, r, index));
        }
    }

    /// <summary>
    /// Returns false for null or for an item not found; otherwise it goes through RemoveAt, so the
    /// event and the unwatching happen there.
    /// </summary>
    public override bool Remove(Register item)
    {
        if (item is not null)
        {
            Register? reg = item;
            var index = Registers.IndexOf(reg);
            if (index >= 0)
            {
                RemoveAt(index);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Listeners are notified before the register's data points are unwatched.
    /// </summary>
    public override void RemoveAt(int index)
    {
        var reg = Registers[index];
        Registers.RemoveAt(index);

        CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, reg, index));

        UnwatchDataPoints(reg);
    }
    #endregion

    #endregion

    #region overridden and delegated dictionary functions

    #region IEnumerable<DataRow> implementation
    /// <summary>
    /// One entry per register, in insertion order.
    /// </summary>
    public override IEnumerator<Register> GetEnumerator() => Registers.GetEnumerator();
    /// <summary>
    /// One entry per indexed path, in path order, so a register with two paths appears twice.
    /// </summary>
    internal IEnumerator<DataRow> GetEnumeratorWithDups() => Registers.GetEnumeratorWithDups();
    internal IEnumerable<DataRow> GetItemsWithDups() => Registers.GetItemsWithDups();
    #endregion

    #endregion

    /// <summary>
    /// Row 0 holds the password: a change there can switch the user and with it the set of readable
    /// rows, so a Reset is raised. Any other row raises a Replace that passes the same row as both
    /// new and old item.
    /// </summary>
    protected override void NotifyRowChanged(DataRow dataRow, PluginManager.Models.DriveModel.RegisterTable.TableDataPoint.DataPoint? old, PluginManager.Models.DriveModel.RegisterTable.TableDataPoint.DataPoint newDp)
    {
        //check if password has changed
        if (dataRow.RowIdentifier == 0)
        {
            UpdateQ3User(dataRow);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
        else
        {
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, dataRow, dataRow));
        }
    }

    /// <summary>
    /// Only a SelectionParameter can switch the user; other row types at ID 0 change nothing.
    /// </summary>
    private void UpdateQ3User(DataRow dataRow)
    {
        if (dataRow.RowIdentifier != 0)
        {
            throw new ArgumentException(MagExplorer.Resources.Resources.InternalErrors.InvalidRegisterExpectedPasswordQ3, nameof(dataRow));
        }
        if (dataRow is SelectionParameter selectionParameter)
        {
            Q3ActiveUser.SwitchUser(Q3Users.GetUserFromPassword(selectionParameter));
        }
    }

    /// <summary>
    /// Only a boxed ulong is accepted; a boxed int or uint returns null.
    /// </summary>
    public override Register? TryGetByIdentifier(object identifier)
    {
        if (identifier is ulong idCast)
        {
            return TryGetById(idCast);
        }
        return null;
    }

    /// <summary>
    /// This is a workaround because path is not saved in .mgf files, but needed for display
    /// </summary>
    public bool UpdateItemPathList(uint id, ImmutableList<string> Path)
    {
        var dr = Registers!.TryGetById(id);
        if (dr is not null)
        {
            // The ID becomes the final segment; for example, Path ["Motor","Speed"] with ID 42
            // gives ["Motor","Speed","42"], which is then turned into a URI.
            var pth = ImmutableList.CreateBuilder<string>();
            pth.AddRange(Path);
            pth.Add(id.ToString());
            // The register's own path list and the table's path index both get the new path.
            var uri = PluginManager.Utilities.UriUtils.PathToUri(pth.ToImmutableList());
            // The index is only updated when dr.Path.Add reports the path as new. The method
            // returns true whenever the register exists, whether or not a path was added.
            if (dr.Path.Add(uri))
                Registers.AddPathForId(uri, id);
            return true;
        }
        return false;
    }


    /// <summary>
    /// Provides Register Ids for access by the Encoder Position manager.
    /// </summary>
    internal ICollection<uint> RegisterIds()
    {
        // KeyedCollection creates its dictionary only when the first item is added, so an empty
        // table returns an empty collection.
        return Registers.GetKeys();
    }

    #region internal classes for more speed

    /// <summary>
    /// Keeps the ID-keyed collection and PathToId in step: inserting, replacing, removing and
    /// clearing items update both.
    /// </summary>
    private sealed class RegisterDictionary : System.Collections.ObjectModel.KeyedCollection<uint, Register>, IDisposable
    {
        private bool disposedValue;
        /// <summary>
        /// Several paths can map to one ID, and the entries are ordered by the URI comparer.
        /// </summary>
        private readonly SortedDictionary<Uri, uint> PathToId = new(PluginManager.Utilities.UriUtils.Comparer);

        public IEnumerable<DataRow> GetItemsWithDups()
        {
            foreach (var pair in PathToId)
            {
                yield return this[pair.Value];
            }
        }

        public IEnumerator<DataRow> GetEnumeratorWithDups()
        {
            foreach (var pair in PathToId)
            {
                yield return this[pair.Value];
            }
        }

        /// <summary>
        /// A URI with fewer than two segments is never found. When the first segment equals "id"
        /// (ignoring case), the second segment is parsed as an ID; otherwise the whole URI is
        /// looked up in the path index.
        /// </summary>
        public bool Contains(Uri uri)
        {
            if (uri.Segments.Length < 2)
            {
                return false;
            }

            if (uri.Segments[0].Equals("id", StringComparison.InvariantCultureIgnoreCase))
            {
                return uint.TryParse(uri.Segments[1], out var id) && Contains(id);
            }
            else
            {
                return PathToId.TryGetValue(uri, out var id) && Contains(id);
            }
        }
        public bool ContainsId(uint id) => Contains(id);
        public Register GetById(uint id) => this[id];
        public Register? TryGetById(uint id)
        {
            if (!ContainsId(id))
            {
                return null;
            }
            return GetById(id);
        }

        protected override uint GetKeyForItem(Register item) => item.RegisterID;

        protected override void InsertItem(int index, Register item)
        {
            base.InsertItem(index, item);
            // Every path is indexed, as in SetItem and RemoveItem; a path already in the index
            // makes Add throw after the item was stored.
            foreach (var pth in item.Path)
            {
                PathToId.Add(pth, GetKeyForItem(item));
            }
        }

        /// <summary>
        /// SortedDictionary.Add throws ArgumentException if the path is already indexed.
        /// </summary>
        public void AddPathForId(Uri Path, uint id)
        {
            PathToId.Add(Path, id);
        }

        /// <summary>
        /// Both the path index and the items are emptied.
        /// </summary>
        protected override void ClearItems()
        {
            PathToId.Clear();
            base.ClearItems();
        }

        /// <summary>
        /// The old register's paths leave the index before the new register's paths enter it, so a
        /// replacement that keeps the same path does not collide with itself.
        /// </summary>
        protected override void SetItem(int index, Register item)
        {
            var old = this[index];
            base.SetItem(index, item);
            foreach (var pth in old.Path)
            {
                PathToId.Remove(pth);
            }

            foreach (var pth in item.Path)
            {
                PathToId.Add(pth, GetKeyForItem(item));
            }
        }

        /// <summary>
        /// The register's paths are only dropped from the index after base.RemoveItem has removed
        /// it.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            foreach (var pth in item.Path)
            {
                PathToId.Remove(pth);
            }
        }

        /// <summary>
        /// An unindexed path throws KeyNotFoundException from PathToId.
        /// </summary>
        public Register this[Uri Path] => this[PathToId[Path]];

        internal ICollection<uint> GetKeys()
        {
            return Dictionary?.Keys ?? (ICollection<uint>)[];
        }

        /// <summary>
        /// When disposing, each register is disposed first; then both the items and the path index
        /// are emptied.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    foreach (var datarow in this)
                    {
                        datarow.Dispose();
                    }
                }
                this.Clear();
                PathToId.Clear();
                disposedValue = true;

            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    #endregion
}
