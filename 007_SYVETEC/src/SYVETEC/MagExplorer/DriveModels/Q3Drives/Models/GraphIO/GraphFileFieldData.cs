/*
 * Describes how each logged field of a graph file is shown: as a decimal with sign, precision and
 * units, as plain hexadecimal, or as a bitmap with a name per bit. The decimal and bitmap records
 * are built from the drive's data-log attribute messages, and the base type serializes to JSON
 * with a type discriminator.
 */
using com.syvetec.q3.serial_com;
using com.syvetec.q3.serial_com.features.data_log;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using System.CodeDom.Compiler;
using System.Collections.Immutable;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.GraphIO;

/// <summary>
/// A derived type that is not listed here serializes as the base record, which keeps only FieldName
/// and Index.
/// </summary>
[JsonPolymorphic(UnknownDerivedTypeHandling = JsonUnknownDerivedTypeHandling.FallBackToNearestAncestor)]
[JsonDerivedType(typeof(GraphFileDecimalFieldData), "GraphFileDecimalFieldData")]
[JsonDerivedType(typeof(GraphFileHexadecimalFieldData), "GraphFileHexadecimalFieldData")]
[JsonDerivedType(typeof(GraphFileBitmapFieldData), "GraphFileBitmapFieldData")]
internal abstract record GraphFileFieldData(string FieldName, uint Index);

internal record GraphFileDecimalFieldData(string FieldName, bool Signed, uint Precision,
    string Units, uint Index) : GraphFileFieldData(FieldName, Index)
{
    /// <summary>
    /// Takes the sign flag, precision and units text from the attribute message, and the field name
    /// and index from the caller.
    /// </summary>
    internal static GraphFileDecimalFieldData New(string FieldName,
        Response_Data_Log_Data_Attributes_Decimal rdldad, uint index) =>
        new(FieldName, rdldad.MIsSigned, rdldad.MPrecision, rdldad.MUnits!.Value, index);
}

internal record GraphFileHexadecimalFieldData(string FieldName, uint Index) : GraphFileFieldData(FieldName, Index);

internal partial record GraphFileBitmapFieldData(string FieldName,
    IReadOnlyList<string> BitNames, uint Index) : GraphFileFieldData(FieldName, Index)
{
    internal static GraphFileBitmapFieldData New(string FieldName,
        Response_Data_Log_Data_Attributes_Binary rdldab, uint index) =>
        new(FieldName, GetBitStrings(rdldab), index);

    /// <summary>
    /// Picks the binary attribute fields whose names carry a bit number and sorts them by that
    /// number as an integer, so bit 10 comes after bit 2. Each field is then read as String24 text.
    /// An unset field, or one that is not a String24, gives a null entry, so each position still
    /// matches its sorted bit field.
    /// </summary>
    private static ImmutableArray<string> GetBitStrings(Response_Data_Log_Data_Attributes_Binary rdldab)
    {
        var bitFields = Response_Data_Log_Data_Attributes_Binary.Descriptor.Fields.InDeclarationOrder()
            .Select(x => (fieldInfo: x, id: GetBitId(x.Name))).Where(a => a.id is not null)
            .OrderBy(a => a.id);

        var bitStrings = bitFields.Select(a => (x: a,
            fieldValue: a.fieldInfo.Accessor.HasValue(rdldab) ?
                a.fieldInfo.Accessor.GetValue(rdldab) as String24 : null));

        return bitStrings.Select(a => a.fieldValue?.Value).ToImmutableArray()!;
    }

    private static int? GetBitId(string str)
    {
        // The pattern is not anchored, so a name only has to contain m_bit_N_reference. Names
        // without it give null and are dropped.
        var m = BitNumberFeild().Match(str);
        return m.Success ? int.Parse(m.Groups["bitId"].ValueSpan) : null;
    }

    [GeneratedRegex("m_bit_(?<bitId>\\d+)_reference")]
    private static partial Regex BitNumberFeild();
}
