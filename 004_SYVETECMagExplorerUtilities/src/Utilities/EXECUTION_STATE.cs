/*
 * Windows execution-state flags, combinable as a bit mask.
 */
using System.Runtime.Versioning;

namespace SYVETEC.MagExplorer.Utilities.Utilities;

[SupportedOSPlatform("windows")]
[Flags]
internal enum EXECUTION_STATE : uint
{
    ES_AWAYMODE_REQUIRED = 0x00000040,
    /// <summary>
    /// This high bit does not fit in int, hence the uint base type.
    /// </summary>
    ES_CONTINUOUS = 0x80000000,
    ES_DISPLAY_REQUIRED = 0x00000002,
    ES_SYSTEM_REQUIRED = 0x00000001,
    [Obsolete]
    ES_USER_PRESENT = 0x00000004
}
