/*
 * Holds a set of URIs, shown as text joined with ';' and read from text split on ';'. Equality is
 * set equality and the hash XORs the element hashes. The numeric views are that hash, so equal
 * sets give equal numbers whatever their order. Ordering looks only at each set's first URI by
 * case-insensitive path.
 */
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint
{
    public  record MultiUriDataPoint : DataPoint, IComparable<MultiUriDataPoint>
    {
        /// <summary>
        /// The volatile modifier covers reads and writes of the set reference, not the set's
        /// contents.
        /// </summary>
        private volatile HashSet<Uri> _value = new();


        public HashSet<Uri> Value { get => _value; set => _value = value; }

        public override string? Text
        {
            get => string.Join(';', _value);
            set => throw new NotImplementedException();
        }

        public override uint UIntValue { get => (uint)this.GetHashCode(); set => throw new NotImplementedException(); }

        public override long LongValue { get => this.GetHashCode(); set => throw new NotImplementedException(); }

        public virtual bool Equals(MultiUriDataPoint? mudp) => mudp is not null && _value.SetEquals(mudp._value);

        /// <summary>
        /// The hash combines each element hash regardless of set enumeration order.
        /// </summary>
        public override int GetHashCode()
        {
            // An empty set hashes to 0; XOR makes the result independent of enumeration order,
            // which keeps it consistent with SetEquals.
            int hc = 0;
            foreach (var uri in _value)
                hc ^= uri.GetHashCode();
            return hc;
        }



        private class UriComparer : IComparer<Uri>
        {
            public int Compare(Uri? x, Uri? y)
            {
                if (y is null && x is not null) return -1;
                else if(x is null && y is not null) return 1;
                else if(x is null && y is null) return 0; 
                // Only the path component is compared, escaped and case-insensitively, so URIs
                // that differ only in host or query compare equal.
                return Uri.Compare(x, y, UriComponents.Path, UriFormat.UriEscaped, StringComparison.InvariantCultureIgnoreCase);
            }
        }

        private class UriDataPointValidator : IDataPointValidator
        {
            public bool ValidateCurrent(DataPoint dp)
            {
                // For another data point type, its text is split on ';' and every part must form a
                // relative or absolute URI.
                if (dp is MultiUriDataPoint) return true;
                else return dp.Text.Split(';').All(x => Uri.TryCreate(x,UriKind.RelativeOrAbsolute, out _));
            }

            public bool ValidateNew(DataPoint dp, string newData) => newData.Split(';').All(x => Uri.TryCreate(x,UriKind.RelativeOrAbsolute, out _));

            public static bool ValidateNew(string newData, [NotNullWhen(true)] out HashSet<Uri>? newUriSet)
            {
                // Duplicates collapse in the HashSet; the first invalid entry returns false with
                // newUriSet still null, so a partial set is never returned.
                var splitData = newData.Split(';');
                var uriSet = new HashSet<Uri>();
                newUriSet = null;    
                foreach (var uri in splitData)
                {
                    if (Uri.TryCreate(uri, UriKind.RelativeOrAbsolute, out var newUri))
                    {
                        uriSet.Add(newUri);
                    }
                    else return false;
                }
                newUriSet = uriSet;
                return true;
            }

        }

        protected override IDataPointValidator DefaultValidator => new UriDataPointValidator();

        public override bool SetNew(string newData) 
        {
                if(UriDataPointValidator.ValidateNew(newData, out var newUriSet))
                {
                    this.Value = newUriSet;
                    return true;
                }
            return false;
        }

        public override int CompareTo(DataPoint? other) => other is MultiUriDataPoint mUDP ? CompareTo(mUDP) : base.CompareTo(other);

        public int CompareTo(MultiUriDataPoint? other)
        {
            if(other is null) return -1;
            UriComparer comparer = new();
            // Both sets are sorted by path and only their first elements are compared, so {"/b",
            // "/a"} against {"/a", "/c"} ties at 0.
            var thisValueOrdered = _value.Order(comparer);
            var otherValueOrdered = other._value.Order(comparer);
            var thisFirst = thisValueOrdered.FirstOrDefault();
            var otherFirst = otherValueOrdered.FirstOrDefault();
            // With the arguments swapped, a set whose first path "/b" is compared to one starting
            // at "/a" gets a negative result.
            return comparer.Compare(otherFirst, thisFirst); //Intentional swap thisFirst with otherFirst
        }
    }
}
