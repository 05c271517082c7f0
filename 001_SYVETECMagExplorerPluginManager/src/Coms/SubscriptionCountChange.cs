/*
 * Marks whether a subscription was added or removed. The values are +1 and -1, so a change can be
 * added straight onto a running subscriber count.
 */
namespace SYVETEC.MagExplorer.PluginManager.Coms
{
    using System.Collections.Immutable;
    using System.Net.NetworkInformation;
    using System.Security.Cryptography;
    using System.Threading.Channels;

    using SYVETEC.MagExplorer.PluginManager.Coms.Profile;
    using SYVETEC.MagExplorer.PluginManager.Coms.Profile.PortWatchers;
    using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
    using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
    using SYVETEC.MagExplorer.Utilities.Utilities;

    using NLog;

    public enum SubscriptionCountChange
    {
        Unsubscribed = -1,
        Subscribed = +1
    }
}
