/*
 * Contract that enumerates serial port information and drive factory objects.
 */
using PluginManager.Coms.Profile;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;

namespace MEQ3.Core.Contracts.Services
{
	public interface IDebugHelper
	{
		public IEnumerable<SerialInfo> ComPorts();
		public IEnumerable<IDriveFactory> DriveFactoryIDs();
	}
}
