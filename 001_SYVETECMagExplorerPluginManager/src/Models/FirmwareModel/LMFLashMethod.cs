/*
 * Flash options record for the LM flash method. The constructor defaults are reset on, QuickSet
 * "manual", no erase, offset 0 and the USB interface. FlashInterface is serialized as its enum
 * name, not a number, and all properties are init-only, so changes need with-expressions.
 */
#nullable enable
using System.Text.Json.Serialization;
using System.Text.Json;

namespace SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel;

public record LMFLashMethod : FlashMethod
{
    public LMFLashMethod(bool Verify, bool Reset = true, string QuickSet = "manual", string? Erase = null,
        int Offset = 0, LMFlashInterface FlashInterface = LMFlashInterface.USB)
    {
        this.Verify = Verify;
        this.Reset = Reset;
        this.QuickSet = QuickSet;
        this.Erase = Erase;
        this.Offset = Offset;
        this.FlashInterface = FlashInterface;
    }
    public bool Verify { get; init; }
    public bool Reset { get; init; }
    public string QuickSet { get; init; }
    public string? Erase { get; init; }
    public int Offset { get; init; }

    [JsonConverter(typeof(JsonStringEnumConverter<LMFlashInterface>))]
    public LMFlashInterface FlashInterface { get; init; }
}
