/*
 * Flash method record carrying two integer ids; the JsonPropertyName attributes set the JSON names
 * DSP_Firmware_Update_ID and DSP_CPU_ID.
 */
using System.Text.Json.Serialization;

namespace SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel;

public record Q3DSPMethod : FlashMethod
{
    public Q3DSPMethod(int updateId, int cpuId)
    {
        this.updateId = updateId;
        this.cpuId = cpuId;
    }

    [JsonPropertyName("DSP_Firmware_Update_ID")]
    public int updateId { get; init; }
    [JsonPropertyName("DSP_CPU_ID")]
    public int cpuId { get; init; }
}
