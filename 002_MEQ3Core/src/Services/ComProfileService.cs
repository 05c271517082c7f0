/*
 * Keeps an observable list of drive profiles in which each Profile.UniqueIdentifier appears at
 * most once through these methods: adding a profile whose identifier is already present replaces
 * that entry in place. Each public method here takes a one-slot semaphore before touching the
 * list, so adds, range adds and removals run one at a time. The private Add and Remove do the list
 * work and rely on the caller holding that semaphore. Removal by predicate also disposes each
 * profile it removes.
 */
using SYVETEC.MagExplorer.PluginManager.Coms.Profile;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using SYVETEC.MagExplorer.PluginManager.Utilities;
using NLog;
using System.Collections.ObjectModel;

namespace MEQ3.Core.Services;

public class ComProfileService : IComProfileService
{

   private static readonly Logger logger = LogManager.GetCurrentClassLogger();

   /// <summary>
   /// Used as an async lock: one slot, so only one list change runs at a time, and awaits are
   /// allowed while it is held.
   /// </summary>
   private readonly SemaphoreSlim semaphore = new(1, 1);
   public ObservableCollection<IDriveProfile> ProfileList { get; } = new();



   public async Task AddProfile(IDriveProfile profile)
   {
      try
      {
         await semaphore.WaitAsync();
         await Add(profile, false);
      }
      finally
      {
         semaphore.Release();
      }
   }

   public async Task AddRange(IEnumerable<IDriveProfile> profiles, CancellationToken cancellationToken = default)
   {
      // Taken before the try, so a cancelled wait never reaches the Release below.
      await semaphore.WaitAsync(cancellationToken);
      try
      {
         // assumeNew is true only while the list is empty, which skips the identifier scan; with
         // profiles A and B on an empty list, A is added without a scan and B is scanned because
         // Count is then 1.
         foreach (var profile in profiles)
            await Add(profile, ProfileList.Count == 0);
      }
      finally
      {
         semaphore.Release();
      }
   }
   public async Task AddRange(IAsyncEnumerable<IDriveProfile> profiles, CancellationToken cancellationToken = default)
   {
      await semaphore.WaitAsync(cancellationToken);
      try
      {
         await foreach (var profile in profiles)
            await Add(profile, ProfileList.Count == 0);
      }
      finally
      {
         semaphore.Release();
      }
   }
   private ValueTask Add(IDriveProfile profile, bool assumeNew = false)
   {
      // IndexOfFirst yields -1 when no stored profile shares the identifier, which leads to a
      // plain append.
      int index = assumeNew ? -1 : ProfileList.IndexOfFirst(x => x.Profile.UniqueIdentifier == profile.Profile.UniqueIdentifier);
      if (index == -1)
      {
         logger.Info("adding New DriveProfile {profile}", profile);
         ProfileList.Add(profile);
      }
      else
      {
         logger.Info("updating DriveProfile {profile}", profile);
         // Replacing by index keeps the entry's position in the list.
         ProfileList[index] = profile;
      }
      return ValueTask.CompletedTask;
   }


   public async Task RemoveProfile(IDriveProfile profile)
   {
      try
      {
         await semaphore.WaitAsync();
         Remove(profile);
      }
      finally
      {
         semaphore.Release();
      }
   }

   private void Remove(IDriveProfile profile)
   {
      // Matches by identifier, not by reference, so another instance with the same identifier
      // removes the stored one; no match does nothing.
      int index = ProfileList.IndexOfFirst(x => x.Profile.UniqueIdentifier == profile.Profile.UniqueIdentifier);
      if (index != -1)
      {
         logger.Info("removing DriveProfile {profile}", profile);
         ProfileList.RemoveAt(index);
      }
   }

   public async Task RemoveProfile(Func<IDriveProfile, bool> profileSerach, bool quickExit)
   {
      try
      {
         await semaphore.WaitAsync();
         // Iterates a copy, because Remove changes ProfileList, and changing an
         // ObservableCollection during its own enumeration throws.
         foreach (var profile in ProfileList.ToList())
            if (profileSerach(profile))
            {
               Remove(profile);
               profile.Dispose();
               // With quickExit, only the first matching profile is removed and disposed.
               if (quickExit)
                  break;
            }
      }
      finally
      {
         semaphore.Release();
      }
   }
}
