/*
 * Immutable records holding what ILMFlashDriver.USBDevices returns for each device: USB
 * identifiers, memory layout and transfer limits, with nested LMFlashAttributes capability flags.
 * Records compare by value.
 */
namespace SYVETEC.MagExplorer.Protocols.TFlash;

internal record LMFlashProperties(
    int DeviceIndex,
    int VID, 
    int PID, 
    string DeviceName, 
    string Manufacturer, 
    int SerialNumber, 
    int MaxTransfer, 
    bool LMExtensions, 
    int StartAddress, 
    int FlashTop, 
    int BlockSize, 
    int BlockCount, 
    string Target, 
    LMFlashAttributes Attributes);

internal record LMFlashAttributes(
    bool WillDetach,
    bool ManifestTolerant,
    bool UploadCapable,
    bool DownloadCapable
);
