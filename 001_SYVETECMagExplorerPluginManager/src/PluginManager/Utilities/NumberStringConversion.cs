using System.Globalization;

namespace PluginManager.Utilities;

/// <summary>
/// Numbers as the tables show and take them: decimal with a fixed count of fraction digits (a
/// value of 1234 with precision 2 reads "12.34"), or whole numbers in base 2, 8 or 16 written with
/// a 0b, 0o or 0x prefix.
/// </summary>
public static class NumberStringConversion
{
    public enum Radix
    {
        Binary = 2,
        Octal = 8,
        Decimal = 10,
        Hexadecimal = 16,
    }

    private static string Prefix(Radix radix) => radix switch
    {
        Radix.Binary => "0b",
        Radix.Octal => "0o",
        Radix.Hexadecimal => "0x",
        _ => "",
    };

    /// <summary>
    /// A precision above 0 always writes decimal; a radix other than 2, 8 or 16 writes decimal too.
    /// </summary>
    public static string WithRadixOrPrecision(this long value, int radix, uint precision)
    {
        if (precision > 0)
        {
            decimal scaled = value / (decimal)Math.Pow(10, precision);
            return scaled.ToString("F" + precision, CultureInfo.InvariantCulture);
        }

        return radix is 2 or 8 or 16
            ? Prefix((Radix)radix) + Convert.ToString(value, radix)
            : value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Reads text written by WithRadixOrPrecision; the prefix may be left out. A decimal with more
    /// fraction digits than the precision holds is refused.
    /// </summary>
    public static bool TryParseLong(this string text, out long value, Radix radix, uint precision)
    {
        value = 0;
        text = text.Trim();
        if (radix == Radix.Decimal || precision > 0)
        {
            if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal number))
                return false;
            decimal scaled = number * (decimal)Math.Pow(10, precision);
            if (scaled != decimal.Truncate(scaled) || scaled < long.MinValue || scaled > long.MaxValue)
                return false;
            value = (long)scaled;
            return true;
        }

        if (text.StartsWith(Prefix(radix), StringComparison.OrdinalIgnoreCase))
            text = text[Prefix(radix).Length..];
        try
        {
            value = Convert.ToInt64(text, (int)radix);
            return true;
        }
        catch (Exception e) when (e is FormatException or OverflowException or ArgumentException)
        {
            return false;
        }
    }
}
