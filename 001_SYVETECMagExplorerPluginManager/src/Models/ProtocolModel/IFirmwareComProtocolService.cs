using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading.Tasks;

using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using SYVETEC.MagExplorer.Utilities;
using SYVETEC.MagExplorer.Utilities.Security;
using SYVETEC.MagExplorer.Utilities.Utilities;

using NLog;

namespace SYVETEC.MagExplorer.PluginManager.Models.ProtocolModel
{
    using SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel;
    using SYVETEC.MagExplorer.PluginManager.Models.licenses;

    /// <summary>
    /// Flash protocol bound to one flash method type.
    /// </summary>
    public interface IFirmwareComProtocolService<T> : IComProtocolService, IPluginComponent where T : FlashMethod
    {
        /// <summary>
        /// Verifies that the current environment supports this flash method.
        /// </summary>
        bool VerifyEnvironment();

        /// <summary>
        /// Verifies the state of the ComProtocol connection.
        /// </summary>
        Task<bool> VerifyState();

        /// <summary>
        /// Checks if the board is already in DFU mode.
        /// </summary>
        Task<bool> CheckAlreadyDFU();


        /// <summary>
        /// Overloads with Init take a step to run before the data is sent; each takes the firmware
        /// as bytes or as a stream.
        /// </summary>
        Task RunUpdate(Func<Task> Init, ReadOnlyMemory<byte> DataContents, T flashMethod);

        Task RunUpdate(Func<Task> Init, Stream DataContents, T flashMethod);

        Task RunUpdate(Stream DataContents, T flashMethod);

        Task RunUpdate(ReadOnlyMemory<byte> DataContents, T flashMethod);
    }
}
