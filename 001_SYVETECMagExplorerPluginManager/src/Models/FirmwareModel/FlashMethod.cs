/*
 * Base type for per-file flash details, written with a type discriminator.
 */
using System.Text.Json.Serialization;

namespace SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel;

/// <summary>
/// Unregistered subtypes fail serialization rather than being written as the base type.
/// </summary>
[JsonPolymorphic(UnknownDerivedTypeHandling = JsonUnknownDerivedTypeHandling.FailSerialization)]
[JsonDerivedType(typeof(LMFLashMethod), "LMFlash")]
[JsonDerivedType(typeof(Q3DSPMethod), "Q3DSPMethod")]
public abstract record FlashMethod;
