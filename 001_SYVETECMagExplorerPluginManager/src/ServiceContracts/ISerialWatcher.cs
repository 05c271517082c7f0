/*
 * Defines a disposable port watcher that exposes the serial ports currently connected.
 */
using PluginManager.Coms.Profile;
using System;
using System.Collections.Generic;

namespace SYVETEC.MagExplorer.PluginManager.ServiceContracts
{
    public interface ISerialWatcher : IPortWatcher, IDisposable
    {
        IReadOnlyList<SerialInfo> CurrentConnectedPorts { get; }

        /// <summary>
        /// Subscribers receive a read-only list of SerialInfo entries.
        /// </summary>
        event Action<IReadOnlyList<SerialInfo>> SiEvent;
    }
}
