using System.Collections.Immutable;

namespace PluginManager.Coms.Profile;

/// <summary>Information regarding attributes of the serial port device</summary>
/// <remarks>Description has been added to match other OS implementaions</remarks>
public readonly record struct SerialInfo
{
    /// <summary>
    /// Value of {HKLM\SYSTEM\CurrentControlSet\Enum\USB\VID_nnnn&amp;PID_nnnn\nnnn_nnnn}\DeviceDesc.
    /// <para/>
    /// This is typically what is shown in Device Manager and what most people perceive as the 'Name' of the device.
    /// </summary>
    public readonly string Name;

    /// <summary>
    /// Value of {HKLM\SYSTEM\CurrentControlSet\Enum\USB\VID_nnnn&amp;PID_nnnn\nnnn_nnnn}\FriendlyName.
    /// <para/>
    /// This is typically what we refer to as the 'PortName' and is used here for consistency.
    /// </summary>
    public readonly string PortName;

    /// <summary>
    /// Value of {HKLM\SYSTEM\CurrentControlSet\Enum\USB\VID_nnnn&amp;PID_nnnn\nnnn_nnnn}\Mfg.
    /// <para/>
    /// This value is often truncated by Device Manager and is not always the actual 'Manufacturer' of the device but serves sufficiently as a comparison.
    /// </summary>
    public readonly string Manufacturer;
    public readonly string Description;
    public readonly string DeviceID;

    /// <summary>
    /// Defaults are replaced by empty arrays in the constructor, so these are never default on a
    /// built instance.
    /// </summary>
    public readonly ImmutableArray<string> DEVPKEY_Device_BusDescription;
    public readonly ImmutableArray<string> DEVPKEY_Device_DriverDesc;
    public readonly ImmutableArray<string> DEVPKEY_Device_DriverInfPath;
    public readonly ImmutableArray<string> DEVPKEY_Device_Manufacturer;

    internal SerialInfo
    (
      string name,
      string portName,
      string manufacturer,
      string description,
      string deviceID,
      ImmutableArray<string> DevPKeyDescription,
      ImmutableArray<string> DevpKeyDriverDesc,
      ImmutableArray<string> DevPKeyDriverInfPath,
      ImmutableArray<string> DevPKeyManufacturer
    )
    {
        Name = name;
        PortName = portName;
        Manufacturer = manufacturer;
        Description = description;
        DeviceID = deviceID;
        DEVPKEY_Device_BusDescription = DevPKeyDescription.IsDefault ? [] : DevPKeyDescription;
        DEVPKEY_Device_DriverDesc = DevpKeyDriverDesc.IsDefault ? [] : DevpKeyDriverDesc;
        DEVPKEY_Device_DriverInfPath = DevPKeyDriverInfPath.IsDefault ? [] : DevPKeyDriverInfPath;
        DEVPKEY_Device_Manufacturer = DevPKeyManufacturer.IsDefault ? [] : DevPKeyManufacturer;
    }

    /// <inheritdoc />
    public bool Equals(SerialInfo other)
        => Name == other.Name && PortName == other.PortName && Manufacturer == other.Manufacturer &&
           Description == other.Description && DeviceID == other.DeviceID &&
           CompareArray(DEVPKEY_Device_BusDescription, other.DEVPKEY_Device_BusDescription) &&
           CompareArray(DEVPKEY_Device_DriverDesc, other.DEVPKEY_Device_DriverDesc) &&
           CompareArray(DEVPKEY_Device_DriverInfPath, other.DEVPKEY_Device_DriverInfPath) &&
           CompareArray(DEVPKEY_Device_Manufacturer, other.DEVPKEY_Device_Manufacturer);

    /// <summary>
    /// Two arrays match when they have the same length and every distinct item of the left occurs
    /// in the right, regardless of order; duplicates can make unequal lists match, as with left a,
    /// a and right a, b.
    /// </summary>
    private static bool CompareArray(ImmutableArray<string> left, ImmutableArray<string> right)
    {
        // A default array equals only another default array, which holds only for values that
        // skipped the constructor.
        if (left == default || right == default)
            return left == right;

        return left.Length == right.Length && left.Intersect(right).Count() == left.Length;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        var code = new HashCode();
        code.Add(Name);
        code.Add(PortName);
        code.Add(Manufacturer);
        code.Add(Description);
        code.Add(DeviceID);

        GetHashForArray(code, DEVPKEY_Device_BusDescription);
        GetHashForArray(code, DEVPKEY_Device_DriverDesc);
        GetHashForArray(code, DEVPKEY_Device_DriverInfPath);
        GetHashForArray(code, DEVPKEY_Device_Manufacturer);
        return code.ToHashCode();
    }

    /// <summary>
    /// Items are hashed in sorted order so the same items in a different order give the same hash,
    /// keeping the hash consistent with the order-blind Equals.
    /// </summary>
    private static void GetHashForArray(HashCode hashCode, ImmutableArray<string> array)
    {
        if (array != default)
        {
            foreach (var item in array.Order())
            {
                hashCode.Add(item);
            }
        }
    }
}
