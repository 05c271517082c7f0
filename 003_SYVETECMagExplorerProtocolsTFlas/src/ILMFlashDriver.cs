/*
 * Contract for a flash driver: report whether it is installed, list attached USB devices as
 * LMFlashProperties, and run a method against a file path.
 */
using System.Collections.Immutable;
using SYVETEC.MagExplorer.PluginManager.Models;

namespace SYVETEC.MagExplorer.Protocols.TFlash;

internal interface ILMFlashDriver
{
    bool LMFlashInstalled { get; }        

    Task RunCommand(PluginManager.Models.FirmwareModel.LMFLashMethod lfm, string FilePath);

    Task<ImmutableArray<LMFlashProperties>> USBDevices();
}
