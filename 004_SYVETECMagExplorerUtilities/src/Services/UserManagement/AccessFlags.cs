namespace SYVETEC.MagExplorer.Utilities.Services.UserManagement;
/// <summary>
/// Read | Write equals 3.
/// </summary>
[Flags]
public enum AccessFlags
{
    None = 0,
    Read = 1,
    Write = 2,
    ReadWrite = Read | Write
}
