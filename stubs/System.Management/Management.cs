// STAND-IN for Windows' WMI (System.Management), which does not exist on Linux. It holds only the
// members that 001's SerialWatcher calls. Plug-and-play serial devices are the JSON files in the
// folder that MAGEXPLORER_PNP_DEVICES names (default: <temp>/magexplorer-pnp-devices), one file a
// device: flat string properties such as Name, PNPDeviceID, Manufacturer, Description, and device
// properties named DEVPKEY_*. A file that appears, changes or goes raises the matching
// __Instance*Event, as WMI's Win32_PnPEntity events would.
using System.Collections;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace System.Management;

public class ManagementException(string message) : Exception(message);

public class ManagementPath(string className)
{
    public string ClassName { get; } = className;
}

public class PropertyData(object? value)
{
    public object? Value { get; } = value;
}

public class PropertyDataCollection(IReadOnlyDictionary<string, object?> values)
{
    public PropertyData this[string name] =>
        values.TryGetValue(name, out object? value) ? new(value) : throw new ManagementException(name);
}

public class ManagementBaseObject : IDisposable
{
    private readonly Dictionary<string, object?> values;

    internal ManagementBaseObject(string className, IDictionary<string, object?> values)
    {
        ClassPath = new(className);
        this.values = new(values, StringComparer.OrdinalIgnoreCase);
        Properties = new(this.values);
    }

    public ManagementPath ClassPath { get; }

    public PropertyDataCollection Properties { get; }

    public object GetPropertyValue(string propertyName) => Properties[propertyName].Value!;

    public void Dispose()
    {
    }
}

public class ManagementObject : ManagementBaseObject
{
    private readonly Dictionary<string, string> deviceProperties;

    internal ManagementObject(Dictionary<string, string> file)
        : base("Win32_PnPEntity", file.Where(p => !IsDeviceProperty(p.Key)).ToDictionary(p => p.Key, p => (object?)p.Value))
    {
        deviceProperties = file.Where(p => IsDeviceProperty(p.Key)).ToDictionary(p => p.Key, p => p.Value);
    }

    internal static bool IsDeviceProperty(string name) => name.StartsWith("DEVPKEY_", StringComparison.Ordinal);

    /// <summary>
    /// GetDeviceProperties: args[0] holds the key names, args[1] receives one object (KeyName,
    /// Data) for each key the device has.
    /// </summary>
    public object? InvokeMethod(string methodName, object?[] args)
    {
        if (methodName != "GetDeviceProperties")
            throw new ManagementException(methodName);
        args[1] = ((string[])args[0]!)
            .Where(deviceProperties.ContainsKey)
            .Select(key => new ManagementBaseObject("Win32_PnPDevicePropertyString",
                new Dictionary<string, object?> { ["KeyName"] = key, ["Data"] = deviceProperties[key] }))
            .ToArray();
        return 0u;
    }
}

public class ManagementObjectCollection(IReadOnlyList<ManagementObject> items) : IEnumerable<ManagementBaseObject>
{
    public int Count => items.Count;
    public IEnumerator<ManagementBaseObject> GetEnumerator() => items.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

/// <summary>
/// Answers a Win32_PnPEntity query with the announced devices; a DeviceID="..." condition picks one.
/// </summary>
public partial class ManagementObjectSearcher(string scope, string query) : IDisposable
{
    public ManagementObjectSearcher(string query) : this(@"root\CIMV2", query)
    {
    }

    [GeneratedRegex("DeviceID=\"((?:[^\"\\\\]|\\\\.)*)\"")]
    private static partial Regex DeviceIdCondition();

    public ManagementObjectCollection Get()
    {
        Match match = DeviceIdCondition().Match(query);
        string? deviceId = match.Success ? Regex.Unescape(match.Groups[1].Value) : null;
        return new(PnpDeviceFolder.ReadAll()
            .Select(file => new ManagementObject(file))
            .Where(mo => deviceId is null || string.Equals(mo.Properties["PNPDeviceID"].Value as string, deviceId, StringComparison.OrdinalIgnoreCase))
            .ToList());
    }

    public void Dispose()
    {
    }
}

public class EventArrivedEventArgs(ManagementBaseObject newEvent) : EventArgs
{
    public ManagementBaseObject NewEvent { get; } = newEvent;
}

public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

/// <summary>
/// Raises __InstanceCreationEvent, __InstanceModificationEvent and __InstanceDeletionEvent for the
/// device files of the folder, each with the device as its TargetInstance.
/// </summary>
public class ManagementEventWatcher(string scope, string query) : IDisposable
{
    private FileSystemWatcher? watcher;
    private readonly Dictionary<string, Dictionary<string, string>> known = [];

    public event EventArrivedEventHandler? EventArrived;

    public void Start()
    {
        string folder = PnpDeviceFolder.Path;
        foreach (string file in Directory.EnumerateFiles(folder, "*.json"))
            Remember(file);
        watcher = new(folder, "*.json") { NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite };
        watcher.Created += (_, e) => Raise("__InstanceCreationEvent", Remember(e.FullPath));
        watcher.Changed += (_, e) => Raise("__InstanceModificationEvent", Remember(e.FullPath));
        watcher.Deleted += (_, e) =>
        {
            lock (known)
                if (known.Remove(e.FullPath, out var device))
                    Raise("__InstanceDeletionEvent", device);
        };
        watcher.EnableRaisingEvents = true;
    }

    private Dictionary<string, string>? Remember(string file)
    {
        if (PnpDeviceFolder.Read(file) is not { } device)
            return null;
        lock (known)
            known[file] = device;
        return device;
    }

    private void Raise(string eventClass, Dictionary<string, string>? device)
    {
        if (device is null)
            return;
        EventArrived?.Invoke(this, new(new ManagementBaseObject(eventClass,
            new Dictionary<string, object?> { ["TargetInstance"] = new ManagementObject(device) })));
    }

    public void Stop()
    {
        if (watcher is not null)
            watcher.EnableRaisingEvents = false;
    }

    public void Dispose() => watcher?.Dispose();
}

internal static class PnpDeviceFolder
{
    public static string Path
    {
        get
        {
            string path = Environment.GetEnvironmentVariable("MAGEXPLORER_PNP_DEVICES")
                ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "magexplorer-pnp-devices");
            Directory.CreateDirectory(path);
            return path;
        }
    }

    public static IEnumerable<Dictionary<string, string>> ReadAll() =>
        Directory.EnumerateFiles(Path, "*.json").Select(Read).OfType<Dictionary<string, string>>();

    /// <summary>
    /// A file that is being written or is not a flat JSON object of strings reads as no device.
    /// </summary>
    public static Dictionary<string, string>? Read(string file)
    {
        try
        {
            return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file));
        }
        catch (Exception e) when (e is IOException or JsonException)
        {
            return null;
        }
    }
}
