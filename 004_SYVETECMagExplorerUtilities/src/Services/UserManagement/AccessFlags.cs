namespace SYVETEC.MagExplorer.Utilities.Services.UserManagement;
/// <summary>
/// Read | Write equals 3. No member is named for 0.
/// </summary>
[Flags]
public enum AccessFlags
{
    Read = 1,
    Write = 2
}
