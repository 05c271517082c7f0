/*
 * Converts between strings and FileInfo. A string becomes a FileInfo for that path, and a FileInfo
 * becomes its full path. All other source or target types are handed to the base TypeConverter.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace SYVETEC.MagExplorer.Mage.Utilities;

internal class FileInfoTypeConverter : TypeConverter
{
    public override bool CanConvertFrom(ITypeDescriptorContext? context, Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

    public override bool CanConvertTo(ITypeDescriptorContext? context, [NotNullWhen(true)] Type? destinationType) => destinationType == typeof(string) || base.CanConvertTo(context, destinationType);

    public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object? value)
    {
        // The file need not exist. A relative path such as "out.txt" resolves against the current
        // directory, so converting it back yields the absolute path.
        if (value is string path)
            return new FileInfo(path);

        return base.ConvertFrom(context, culture, value);
    }

    public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type destinationType)
    {
        if (destinationType == typeof(string) && value is FileInfo file)
            return file.FullName;

        return base.ConvertTo(context, culture, value, destinationType);
    }
}
