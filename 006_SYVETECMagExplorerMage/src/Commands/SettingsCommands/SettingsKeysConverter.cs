namespace SYVETEC.MagExplorer.Mage.Commands.SettingsCommands;

using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;

/// <summary>Converts a string value or int value to a SettingsKeys value. Do not use this TypeConverter for anything else than SettingsKeys!</summary>
public partial class SettingsKeysConverter : TypeConverter
{
    /// <inheritdoc />
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        return sourceType == typeof(string) || sourceType == typeof(int) || sourceType == typeof(uint);
    }

    /// <inheritdoc />
    public override bool CanConvertTo(ITypeDescriptorContext context, [NotNullWhen(true)] Type destinationType)
    {
        return destinationType is not null && (destinationType == typeof(string) || destinationType == typeof(int) || destinationType == typeof(uint));
    }

    /// <inheritdoc />
    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        // Integers are cast without checking, so any int or uint gives a SettingsKeys value, even
        // one that names no member.
        return value switch
        {
            int intVal => (SettingsKeys)intVal,
            uint uintVal => (SettingsKeys)uintVal,
            string valString => this.ConvertFromString(context, culture, valString),
            _ => base.ConvertFrom(context, culture, value)!,
        };
    }

    /// <inheritdoc />
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
        if(destinationType == typeof(string))
        {
            return base.ConvertTo(context, culture, value, destinationType)!;
        }

        // The null check comes after the string branch so that converting null to string is still
        // handled by the base converter.
        if(value == null)
            throw this.GetConvertToException(value, typeof(string));

        if(destinationType == typeof(int))
        {
            // The unboxing cast only works when the boxed value is exactly int, so a boxed
            // SettingsKeys here throws InvalidCastException.
            return (int)value;
        }
        else if(destinationType == typeof(uint))
        {
            return (uint)value;
        }
        else
        {
            throw this.GetConvertToException(value, typeof(uint));
        }

    }

    private SettingsKeys? ConvertFromString(ITypeDescriptorContext context, CultureInfo culture, string value)
    {
        // Matching is tried in order: the exact member name, then the cleaned string, then the
        // Description text, then the base converter; None is rejected at every step so it can
        // never be chosen by name.
        if(Enum.TryParse<SettingsKeys>(value, true, out var res) && res != SettingsKeys.None)
        {
            return res;
        }

        if(Enum.TryParse<SettingsKeys>(this.CleanString(value), true, out res) && res != SettingsKeys.None)
        {
            return res;
        }

        // A key with no Description attribute is never yielded, and when nothing matches,
        // FirstOrDefault gives a default tuple whose Key is the enum's zero value, which the
        // None test below relies on.
        res = GetValueDescriptionPairs().FirstOrDefault(item => item.Description.Equals(value, StringComparison.InvariantCultureIgnoreCase)).Key;

        if(res != SettingsKeys.None)
        {
            return res;
        }

        var val = base.ConvertFrom(context, culture, value)!;

        if(val is SettingsKeys conv && conv != SettingsKeys.None)
        {
            return conv;
        }

        throw this.GetConvertFromException(value);

    }

    /// <summary>
    /// Keeps only letters and digits, so "--license", "li_cense" and "License" read alike.
    /// </summary>
    private string CleanString(string value) => string.Concat(value.Where(char.IsLetterOrDigit));

    private static IEnumerable<(SettingsKeys Key, string Description)> GetValueDescriptionPairs()
    {
        var settingKeyType = typeof(SettingsKeys);

        foreach(var keyValue in Enum.GetValues<SettingsKeys>())
        {
            // Members without a name or member info are skipped instead of failing, so the list
            // holds only described members.
            var memberName = Enum.GetName(typeof(SettingsKeys), keyValue);
            if(memberName is null)
            {
                continue;
            }

            var memberInfo = settingKeyType.GetMember(memberName);
            if(memberInfo.Length == 0)
            {
                continue;
            }

            var metaData = memberInfo[0].GetCustomAttribute<DescriptionAttribute>();
            if(metaData is not null)
            {
                yield return (keyValue, metaData.Description);
            }
        }
    }
}
