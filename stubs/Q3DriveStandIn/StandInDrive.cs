// Part of the STAND-IN Q3 drive (see Program.cs): the drive itself. It answers the serial protocol
// of the Q3 plug-in on a pseudo-terminal, announces its port as a plug-and-play device to the
// System.Management stand-in, and keeps the state its data file and the writes give it.
using System.Text.Json;
using com.syvetec.q3.serial_com;
using com.syvetec.q3.serial_com.features;
using com.syvetec.q3.serial_com.features.data_log;
using com.syvetec.q3.serial_com.features.drive_information;
using com.syvetec.q3.serial_com.features.menu_information;
using com.syvetec.q3.serial_com.features.parameter_information;
using com.syvetec.q3.serial_com.features.submenu_information;
using com.syvetec.q3.serial_com.features.write_parameter;
using DSPFirmwareUpdate;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using SupervisorFirmwareUpdate;

namespace Q3DriveStandIn;

/// <summary>
/// One drive on one port. Start links the pseudo-terminal as PortName in the given folder and
/// writes the device file; Dispose takes both away again.
/// </summary>
public sealed class StandInDrive : IDisposable
{
    /// <summary>The bus description the Q3 factory claims a port by.</summary>
    public const string BusDescription = "Jaltadex Q3 Drive";

    private const int StatusStep = 250;
    private const int Complete = 1000;

    private readonly object stateLock = new();
    private readonly DriveData data;
    private readonly Pty pty;
    private readonly string link;
    private readonly string deviceFile;
    private readonly string updateModeFile;
    private readonly CancellationTokenSource stop = new();
    private readonly Thread thread;

    private Dictionary<uint, long>? pending;
    private readonly Dictionary<DSP_Firmware_Update_ID, List<byte>> images = [];
    private readonly Dictionary<DSP_Firmware_Update_ID, uint> progress = [];
    private volatile bool offline;
    private int nextAttributeGroup;
    private bool lastWasAttributes;

    public string PortName { get; }

    /// <summary>Where each request and answer is traced; null for none.</summary>
    public TextWriter? Trace { get; set; }

    /// <summary>Bytes of DSP firmware taken, the CRC included.</summary>
    public int FirmwareBytes { get; private set; }

    /// <summary>How often the supervisor took a new image through the flash tool.</summary>
    public int SupervisorUpdates { get; private set; }

    private StandInDrive(string portName, string folder, string dataFile, string pnpFolder)
    {
        data = DriveData.Load(dataFile);
        PortName = portName;
        pty = new Pty();
        link = Path.Combine(folder, portName);
        File.Delete(link);
        File.CreateSymbolicLink(link, pty.SlavePath);
        Directory.CreateDirectory(pnpFolder);
        deviceFile = Path.Combine(pnpFolder, "q3-stand-in-" + portName + ".json");
        updateModeFile = Path.Combine(pnpFolder, "q3-stand-in-" + portName + ".lmflash");
        File.Delete(updateModeFile);
        Announce();
        thread = new Thread(Serve) { IsBackground = true, Name = "Q3 stand-in " + portName };
        thread.Start();
    }

    /// <summary>
    /// Starts a drive on a pseudo-terminal linked as portName (COMn) in folder. The data file
    /// defaults to drive.json beside the program, the device folder to the one the System.Management
    /// stand-in reads.
    /// </summary>
    public static StandInDrive Start(string portName, string folder, string? dataFile = null, string? pnpFolder = null) =>
        new(portName, folder,
            dataFile ?? Path.Combine(AppContext.BaseDirectory, "drive.json"),
            pnpFolder ?? Environment.GetEnvironmentVariable("MAGEXPLORER_PNP_DEVICES")
                ?? Path.Combine(Path.GetTempPath(), "magexplorer-pnp-devices"));

    /// <summary>The raw value the drive holds for a parameter, or null for an id it lacks.</summary>
    public long? Value(uint id)
    {
        lock (stateLock)
            return data.Find(id)?.Value;
    }

    public void Dispose()
    {
        stop.Cancel();
        thread.Join();
        File.Delete(deviceFile);
        File.Delete(updateModeFile);
        File.Delete(link);
        pty.Dispose();
    }

    /// <summary>
    /// The device file appears whole in one step (a hard link to a finished file), so the device
    /// folder sees it arrive once and never half written.
    /// </summary>
    private void Announce()
    {
        string draft = deviceFile + ".draft";
        File.WriteAllText(draft, JsonSerializer.Serialize(new Dictionary<string, string>
        {
            ["Name"] = $"USB Serial Device ({PortName})",
            ["PNPDeviceID"] = @"USB\VID_1CBE&PID_0002\Q3" + PortName,
            ["Manufacturer"] = "Jaltadex",
            ["Description"] = "USB Serial Device",
            ["DEVPKEY_Device_BusReportedDeviceDesc"] = BusDescription,
        }));
        File.Delete(deviceFile);
        if (HardLink(draft, deviceFile) != 0)
            throw new IOException("link " + deviceFile + ": " + System.Runtime.InteropServices.Marshal.GetLastPInvokeError());
        File.Delete(draft);
    }

    [System.Runtime.InteropServices.DllImport("libc", EntryPoint = "link", SetLastError = true)]
    private static extern int HardLink([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)] string oldPath,
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPUTF8Str)] string newPath);

    private void Serve()
    {
        while (!stop.IsCancellationRequested)
        {
            try
            {
                if (!pty.WaitForInput(100))
                    continue;
                if (offline)
                {
                    pty.DiscardInput();
                    continue;
                }
                if (ReadRequest() is not { } request)
                    continue;
                var response = Answer(request);
                Trace?.WriteLine($"{PortName}: {request.SubtypeCase} -> {response.SubtypeCase}");
                using var buffer = new MemoryStream();
                response.WriteDelimitedTo(buffer);
                pty.Write(buffer.ToArray());
                AfterAnswer(request);
            }
            catch (Exception e) when (e is IOException or InvalidProtocolBufferException)
            {
                Console.Error.WriteLine($"{PortName}: {e.Message}");
                pty.DiscardInput();
            }
        }
    }

    /// <summary>One varint length, then that many bytes of Request; null when the line stalls.</summary>
    private Request? ReadRequest()
    {
        uint length = 0;
        var one = new byte[1];
        for (int shift = 0; ; shift += 7)
        {
            if (shift > 28 || !pty.ReadExactly(one, 500))
                return null;
            length |= (uint)(one[0] & 0x7f) << shift;
            if ((one[0] & 0x80) == 0)
                break;
        }
        var body = new byte[length];
        return pty.ReadExactly(body, 500) ? Request.Parser.ParseFrom(body) : null;
    }

    private Response Answer(Request request)
    {
        lock (stateLock)
        {
            bool attributes = request.SubtypeCase == Request.SubtypeOneofCase.RequestDataLogDataAttributes;
            var response = request.SubtypeCase switch
            {
                Request.SubtypeOneofCase.RequestDriveInfo => new Response { ResponseDriveInfo = DriveInfo() },
                Request.SubtypeOneofCase.RequestMenuCount => new Response { ResponseMenuCount = new() { MMenuCount = (uint)data.Menus.Count } },
                Request.SubtypeOneofCase.RequestMenuInfo => new Response { ResponseMenuInfo = MenuInfo(request.RequestMenuInfo.MMenuIndex) },
                Request.SubtypeOneofCase.RequestSubmenuInfo => new Response { ResponseSubmenuInfo = SubmenuInfo(request.RequestSubmenuInfo) },
                Request.SubtypeOneofCase.RequestParameterInfo => new Response { ResponseParameterInfo = ParameterInfo(request.RequestParameterInfo.MParameterGuidId) },
                Request.SubtypeOneofCase.RequestSelectionInfo => new Response { ResponseSelectionInfo = SelectionInfo(request.RequestSelectionInfo) },
                Request.SubtypeOneofCase.RequestWriteParameter => new Response { ResponseWriteParameter = new() { MStatus = Write(request.RequestWriteParameter) } },
                Request.SubtypeOneofCase.RequestWriteTransactionStart => new Response { ResponseWriteTransactionStart = StartTransaction() },
                Request.SubtypeOneofCase.RequestWriteTransactionEnd => new Response { ResponseWriteTransactionEnd = EndTransaction(request.RequestWriteTransactionEnd.MEndReason) },
                Request.SubtypeOneofCase.RequestDashboardInfo => new Response { ResponseDashboardInfo = new() { MParameterGuidIds = { data.Dashboard } } },
                Request.SubtypeOneofCase.RequestDataLogInfo => new Response { ResponseDataLogInfo = DataLogInfo(request.RequestDataLogInfo.MDataLogFileIndex) },
                Request.SubtypeOneofCase.RequestDataLogDataAttributes => new Response { ResponseDataLogDataAttributes = FieldAttributes(request.RequestDataLogDataAttributes) },
                Request.SubtypeOneofCase.RequestDataLogData => DataLogData(request.RequestDataLogData),
                Request.SubtypeOneofCase.RequestDSPUpdateData => new Response { ResponseDSPUpdateData = TakeChunk(request.RequestDSPUpdateData) },
                Request.SubtypeOneofCase.RequestDSPUpdateStatus => new Response { ResponseDSPUpdateStatus = UpdateStatus() },
                Request.SubtypeOneofCase.RequestSupervisorUpdate => new Response { ResponseSupervisorUpdate = new() },
                _ => null,
            } ?? new Response { ResponseUnknownRequest = new() };
            lastWasAttributes = attributes;
            return response;
        }
    }

    /// <summary>
    /// What the drive does once its answer is on the line: the supervisor reboots into its update
    /// mode; a DSP that has its new image restarts behind the supervisor, which stays on the bus.
    /// </summary>
    private void AfterAnswer(Request request)
    {
        if (request.SubtypeCase == Request.SubtypeOneofCase.RequestSupervisorUpdate)
            Task.Run(RebootToUpdateMode);
        else if (request.SubtypeCase == Request.SubtypeOneofCase.RequestDSPUpdateStatus && images.Count > 0
                 && progress.Values.All(p => p >= Complete))
        {
            images.Clear();
            progress.Clear();
        }
    }

    private Response_Drive_Info DriveInfo() => new()
    {
        MFwVersion = new() { Value = data.Info.Firmware },
        MFwSupportMask = data.Info.SupportMask,
        MDriveMode = System.Enum.Parse<DriveMode>(data.Info.Mode, true),
        MVendorId = System.Enum.Parse<VendorId>(data.Info.Vendor.Replace("_", ""), true),
    };

    private Response_Menu_Info MenuInfo(uint index) => index < data.Menus.Count
        ? new()
        {
            MMenuWasFound = true,
            MMenuTitleRef = new() { Value = data.Menus[(int)index].Ref },
            MMenuTitle = new() { Value = data.Menus[(int)index].Title },
            MSubmenuCount = (uint)data.Menus[(int)index].Submenus.Count,
        }
        : new() { MMenuWasFound = false };

    private Response_Submenu_Info SubmenuInfo(Request_Submenu_Info request)
    {
        if (request.MMenuIndex >= data.Menus.Count || request.MSubmenuIndex >= data.Menus[(int)request.MMenuIndex].Submenus.Count)
            return new() { MSubmenuWasFound = false };
        var submenu = data.Menus[(int)request.MMenuIndex].Submenus[(int)request.MSubmenuIndex];
        return new()
        {
            MSubmenuWasFound = true,
            MSubmenuTitleRef = new() { Value = submenu.Ref },
            MSubmenuTitle = new() { Value = submenu.Title },
            MParameterCount = (uint)submenu.Parameters.Count,
            MParameterGuidIds = { submenu.Parameters },
        };
    }

    private Response_Parameter_Info ParameterInfo(uint id)
    {
        if (data.Find(id) is not { } p)
            return new() { MParameterGuidIdEcho = id, MVarWasFound = false, MInvalidGuidResponse = true };

        bool InMode(string mode) => p.Modes.Count == 0 || p.Modes.Contains(mode, StringComparer.OrdinalIgnoreCase);
        var info = new Response_Parameter_Info
        {
            MParameterGuidIdEcho = id,
            MVarWasFound = true,
            MParameterUserId = new() { Value = p.UserId },
            MParameterTitle = new() { Value = p.Title },
            MHasUserAccess = p.Access == "user",
            MHasEngineerAccess = p.Access is "user" or "engineer",
            MHasFactoryAccess = true,
            MIsInDc = InMode("DC"),
            MIsInIol = InMode("IOL"),
            MIsInIcl = InMode("ICL"),
            MIsInPm = InMode("PM"),
            MIsInAf = InMode("AF"),
            MIsReadonly = p.ReadOnly,
            MParameterCurrentValue = (uint)p.Value,
            MParameterDefaultValue = (uint)p.Default,
        };
        switch (p.Kind)
        {
            case "numeric":
                info.MNumericInfo = new()
                {
                    MParameterUnits = new() { Value = p.Units },
                    MParameterMinimumValue = (uint)p.Min,
                    MParameterMaximumValue = (uint)p.Max,
                    MParameterPrecision = p.Precision,
                    MRadix = System.Enum.Parse<Radix>(p.Radix, true),
                };
                break;
            case "signed":
                info.MSignedNumericInfo = new()
                {
                    MParameterUnits = new() { Value = p.Units },
                    MParameterMinimumValue = (int)p.Min,
                    MParameterMaximumValue = (int)p.Max,
                    MParameterPrecision = p.Precision,
                };
                break;
            case "selection":
                info.MSelectionInfo = new() { MSelectionCount = (uint)p.Choices.Count };
                break;
            case "string":
                info.MStringInfo = new() { MStringValue = new() { Value = p.Text } };
                break;
            case "datetime":
                info.MDateTimeInfo = new() { MDateTimeValue = p.DateTime };
                break;
        }
        return info;
    }

    private Response_Selection_Info SelectionInfo(Request_Selection_Info request)
    {
        var choices = data.Find(request.MParameterGuidId)?.Choices ?? [];
        var response = new Response_Selection_Info
        {
            MParameterGuidIdEcho = request.MParameterGuidId,
            MSelectionIndexEcho = request.MSelectionIndex,
            MSelectionWasFound = request.MSelectionIndex < choices.Count,
        };
        if (response.MSelectionWasFound)
        {
            response.MSelectionValue = choices[(int)request.MSelectionIndex].Value;
            response.MSelectionText = new() { Value = choices[(int)request.MSelectionIndex].Text };
        }
        return response;
    }

    private Write_Parameter_Status Write(Request_Write_Parameter request)
    {
        if (data.Find(request.MParameterGuid) is not { } p)
            return Write_Parameter_Status.GuidNotFound;
        uint raw = request.MWriteParameterValue;
        bool inRange = p.Kind switch
        {
            "numeric" => raw >= p.Min && raw <= p.Max,
            "signed" => (int)raw >= p.Min && (int)raw <= p.Max,
            "selection" => p.Choices.Any(c => c.Value == raw),
            _ => true,
        };
        if (!inRange)
            return Write_Parameter_Status.OutOfRange;
        if (p.ReadOnly || p.Kind is "string" or "datetime")
            return Write_Parameter_Status.FailedToWrite;
        if (pending is not null)
            pending[p.Id] = raw;
        else
            p.Value = raw;
        return Write_Parameter_Status.Accepted;
    }

    /// <summary>Writes inside a transaction are held until it ends completed.</summary>
    private Response_Write_Transaction_Start StartTransaction()
    {
        pending = [];
        return new() { MDriveCachesInNonVolatile = true };
    }

    private Response_Write_Transaction_End EndTransaction(Transaction_End_Reason reason)
    {
        if (reason == Transaction_End_Reason.Completed && pending is not null)
            foreach (var (id, value) in pending)
                data.Find(id)!.Value = value;
        pending = null;
        return new();
    }

    private Response_Data_Log_Info DataLogInfo(uint slot)
    {
        if (data.DataLogs.FirstOrDefault(l => l.Slot == slot) is not { } log)
            return new() { MEchoDataLogFileIndex = slot, MLogSize = 0 };
        return new()
        {
            MEchoDataLogFileIndex = slot,
            MEventTime = Timestamp.FromDateTimeOffset(log.Time),
            MLogTimePeriod = log.Period,
            MReasonText = new() { Value = log.Reason },
            MLogSize = (uint)log.Entries.Count,
            MCommonDataFieldsPerEntry = (uint)data.DataLogFields.Common.Count,
            MControlDataFieldsPerEntry = (uint)data.DataLogFields.Control.Count,
            MOemDataFieldsPerEntry = (uint)data.DataLogFields.Oem.Count,
        };
    }

    /// <summary>
    /// Index 0 of every group is the empty request, so a run of attribute requests walks the
    /// groups in order: an empty request asks for field 0 of the next group that has fields.
    /// </summary>
    private Response_Data_Log_Data_Attributes FieldAttributes(Request_Data_Log_Data_Attributes request)
    {
        List<LogField>[] groups = [data.DataLogFields.Common, data.DataLogFields.Control, data.DataLogFields.Oem];
        (int group, uint index) = request switch
        {
            { MCommonDataFieldIndex: > 0 } => (0, request.MCommonDataFieldIndex),
            { MControlDataFieldIndex: > 0 } => (1, request.MControlDataFieldIndex),
            { MOemDataFieldIndex: > 0 } => (2, request.MOemDataFieldIndex),
            _ => (-1, 0u),
        };
        if (group < 0)
        {
            if (!lastWasAttributes)
                nextAttributeGroup = 0;
            while (nextAttributeGroup < groups.Length && groups[nextAttributeGroup].Count == 0)
                nextAttributeGroup++;
            group = nextAttributeGroup++;
        }
        if (group >= groups.Length || index >= groups[group].Count)
            return new();

        var field = groups[group][(int)index];
        var response = new Response_Data_Log_Data_Attributes { MDataFieldName = new() { Value = field.Name } };
        switch (field.Type)
        {
            case "hex":
                response.MHexInfo = new();
                break;
            case "binary":
                response.MBinaryInfo = new();
                var bits = Response_Data_Log_Data_Attributes_Binary.Descriptor.Fields.InFieldNumberOrder();
                for (int bit = 0; bit < field.Bits.Count && bit < bits.Count; bit++)
                    bits[bit].Accessor.SetValue(response.MBinaryInfo, new String24 { Value = field.Bits[bit] });
                break;
            default:
                response.MDecimalInfo = new() { MIsSigned = field.Signed, MPrecision = field.Precision, MUnits = new() { Value = field.Units } };
                break;
        }
        return response;
    }

    private Response? DataLogData(Request_Data_Log_Data request)
    {
        var log = data.DataLogs.FirstOrDefault(l => l.Slot == request.MDataLogFileIndex);
        if (log is null || request.MDataLogEntryIndex >= log.Entries.Count)
            return null;
        var entry = log.Entries[(int)request.MDataLogEntryIndex];
        return new Response
        {
            ResponseDataLogData = new()
            {
                MDataLogDataCommon = new() { Data = { entry.Common } },
                MDataLogDataControl = new() { Data = { entry.Control } },
                MDataLogDataOem = new() { Data = { entry.Oem } },
            },
        };
    }

    private Response_DSP_Update_Data TakeChunk(Request_DSP_Update_Data request)
    {
        if (request.MChunkOffset == 0 || !images.ContainsKey(request.MDeviceId))
            images[request.MDeviceId] = [];
        images[request.MDeviceId].AddRange(request.MChunk?.Value ?? ByteString.Empty);
        progress[request.MDeviceId] = 0;
        FirmwareBytes += request.MChunk?.Value.Length ?? 0;
        return new();
    }

    /// <summary>
    /// Each poll moves every image taken a step further; a side with no new image is complete.
    /// </summary>
    private Response_DSP_Update_Status UpdateStatus()
    {
        foreach (var id in progress.Keys.ToList())
            progress[id] = Math.Min(Complete, progress[id] + StatusStep);
        return new()
        {
            MMotorCompletionPercentage = progress.GetValueOrDefault(DSP_Firmware_Update_ID.DspfuidMotorDsp, (uint)Complete),
            MLineCompletionPercentage = progress.GetValueOrDefault(DSP_Firmware_Update_ID.DspfuidLineDsp, (uint)Complete),
        };
    }

    /// <summary>Off the bus the port goes too, so nothing opens it until the drive is back.</summary>
    private void GoOffline()
    {
        offline = true;
        File.Delete(deviceFile);
        File.Delete(link);
    }

    private void ComeBack()
    {
        if (stop.IsCancellationRequested)
            return;
        pty.DiscardInput();
        File.CreateSymbolicLink(link, pty.SlavePath);
        offline = false;
        Announce();
    }

    /// <summary>
    /// The supervisor restarts in its update mode: the serial port goes, and the flash-tool
    /// stand-in lists the device until it has flashed an image and removed the update-mode file.
    /// </summary>
    private void RebootToUpdateMode()
    {
        GoOffline();
        File.WriteAllText(updateModeFile, PortName);
        while (File.Exists(updateModeFile) && !stop.IsCancellationRequested)
            Thread.Sleep(100);
        SupervisorUpdates++;
        ComeBack();
    }
}
