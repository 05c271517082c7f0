/*
 * Flashes firmware images onto Tiva devices through the LM Flash driver, and registers the needed
 * services with the plugin's dependency-injection container. Each public update entry point takes
 * the process-wide UseLimiter semaphore and checks how many DFU devices the driver reports. It
 * then hands the image to a private helper, which writes the image to a temporary file and passes
 * that path to the driver's RunCommand. There are two entry styles. One expects a single device
 * already in DFU mode. The other expects no DFU device, runs a caller-supplied DFUInit callback,
 * and polls until a device appears before flashing.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using SYVETEC.MagExplorer.Protocols.TFlash.Resources;
using SYVETEC.MagExplorer.PluginManager;
using SYVETEC.MagExplorer.PluginManager.Models;
using SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel;
using SYVETEC.MagExplorer.PluginManager.Models.ProtocolModel;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using SYVETEC.MagExplorer.PluginManager.Utilities;
using Microsoft.Extensions.DependencyInjection;

namespace SYVETEC.MagExplorer.Protocols.TFlash
{
    public class PluginInitializer : SYVETEC.MagExplorer.PluginManager.PluginInitializer
    {
        public override void Initialize(IServiceCollection services)
        {
            _ = services.AddSingleton<ILMFlashDriver, LMFlashDriver>();
            // Registered under the key "tivaFlasher", so consumers must resolve
            // IFirmwareComProtocolService<LMFLashMethod> with that key; its constructor receives
            // the ILMFlashDriver singleton registered just above.
            _ = services.AddKeyedSingleton<IFirmwareComProtocolService<LMFLashMethod>, TivaFlasher>("tivaFlasher");
            _ = services.AddSingleton<ILibraryAttributionService, LibraryAttributionService>();
        }
    }

    internal sealed class TivaFlasher(ILMFlashDriver lMFlashDriver) : IFirmwareComProtocolService<LMFLashMethod>
    {
        private readonly ILMFlashDriver lMFlashDriver = lMFlashDriver;

        public ApplicationMetadata PluginComponent { get; } =
                ApplicationMetadata.New<TivaFlasher>(
                    new Guid("{3CB546D9-52C3-4CE8-B860-7D01C39E4ED9}"),
                    "Tiva LMFlash Protocol",
                    new Version(0, 0, 0, 1));

        public bool VerifyEnvironment()
        {
            return CheckLMInstallation();
        }

        public bool CheckLMInstallation()
        {
            return this.lMFlashDriver.LMFlashInstalled;
        }

        /// <summary>
        /// True when the driver reports no DFU devices, which is the state the DFUInit overloads of
        /// RunUpdate require before they start.
        /// </summary>
        public async Task<bool> VerifyState()
        {
            return await this.LMDFUDeviceConnectedCount() <= 0;
        }

        /// <summary>
        /// True only with exactly one DFU device; zero or several both give false, matching the
        /// check the overloads without DFUInit make.
        /// </summary>
        public async Task<bool> CheckAlreadyDFU()
        {
            return await this.LMDFUDeviceConnectedCount() == 1;
        }

        /// <summary>
        /// For a target already in DFU mode: the count must be exactly one, so both zero and two or
        /// more devices throw IOException before any data is written.
        /// </summary>
        async Task IFirmwareComProtocolService<LMFLashMethod>.RunUpdate(Stream DataContents, LMFLashMethod lmf)
        {
            try
            {
                await UseLimiter.WaitAsync().ConfigureAwait(false);
                if (await this.LMDFUDeviceConnectedCount().ConfigureAwait(false) != 1)
                {
                    throw new IOException(Errors.AmbiguousDFUDevices);
                }

                // Resolves to the private Stream helper, since explicit interface members are not
                // reachable through this; that helper takes no lock, which matters because
                // SemaphoreSlim is not reentrant and waiting again here would never return.
                await this.RunUpdate(DataContents, lmf).ConfigureAwait(false);
            }
            finally
            {
                _ = UseLimiter.Release();
            }
        }

        async Task IFirmwareComProtocolService<LMFLashMethod>.RunUpdate(ReadOnlyMemory<byte> DataContents, LMFLashMethod lmf)
        {
            try
            {
                await UseLimiter.WaitAsync().ConfigureAwait(false);
                if (await this.LMDFUDeviceConnectedCount().ConfigureAwait(false) != 1)
                {
                    throw new IOException(Errors.AmbiguousDFUDevices);
                }

                await this.RunUpdate(DataContents, lmf).ConfigureAwait(false);
            }
            finally
            {
                _ = UseLimiter.Release();
            }
        }

        /// <summary>
        /// Brings the device into DFU mode itself: an already connected DFU device throws, then
        /// DFUInit is awaited, and WaitDFUConnection must see a device before the image is flashed.
        /// </summary>
        public async Task RunUpdate(Func<Task> DFUInit, Stream DataContents, LMFLashMethod lMF)
        {
            try
            {
                await UseLimiter.WaitAsync().ConfigureAwait(false);
                if (await this.LMDFUDeviceConnectedCount().ConfigureAwait(false) > 0)
                {
                    throw new IOException(Errors.UnexpectedDFUDevice);
                }

                await DFUInit().ConfigureAwait(false);
                await this.WaitDFUConnection().ConfigureAwait(false);
                await this.RunUpdate(DataContents, lMF).ConfigureAwait(false);
            }
            finally
            {
                _ = UseLimiter.Release();
            }

        }

        public async Task RunUpdate(Func<Task> DFUInit, ReadOnlyMemory<byte> DataContents, LMFLashMethod lMF)
        {
            try
            {
                await UseLimiter.WaitAsync().ConfigureAwait(false);
                if (await this.LMDFUDeviceConnectedCount() > 0)
                {
                    throw new IOException(Errors.UnexpectedDFUDevice);
                }

                await DFUInit().ConfigureAwait(false);
                await this.WaitDFUConnection().ConfigureAwait(false);
                await this.RunUpdate(DataContents, lMF).ConfigureAwait(false);
            }
            finally
            {
                _ = UseLimiter.Release();
            }
        }

        private async Task RunUpdate(Stream DataContents, LMFLashMethod lmf)
        {
            // GetTempFileName creates an empty file, so OpenWrite starts at offset zero with
            // nothing stale to overwrite; the driver receives only the path.
            var tempFile = Path.GetTempFileName();
            try
            {
                using (var fileStream = File.OpenWrite(tempFile))
                {
                    await DataContents.CopyToAsync(fileStream);
                }

                await this.lMFlashDriver.RunCommand(lmf, FilePath: tempFile);
            }
            finally
            {
                // Runs even when copying or RunCommand throws, so no image file is left behind in
                // the temp folder.
                File.Delete(tempFile);
            }
        }

        private async Task RunUpdate(ReadOnlyMemory<byte> DataContents, LMFLashMethod lmf)
        {
            var tempFile = Path.GetTempFileName();
            try
            {
                using (var fileStream = File.OpenWrite(tempFile))
                {
                    await fileStream.WriteAsync(DataContents);
                }

                await this.lMFlashDriver.RunCommand(lmf, FilePath: tempFile);
            }
            finally
            {
                File.Delete(tempFile);
            }
        }

        /// <summary>
        /// Each call awaits USBDevices again, so the count reflects the driver's answer at that
        /// moment.
        /// </summary>
        public async Task<int> LMDFUDeviceConnectedCount() => (await lMFlashDriver.USBDevices()).Length;

        private async Task WaitDFUConnection()
        {
            var delayer = new PeriodicTimer(PollInterval);
            var pollAttempts = 1;

            int connectedCount;
            // Short-circuit order matters: the count is read first, the attempt counter checked
            // second, the tick awaited last. With MaxPollAttempts 15 this gives 15 count queries
            // separated by 14 ticks of 0.25 s, about 3.5 s, before giving up.
            while ((connectedCount = await LMDFUDeviceConnectedCount()) < 1 && pollAttempts++ < MaxPollAttempts && await delayer.WaitForNextTickAsync())
            {
            }

            // A device seen on any query ends the wait early; if the final query still found none,
            // a communication failure is thrown instead of flashing.
            if (connectedCount <= 0)
            {
                throw new PluginManager.Utilities.TaskTracker.CommunicationFailureException(Errors.DFUNotDetected);
            }
        }

        private static readonly TimeSpan PollInterval = TimeSpan.FromSeconds(.25);
        private readonly static int MaxPollAttempts = 15;
        /// <summary>
        /// Static, so only one update runs at a time across every TivaFlasher instance, not just
        /// per object.
        /// </summary>
        private static readonly SemaphoreSlim UseLimiter = new(1);
    }
}
