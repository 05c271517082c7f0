namespace SYVETEC.MagExplorer.Mage.Commands;

/// <summary>
/// Exit codes of the write commands.
/// </summary>
public enum ZalroRelExitCode
{
    Success = 0,
    InvalidComPort = 1,
    InvalidParameter = 2,
}
