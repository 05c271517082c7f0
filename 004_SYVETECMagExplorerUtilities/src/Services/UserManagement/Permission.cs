/*
 * Names the permissions checked by the user classes. Numbering starts at 1 and rises by one per
 * member, so SwitchUser is 11 and zero has no name.
 */
using System.Text.Json.Serialization;

namespace SYVETEC.MagExplorer.Utilities.Services.UserManagement;
public enum Permission
{
    DebugCommands = 1,
    WriteSingle,
    ExtendedCommandlineHelp,
    ComDataLogging,
    StackTraceDataLogging,
    DebugDataLogging,
    SYVETECAdministrator,
    ForceComProfile,
    SkipFirmwareFileVerification,
    WriteFirmwareSkipSetup,
    SwitchUser,
    SilentSkipFirmwareFileVerification,
    ForceWriteParameters
}
