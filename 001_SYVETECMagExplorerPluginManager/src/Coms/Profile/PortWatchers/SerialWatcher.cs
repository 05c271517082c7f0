/*
 * Keeps a live list of serial ports on Windows and registers a drive profile for each one. On
 * start it runs a WMI query over two device classes, builds port details in parallel, and sends
 * them through two channels. One channel collects the port list and the other passes claimed
 * profiles to the profile service. After that a WMI event watcher reports devices arriving,
 * changing and leaving. Each event is handled on the thread pool under a one-slot semaphore, which
 * updates the immutable port snapshot and adds or removes the matching profile. Every new snapshot
 * goes out through one event, and the first handler on that event stores it.
 */
using System.Collections.Immutable;
using System.Management;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;

using Microsoft.Extensions.Hosting;
using Microsoft.Win32;

using NLog;

using PluginManager.Coms.Profile;

namespace SYVETEC.MagExplorer.PluginManager.Coms.Profile.PortWatchers
{
    using PluginManager;
    using System;
    using System.Threading;
    using System.Threading.Channels;
    using System.Threading.Tasks;

    using SYVETEC.MagExplorer.PluginManager.ServiceContracts;

    public partial class SerialWatcher : IHostedService, ISerialWatcher, IDisposable
    {
        private readonly Logger logger = LogManager.GetCurrentClassLogger();

        private const string SerialDeviceSearchRoot = @"root\CIMV2";
        private const string SerialDeviceSearchQuery =
            "SELECT * FROM Win32_PnPEntity WHERE (ClassGuid=\"{4D36E978-E325-11CE-BFC1-08002BE10318}\"" +
            " OR ClassGuid=\"{df799e12-3c56-421b-b298-b6d3642bc878}\")";

        /// <summary>
        /// WMI event query polled every 2 seconds. __InstanceOperationEvent covers creation,
        /// modification and deletion, which Mew_EventArrivedAsync tells apart by class name.
        /// </summary>
        private const string USBDeviceWatcher =
            "SELECT * FROM __InstanceOperationEvent WITHIN 2 " +
            "WHERE TargetInstance ISA 'win32_PnPEntity' AND (" +
            "TargetInstance.ClassGuid='{4D36E978-E325-11CE-BFC1-08002BE10318}' OR" +
            " TargetInstance.ClassGuid='{df799e12-3c56-421b-b298-b6d3642bc878}')";


        /// <summary>
        /// Captures COM1 to COM99 written in parentheses, ignoring case, so "Device (COM7)" yields
        /// portName "COM7". "(COM0)" and "(COM100)" do not match, so those names fall back to the
        /// registry lookup.
        /// </summary>
        [GeneratedRegex(@"\((?<portName>COM([1-9]|[1-9][0-9]))\)", RegexOptions.IgnoreCase)]
        private static partial Regex ComSyntaxMatcher();


        private readonly IRootDriveFactory RootDriveFactory;
        private readonly IProfileManager profileManager;
        private readonly IComProfileService ProfileService;

        private readonly ManagementEventWatcher mew;
        /// <summary>
        /// Serializes event handling so two events never read, change and publish the port snapshot
        /// at the same time. Without it, one update could overwrite another.
        /// </summary>
        private readonly SemaphoreSlim mewEventLocker = new(1);

        /// <summary>
        /// The list is replaced whole and never mutated, so readers get a consistent snapshot
        /// without locking. Only the handler attached in the constructor writes it.
        /// </summary>
        private volatile ImmutableList<SerialInfo> ConnectedComports = ImmutableList.Create<SerialInfo>();

        private ImmutableList<SerialInfo> GetConnectedComports() => ConnectedComports;

        private event Action<ImmutableList<SerialInfo>> _SiEvent;

        /// <summary>
        /// A new handler is called at once with the current snapshot, so it starts with the ports
        /// present now instead of waiting for the next change.
        /// </summary>
        public event Action<IReadOnlyList<SerialInfo>> SiEvent
        {
            add
            {
                _SiEvent += value;
                value(GetConnectedComports());
            }
            remove
            {
                _SiEvent -= value;
            }
        }

        public IReadOnlyList<SerialInfo> CurrentConnectedPorts => GetConnectedComports();

        public void Dispose()
        {
            mew.Dispose();
        }

        public SerialWatcher(
            IComProfileService profileService,
            IRootDriveFactory rootDriveFactory,
            IProfileManager profileManager)
        {
            this.RootDriveFactory = rootDriveFactory;
            this.profileManager = profileManager;
            this.ProfileService = profileService;
            // This handler is attached first, so on every invoke the field is updated before later
            // subscribers run, and CurrentConnectedPorts already returns the new list to them. It
            // also keeps _SiEvent non-null for the Invoke calls below.
            _SiEvent += (list) => this.ConnectedComports = list;

            mew = new(SerialDeviceSearchRoot, USBDeviceWatcher);
            mew.EventArrived += Mew_EventArrived;
        }


        public async Task StartAsync(CancellationToken token)
        {
            // The initial scan finishes before the watcher starts, so the first snapshot comes
            // from the full query rather than from events.
            await PopulateInitial(token);
            mew.Start();
        }

        public Task StopAsync(CancellationToken token)
        {
            mew.Stop();
            mew.Dispose();
            return Task.CompletedTask;
        }





        /// <summary>
        /// Fills the first snapshot and the profiles with one producer and two consumers running at
        /// the same time.
        /// </summary>
        private async ValueTask PopulateInitial(CancellationToken token)
        {
            using ManagementObjectSearcher mc = new(SerialDeviceSearchRoot, SerialDeviceSearchQuery);

            var managementObjects = mc.Get().Cast<ManagementObject>().Where(mo => mo is not null);
            var managementObjectList = managementObjects.ToImmutableList();

            // Channel.CreateBounded rejects a capacity of zero, so an empty result returns here.
            // The snapshot then stays empty and no event is raised.
            if (managementObjectList.Count == 0)
                return;

            // Each object yields at most one SerialInfo and one claim, so a capacity equal to the
            // count means writes never wait for the readers.
            var ports = Channel.CreateBounded<IDriveProfile>(managementObjectList.Count);
            var portInfos = Channel.CreateBounded<SerialInfo>(managementObjectList.Count);

            var dsi = GetDetailedSerialInfo(managementObjects, ports.Writer, portInfos.Writer, token);
            var serialAddTask = MakeInfoList(portInfos.Reader.ReadAllAsync(token));
            var portAddTask = ProfileService.AddRange(ports.Reader.ReadAllAsync(token), token);

            await dsi;

            // Completing the writers ends both ReadAllAsync loops. Without this, the WhenAll below
            // would never finish.
            ports.Writer.Complete();
            portInfos.Writer.Complete();

            await Task.WhenAll(portAddTask, serialAddTask);
        }

        /// <summary>
        /// Gathers every port from the channel and publishes them as one snapshot once the channel
        /// completes.
        /// </summary>
        private async Task MakeInfoList(IAsyncEnumerable<SerialInfo> portInfos)
        {
            var list = ImmutableList.CreateBuilder<SerialInfo>();
            await foreach (var si in portInfos)
                list.Add(si);

            _SiEvent.Invoke(list.ToImmutable());
        }

        private Task GetDetailedSerialInfo(
            IEnumerable<ManagementObject> mob,
            ChannelWriter<IDriveProfile> ports,
            ChannelWriter<SerialInfo> portInfos,
            CancellationToken token)
        {
            ParallelOptions po = new()
            {
                CancellationToken = token
            };

            // Objects that don't map to a port are skipped. For the rest, the port info is written
            // before its profile claim.
            return Parallel.ForEachAsync(mob, po, async (comObject, ctoken) =>
            {
                if (FromManagementObject(comObject) is SerialInfo si)
                {
                    await portInfos.WriteAsync(si, ctoken);
                    await AddProfile(si, (claim, ct) => ports.WriteAsync(claim, ctoken), ctoken);
                }
            }
            );
        }

        /// <summary>
        /// Gets a claim from the profile manager and passes it to addAction. During the initial
        /// scan addAction writes to a channel; for events it calls the profile service directly. A
        /// null DeviceID means nothing is claimed.
        /// </summary>
        private async ValueTask AddProfile(SerialInfo serialInfo, Func<IDriveProfile, CancellationToken, ValueTask> addAction, CancellationToken ctoken)
        {
            if (serialInfo.DeviceID is null)
                return;

            SerialProfile comProfile = GetSerialProfile(serialInfo);

            var claim = await profileManager.GetClaim(comProfile, ctoken);

            await addAction(claim, ctoken);
        }

        private static SerialProfile GetSerialProfile(SerialInfo si)
        {
            // Example: a port with DeviceID "X" gets the string "DeviceID=X", and its Name becomes
            // the profile name.
            return new(
                si,
                ProfileName: si.Name,
                $"DeviceID={si.DeviceID}",
                default,
                Force: false);
        }

        void Mew_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // Returns at once so the WMI callback thread is not held. The work runs on the thread
            // pool, and the semaphore puts the events in sequence.
            _ = Task.Run(() => Mew_EventArrivedAsync(sender, e));
        }

        private async ValueTask Mew_EventArrivedAsync(object sender, EventArrivedEventArgs e)
        {
            await mewEventLocker.WaitAsync();
            try
            {
                logger.Info($"Device Event: {e.NewEvent.ClassPath.ClassName}");

                // Events of any other class are logged and ignored.
                switch (e.NewEvent.ClassPath.ClassName)
                {
                    case "__InstanceDeletionEvent":
                        await RemoveSerialObject((ManagementBaseObject)e.NewEvent.Properties["TargetInstance"].Value);
                        return;

                    case "__InstanceModificationEvent":
                    case "__InstanceCreationEvent":
                        await ProcessSerialObject((ManagementBaseObject)e.NewEvent.Properties["TargetInstance"].Value);
                        return;
                }
            }
            finally
            {
                mewEventLocker.Release();
            }
        }

        private async ValueTask ProcessSerialObject(ManagementBaseObject mbo)
        {
            if (FromManagementObject(mbo) is not SerialInfo si)
                return;

            // Reads the snapshot once and builds the new list from that copy. The semaphore keeps
            // this copy from going stale before it is published.
            var original = this.ConnectedComports;
            SerialInfo existingSi = original.FirstOrDefault(x => x.DeviceID == si.DeviceID);

            // Matching is by DeviceID. No match appends the port; a match is replaced in place, so
            // a modification event keeps the port's position in the list.
            ImmutableList<SerialInfo> newList = existingSi == default(SerialInfo)
                ? original.Add(si)
                : original.Replace(existingSi, si);

            await AddProfile(
                si,
                async (claim, ct) => await ProfileService.AddProfile(claim),
                default);

            // Published only after the profile has been added.
            _SiEvent.Invoke(newList);
        }

        private async ValueTask RemoveSerialObject(ManagementBaseObject mbo)
        {
            string deviceID;
            // The WMI object is disposed once its ID is read. A missing PnPDeviceID becomes an
            // empty string.
            using (mbo)
                deviceID = mbo.TryGetPropertyValue("PnPDeviceID") ?? string.Empty;

            var original = this.ConnectedComports;
            SerialInfo existingSi = original.FirstOrDefault(x => x.DeviceID == deviceID);

            // The snapshot changes and an event fires only when a port with that ID was listed.
            if (existingSi != default(SerialInfo))
            {
                ImmutableList<SerialInfo> newList = original.Remove(existingSi);
                _SiEvent.Invoke(newList);
            }

            // Profile removal runs even when no listed port matched.
            await this.ProfileService.RemoveProfile(
                driveProfile => driveProfile.Profile is SerialProfile sp
                && sp.SerialInfo.DeviceID == deviceID);
        }

        /// <summary>
        /// Disposes the object it is given, so callers must not use it afterwards. Returns no
        /// SerialInfo when no port name can be found.
        /// </summary>
        private static SerialInfo? FromManagementObject(ManagementBaseObject managementBaseObject)
        {
            using ManagementBaseObject mob = managementBaseObject;

            var serialName = mob.GetPropertyValue("Name")?.ToString() ?? string.Empty;
            var deviceID = mob.TryGetPropertyValue("PnPDeviceID")?.ToString() ?? string.Empty;

            // Extended properties are fetched only for a non-empty device ID. Otherwise every
            // lookup below gets a default array.
            ImmutableDictionary<string, ImmutableArray<string>> extendedItems
                = deviceID != ""
                ? RunDetailedQuery(deviceID)
                : ImmutableDictionary<string, ImmutableArray<string>>.Empty;

            SerialInfo? result
                = GetPortName(mob, extendedItems, deviceID, serialName, out string portName)
                ? new SerialInfo(
                    serialName,
                    portName,
                    mob.TryGetPropertyValue("Manufacturer")?.ToString() ?? string.Empty,
                    mob.TryGetPropertyValue("Description")?.ToString() ?? string.Empty,
                    deviceID ?? string.Empty,
                    extendedItems.GetValueOrDefault("DEVPKEY_Device_BusReportedDeviceDesc"),
                    extendedItems.GetValueOrDefault("DEVPKEY_Device_DriverDesc"),
                    extendedItems.GetValueOrDefault("DEVPKEY_Device_DriverInfPath"),
                    extendedItems.GetValueOrDefault("DEVPKEY_Device_Manufacturer"))
                : default;

            return result;
        }

        private static bool GetPortName(
            ManagementBaseObject mob,
            ImmutableDictionary<string, ImmutableArray<string>> extendedItems,
            string deviceId,
            string rawName,
            out string portName)
        {
            // One exact device name is rejected before any parsing and gets an empty port name.
            if (rawName == "com0com - bus for serial port pair emulator")
            {
                portName = "";
                return false;
            }

            Match match = ComSyntaxMatcher().Match(rawName);
            if (match.Success)
            {
                portName = match.Groups["portName"].Value;
                return true;
            }

            // Last resort: the first PDO name is looked up in the registry. An empty result means
            // the device does not count as a port.
            var pdoNames = extendedItems.GetValueOrDefault("DEVPKEY_Device_PDOName");
            portName = PortNameFromRegistry(pdoNames.IsDefaultOrEmpty ? null : pdoNames.First());
            return portName != "";
        }

        private static string PortNameFromRegistry(string pdoName)
        {
            if (pdoName is null || pdoName == "")
                return "";

            // Value names under this key are device object names and the values are port names. A
            // missing key or a non-string value gives an empty string.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM"))
                if (key is not null && key.GetValue(pdoName) is string value)
                    return value;

            return "";
        }

        /// <summary>
        /// Member names are sent as property keys and read back as dictionary keys, so renaming one
        /// breaks both the query and the lookups.
        /// </summary>
        enum DEVPKEY
        {
            DEVPKEY_Device_BusReportedDeviceDesc,
            DEVPKEY_Device_DriverDesc,
            DEVPKEY_Device_DriverInfPath,
            DEVPKEY_Device_Manufacturer,
            DEVPKEY_Device_PDOName,
        }

        private static ImmutableDictionary<string, ImmutableArray<string>> RunDetailedQuery(string DeviceID)
        {
            // Escapes the ID for a WQL string literal: each backslash is doubled and each double
            // quote gets a backslash, so A\B becomes A\\B.
            string deviceIDSanitized = DeviceID.Replace($@"\", $@"\\").Replace("\"", "\\\"");
            string query
                = $"SELECT * FROM Win32_PnPEntity WHERE (ClassGuid=\"{{4D36E978-E325-11CE-BFC1-08002BE10318}}\"" +
                  $" OR ClassGuid=\"{{df799e12-3c56-421b-b298-b6d3642bc878}}\") AND DeviceID=\"{deviceIDSanitized}\"";

            using ManagementObjectSearcher searcher = new(query);

            // Element 0 is the list of keys to request, and element 1 receives the output array
            // from GetDeviceProperties.
            var invokeArgs = new object[] { Enum.GetNames<DEVPKEY>(), null };

            ImmutableDictionary<string, ImmutableArray<string>>.Builder dictionary
                = ImmutableDictionary.CreateBuilder<string, ImmutableArray<string>>();

            foreach (var item in searcher.Get())
            {
                if (item is not ManagementObject mo)
                    continue;

                mo.InvokeMethod("GetDeviceProperties", invokeArgs);

                if (invokeArgs[1] is not ManagementBaseObject[] mobos)
                    continue;

                if (mobos.Length == 0)
                    continue;

                foreach (var mobo in mobos)
                {
                    var KeyName = mobo.TryGetPropertyValue("KeyName");
                    if (KeyName is null)
                        continue;

                    var Data = mobo.TryGetPropertyValue("Data");
                    if (Data is null)
                        continue;

                    // A key reported more than once keeps every value in order. For example, two
                    // objects that each report a manufacturer give a two-element array.
                    if (dictionary.TryGetValue(KeyName, out var values))
                    {
                        dictionary[KeyName] = values.Add(Data);
                    }
                    else
                    {
                        dictionary[KeyName] = [Data];
                    }
                }
            }

            return dictionary.ToImmutableDictionary();
        }
    }

#nullable enable
    internal static class ManagementObjectExtensions
    {
        /// <summary>
        /// Returns null instead of throwing when WMI raises ManagementException, such as for a
        /// property the object lacks. Any value found is converted to its string form.
        /// </summary>
        public static string? TryGetPropertyValue(this ManagementBaseObject mob, string propertyName)
        {
            try
            {
                return mob.GetPropertyValue(propertyName)?.ToString();
            }
            catch (ManagementException)
            {
                return default;
            }
        }
    }
#nullable disable

}
