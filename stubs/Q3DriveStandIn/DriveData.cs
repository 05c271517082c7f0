// Part of the STAND-IN Q3 drive (see Program.cs): the drive's contents, read from a JSON data
// file (drive.json beside the program) and kept up to date by the writes the drive takes.
using System.Text.Json;

namespace Q3DriveStandIn;

internal sealed class DriveData
{
    public DriveIdentity Info { get; set; } = new();
    public List<Menu> Menus { get; set; } = [];
    public List<Parameter> Parameters { get; set; } = [];
    public List<uint> Dashboard { get; set; } = [];
    public DataLogFields DataLogFields { get; set; } = new();
    public List<DataLog> DataLogs { get; set; } = [];

    private static readonly JsonSerializerOptions Options = new() { PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip };

    public static DriveData Load(string file) =>
        JsonSerializer.Deserialize<DriveData>(File.ReadAllText(file), Options) ?? throw new InvalidDataException(file);

    public Parameter? Find(uint id) => Parameters.FirstOrDefault(p => p.Id == id);
}

internal sealed class DriveIdentity
{
    public string Firmware { get; set; } = "0312.07";
    public uint SupportMask { get; set; }
    /// <summary>DC, IOL, ICL, PM or AF.</summary>
    public string Mode { get; set; } = "DC";
    /// <summary>A VendorId name, e.g. STANDARD.</summary>
    public string Vendor { get; set; } = "STANDARD";
}

internal sealed class Menu
{
    public string Ref { get; set; } = "";
    public string Title { get; set; } = "";
    public List<Submenu> Submenus { get; set; } = [];
}

internal sealed class Submenu
{
    public string Ref { get; set; } = "";
    public string Title { get; set; } = "";
    public List<uint> Parameters { get; set; } = [];
}

internal sealed class Parameter
{
    public uint Id { get; set; }
    public string UserId { get; set; } = "";
    public string Title { get; set; } = "";
    /// <summary>numeric, signed, selection, string or datetime.</summary>
    public string Kind { get; set; } = "numeric";
    /// <summary>The raw value; a signed value is kept as its two's complement.</summary>
    public long Value { get; set; }
    public long Default { get; set; }
    public long Min { get; set; }
    public long Max { get; set; } = uint.MaxValue;
    public uint Precision { get; set; }
    public string Units { get; set; } = "";
    public string Radix { get; set; } = "DECIMAL";
    /// <summary>user, engineer or factory: the lowest level that may see the parameter.</summary>
    public string Access { get; set; } = "user";
    public bool ReadOnly { get; set; }
    /// <summary>The drive modes the parameter is shown in; empty means all.</summary>
    public List<string> Modes { get; set; } = [];
    public List<Choice> Choices { get; set; } = [];
    /// <summary>The text of a string parameter.</summary>
    public string Text { get; set; } = "";
    /// <summary>The value of a date-time parameter.</summary>
    public ulong DateTime { get; set; }
}

internal sealed class Choice
{
    public uint Value { get; set; }
    public string Text { get; set; } = "";
}

internal sealed class DataLogFields
{
    public List<LogField> Common { get; set; } = [];
    public List<LogField> Control { get; set; } = [];
    public List<LogField> Oem { get; set; } = [];
}

internal sealed class LogField
{
    public string Name { get; set; } = "";
    /// <summary>decimal, hex or binary.</summary>
    public string Type { get; set; } = "decimal";
    public bool Signed { get; set; }
    public uint Precision { get; set; }
    public string Units { get; set; } = "";
    /// <summary>Names of the bits of a binary field, bit 0 first.</summary>
    public List<string> Bits { get; set; } = [];
}

internal sealed class DataLog
{
    public uint Slot { get; set; }
    public DateTimeOffset Time { get; set; }
    public uint Period { get; set; }
    public string Reason { get; set; } = "";
    public List<LogEntry> Entries { get; set; } = [];
}

internal sealed class LogEntry
{
    public List<uint> Common { get; set; } = [];
    public List<uint> Control { get; set; } = [];
    public List<uint> Oem { get; set; } = [];
}
