/*
 * Gives debugging views of the drive factories held by the root drive factory and of the serial
 * port info of profiles currently in the profile service.
 */
using PluginManager.Coms.Profile;
using MEQ3.Core.Contracts.Services;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;

namespace MEQ3.Core.Services;

public class DebugHelper : IDebugHelper
{
   private readonly IComProfileService profileService;
   private readonly IRootDriveFactory rootDriveFactory;
   public DebugHelper(IComProfileService comProfileService, IRootDriveFactory rootFactory)
   {
      profileService = comProfileService;
      rootDriveFactory = rootFactory;
   }


   public IEnumerable<IDriveFactory> DriveFactoryIDs() => rootDriveFactory.DriveFactories;

   public IEnumerable<SerialInfo> ComPorts()
   {
      // Only profiles whose Profile is a SerialProfile with a non-default SerialInfo count; the
      // query is lazy, so ProfileList is read when the result is enumerated.
      return profileService.ProfileList.Select(x => x.Profile).OfType<SerialProfile>().Where(x => x.SerialInfo != default).Select(x => x.SerialInfo);
   }
}
