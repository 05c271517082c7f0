/*
 * Immutable access table that maps users and groups to access flags, with a default that applies
 * to everyone. EffectiveUserAccess starts from the default and ORs in every matching user entry
 * and group entry, so table entries can only widen access. MergeRestrictive combines two tables:
 * shared keys keep only common flags, and the defaults are ANDed. Preset tables cover common
 * factory-only and everyone cases, and the nested Builder collects entries in mutable dictionaries
 * before freezing them.
 */
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;

namespace SYVETEC.MagExplorer.Utilities.Services.UserManagement;

public readonly record struct AccessData(ImmutableDictionary<User, AccessFlags> Users, ImmutableDictionary<Group, AccessFlags> Groups, AccessFlags DefaultAcces = AccessFlags.None)
{
    /// <summary>
    /// Factory gets read and write through its own entry, while everyone else gets only the Write
    /// default.
    /// </summary>
    public static readonly AccessData EveryoneWriteFactoryWriteRead = new(BuildFactoryOnlyUserDict(), ImmutableDictionary<Group, AccessFlags>.Empty, AccessFlags.Write);
    public static readonly AccessData FactoryOnly = new(BuildFactoryOnlyUserDict(), ImmutableDictionary<Group, AccessFlags>.Empty);
    public static readonly AccessData FactoryReadOnly = new(BuildFactoryOnlyUserDict(AccessFlags.Read), ImmutableDictionary<Group, AccessFlags>.Empty);
    public static readonly AccessData FactoryWriteEveryoneRead = new(BuildFactoryOnlyUserDict(), ImmutableDictionary<Group, AccessFlags>.Empty, AccessFlags.Read);
    public static readonly AccessData Everyone = new(ImmutableDictionary<User, AccessFlags>.Empty, ImmutableDictionary<Group, AccessFlags>.Empty, AccessFlags.ReadWrite);
    public static readonly AccessData EveryoneReadOnly = new(ImmutableDictionary<User, AccessFlags>.Empty, ImmutableDictionary<Group, AccessFlags>.Empty, AccessFlags.Read);

    /// <summary>
    /// Forwards the params array to the enumerable overload; with no users passed, the result is
    /// just DefaultAcces.
    /// </summary>
    internal AccessFlags EffectiveUserAccess(params User[] users) => EffectiveUserAccess(users as IEnumerable<User>);
    internal AccessFlags EffectiveUserAccess(IEnumerable<User> users)
    {
        // Example: with DefaultAcces Read and a Users entry Factory → Write, asking for Factory
        // gives Read | Write, and any other user gets only Read.
        AccessFlags flags = DefaultAcces;
        foreach (User user in users)
        {
            if (Users.TryGetValue(user, out AccessFlags userAccess))
            {
                flags |= userAccess;
            }

            // When the group table is empty, the scan over the user's groups is skipped.
            if (!Groups.IsEmpty)
            {
                foreach (Group group in user.Groups)
                {
                    if (Groups.TryGetValue(group, out AccessFlags groupAccess))
                    {
                        flags |= groupAccess;
                    }
                }
            }
        }

        return flags;
    }


    // Combines both ACLs; entries present in both keep only the flags they share and the default access is the intersection of both defaults
    public AccessData MergeRestrictive(AccessData other) 
      => this with
      {
          Users = MergeDictionaryRestrictive(Users, other.Users),
          Groups = MergeDictionaryRestrictive(Groups, other.Groups),
          DefaultAcces = DefaultAcces & other.DefaultAcces
      };

    [SuppressMessage("Design", "CA1000:Do not declare static members on generic types", Justification = "Generics make for nice type inferance")]
    private static ImmutableDictionary<User, AccessFlags> BuildFactoryOnlyUserDict(AccessFlags access = AccessFlags.Read | AccessFlags.Write)
    {
        // The preset tables list a single user, Factory, which gets Read | Write unless the caller
        // passes other flags.
        ImmutableDictionary<User, AccessFlags>.Builder builder = ImmutableDictionary<User, AccessFlags>.Empty.ToBuilder();
        builder.Add(UserManagement.Users.Factory, access);
        return builder.ToImmutable();
    }

    [SuppressMessage("Design", "CA1000:Do not declare static members on generic types", Justification = "Generics make for nice type inferance")]
    private static ImmutableDictionary<T, AccessFlags> MergeDictionaryRestrictive<T>(ImmutableDictionary<T, AccessFlags> source, ImmutableDictionary<T, AccessFlags> other)
    {
        // Example: source {A: Read|Write} merged with other {A: Read, B: Write} gives {A: Read, B:
        // Write}, so keys found in only one table keep their own flags.
        ImmutableDictionary<T, AccessFlags>.Builder builder = ImmutableDictionary<T, AccessFlags>.Empty.ToBuilder();
        builder.AddRange(source);
        foreach ((T entry, AccessFlags flags) in other)
        {
            // If the entry is also in source only the flags present in both are kept
            builder[entry] = builder.TryGetValue(entry, out AccessFlags sourceLevelFlags) ? flags & sourceLevelFlags : flags;
        }

        return builder.ToImmutable();
    }

    /// <summary>
    /// Mutable staging area for an AccessData; fill the public dictionaries and the default, then
    /// call Build.
    /// </summary>
    public class Builder()
    {
        public readonly Dictionary<User, AccessFlags> Users = [];
        public readonly Dictionary<Group, AccessFlags> Groups = [];
        public AccessFlags DefaultAccess = AccessFlags.None;

        /// <summary>
        /// ToImmutableDictionary copies the entries, so editing the builder after Build leaves the
        /// built AccessData unchanged.
        /// </summary>
        public AccessData Build() => new(Users.ToImmutableDictionary(), Groups.ToImmutableDictionary(), DefaultAccess);
    }
}
