using System.Text.Json.Serialization;

namespace SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel;

/// <summary>
/// Metadata for the individual files in firmware package.
/// </summary>
/// <param name="FilePath">Path to the file relative to the folder with devices's firmwares.</param>
/// <param name="FileSecurity">Security details for the file.</param>
/// <param name="FlashMethod">Details of the flash.</param>
public record FirmwareFileMetadata(
    [property: JsonPropertyName("File_Name")] string
        FilePath,
    [property: JsonPropertyName("File_Security")] FirmwareFileSecurity
        FileSecurity,
    [property: JsonPropertyName("Flash_Method")] FlashMethod
        FlashMethod
);
