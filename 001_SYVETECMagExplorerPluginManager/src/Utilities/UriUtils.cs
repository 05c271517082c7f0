/*
 * Helpers for URIs used as paths: building one from path segments, reading its query as a
 * dictionary, and ordering URIs by path segment.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SYVETEC.MagExplorer.PluginManager.Utilities;

public static class UriUtils
{
    /// <summary>
    ///     Returns a Uri to the path by joining each element together as segments in the uri
    /// </summary>
    public static Uri PathToUri(IEnumerable<string> path)
    {
        var sb = new StringBuilder();
        // Parts are joined as given, without escaping; for ["a","b"] the text is "par:/a/b".
        sb.Append("par:");
        foreach (var pathPart in path)
        {
            sb.Append('/').Append(pathPart);
        }

        return new(sb.ToString());
    }

    /// <summary> Returns query parameters as a Dictionary of name value pairs </summary>
    public static Dictionary<string, string> QueryDict(this Uri uri)
    {
        var dict = new Dictionary<string, string>();

        // Pairs are split on commas. An empty query yields one entry with an empty key and an
        // empty value.
        foreach (var pair in uri.Query.TrimStart('?').Split(','))
        {
            var split = pair.Split('=');
            switch (split.Length)
            {
                case > 1:
                    // Keys are lower-cased, and a later duplicate replaces an earlier one. Any
                    // further '=' parts are joined with '-', so "X=1=2" gives x → "1-2".
                    dict[split[0].ToLowerInvariant()] = string.Join('-', split[1..]);
                    break;
                case 1:
                    dict[split[0].ToLowerInvariant()] = "";
                    break;
            }
        }

        return dict;
    }

    private static readonly Lazy<IComparer<Uri>> _Comparer = new(() => new UriPathComparer());

    public static IComparer<Uri> Comparer = _Comparer.Value;

    private sealed class UriPathComparer : IComparer<Uri>
    {
        public int Compare(Uri? x, Uri? y)
        {
            // A null Uri sorts after any non-null one.
            if (x is null && y is not null) return 1;
            if (x is not null && y is null) return -1;
            if (x is null && y is null) return 0;

            if (x is null || y is null) throw new InvalidOperationException();

            for (var i = 0; i < Math.Min(x.Segments.Length, y.Segments.Length); i++)
            {
                var s1 = x.Segments[i];
                var s2 = y.Segments[i];

                // Segments compare with string.CompareTo, which is culture-sensitive. When all
                // shared segments match, the Uri with fewer segments comes first.
                var res = s1.CompareTo(s2);
                if (res != 0)
                    return res;
            }

            if (x.Segments.Length < y.Segments.Length) return -1;
            if (y.Segments.Length < x.Segments.Length) return 1;

            return 0;
        }
    }
}
