/*
 * Predefined groups built from a name alone, so each starts with an empty permission set and no
 * advanced permissions.
 */
namespace SYVETEC.MagExplorer.Utilities.Services.UserManagement;

public static class Groups
{
    public static readonly Group AllUsers = new Group("all-users");
    public static readonly Group Developer = new Group("developer");
    public static readonly Group FirmwareDeveloper = new Group("firmware-developer");
    public static readonly Group SYVETECUser = new Group("syvetec");
    public static readonly Group SYVETECAdministrator = new Group("syvetec-administrator");
}
