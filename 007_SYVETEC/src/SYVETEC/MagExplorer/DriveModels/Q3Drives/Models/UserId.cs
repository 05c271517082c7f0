/*
 * Gives Q3 parameters a readable id made of a menu letter and an item number, parsed from and
 * printed as text like "A-12". Ids are ordered by letter and then by number. A TypeConverter turns
 * them to and from strings.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models;

[TypeConverter(typeof(UserIdConverter))]
internal record UserId : HumanId
{
    public static UserId New(string text) => new(text);

    public UserId(string text)
    {
        // The pattern is not anchored, so the first letter-dash-digits run in the text is used,
        // and no match throws FormatException; "A-012" gives menu 'A' and item 12, and Text then
        // prints "A-12".
        var match = UserIdExtensions.UserIdParseRegex().Match(text);
        if (match.Success)
        {
            menu = match.Groups["menuId"].ValueSpan[0];
            item = int.Parse(match.Groups["itemId"].ValueSpan);
        }
        else
            throw new FormatException();
    }

    public UserId(char menu, int item)
    {
        this.menu = menu;
        this.item = item;
    }

    private readonly char menu;
    private readonly int item;

    public override string Text => $"{menu}-{item}";

    public override int CompareTo(object? obj)
    {
        // Anything that is not a UserId, including null, makes this return -1, which places this
        // id first.
        if (obj is not UserId id)
            return -1;

        // Letters compare by char code, so uppercase sorts before lowercase and "B-1" precedes
        // "a-1".
        var first = menu.CompareTo(id.menu);
        return first != 0 ? first : item.CompareTo(id.item);
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        return base.PrintMembers(builder);
    }
}

internal class UserIdConverter:TypeConverter
{
    public override bool CanConvertFrom(ITypeDescriptorContext? context, Type sourceType) =>
        sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

    public override bool CanConvertTo(ITypeDescriptorContext? context, 
        [NotNullWhen(true)] Type? destinationType) =>
        destinationType == typeof(string) || base.CanConvertTo(context, destinationType);

    public override object ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object value)
    {
        if (value is string str)
            return new UserId(str);
        return base.ConvertFrom(context, culture, value)!;
    }

    public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, 
        object? value, Type destinationType)
    {
        // Only UserId to string is handled here, through Text; all other pairs go to the base
        // converter.
        if (value is not UserId id || typeof(string) != destinationType)
            return base.ConvertTo(context, culture, value, destinationType);

        return id.Text;
    }
}

internal static partial class UserIdExtensions
{
    [GeneratedRegex("(?<menuId>[a-zA-Z])-(?<itemId>\\d{0,4})")]
    public static partial System.Text.RegularExpressions.Regex UserIdParseRegex();
}
