/*
 * Holds the predefined users, created in the static constructor, and finds one of them by field
 * name through reflection.
 */
using System.Collections.Immutable;
using System.Reflection;

namespace SYVETEC.MagExplorer.Utilities.Services.UserManagement;

public static class Users
{
    public static readonly User Noone;
    public static readonly User Anyone;
    public static readonly User SYVETECUser;
    public static readonly User Engineer;
    public static readonly User FirmwareEngineer;
    public static readonly User Factory;

    public static User? GetUserForName(string name)
    {
        // The match is on the field name and ignores case, not on User.Name: "factory" returns the
        // Factory field. An unknown name returns null.
        FieldInfo? info = typeof(Users).GetFields(BindingFlags.Public | BindingFlags.Static).Where(p => p.FieldType == typeof(User)).FirstOrDefault(p =>p.Name.Equals(name, StringComparison.OrdinalIgnoreCase));

        if (info == null) 
            return null;
        
        return (User?)info.GetValue(null);
    }

    static Users()
    {
        // A default struct has a null Name and no groups, so this user holds no permissions;
        // looking up "Noone" returns this value rather than null.
        Noone = default;
        // Every named user here includes Groups.AllUsers, so a permission granted to that group
        // reaches all of them.
        Anyone = new("Anyone", [Groups.AllUsers]);
        SYVETECUser = new("SYVETECUser", [Groups.AllUsers, Groups.SYVETECUser]);
        Engineer = new("Engineer", [Groups.AllUsers]);
        FirmwareEngineer = new("FirmwareEngineer", [Groups.AllUsers, Groups.FirmwareDeveloper]);
        Factory = new("Factory", [Groups.AllUsers, Groups.Developer]);
    }
}
