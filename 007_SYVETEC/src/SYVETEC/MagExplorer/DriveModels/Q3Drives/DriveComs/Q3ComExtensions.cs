/*
 * Builds Q3Com instances on a communication profile and runs caller code against them, either with
 * exclusive access to the port or without. Each entry point first checks the profile. A serial
 * profile whose bus description starts with ComDescriptionPrefix, or one flagged Force, is copied
 * with the fixed serial settings below. Any other profile is used unchanged only when Force is
 * set; otherwise UnsupportedCommunicationProfile is thrown. Every run wraps the ComWrapper in a
 * new Q3Com, so its cached drive info lasts for that run only.
 */
using SYVETEC.MagExplorer.PluginManager.Coms;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using ComProfile = PluginManager.Coms.Profile.ComProfile;
using SerialProfile = PluginManager.Coms.Profile.SerialProfile;
using SerialProfileConfig = PluginManager.Coms.Profile.SerialProfileConfig;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;

internal static class Q3ComExtensions
{
    internal const string ComDescriptionPrefix = "Jaltadex Q3";
    /// <summary>
    /// Fixed line settings: 921600 baud, 8 data bits, no parity, one stop bit, one-second read and
    /// write timeouts and no throttle. They replace the profile's own config for any valid serial
    /// profile.
    /// </summary>
    internal static readonly SerialProfileConfig SerialProfileConfig = new ()
    {
        BuadRate = 921600,
        Parity = System.IO.Ports.Parity.None,
        StopBits = System.IO.Ports.StopBits.One,
        DataBits = 8,
        WriteTimeout = TimeSpan.FromSeconds(1),
        ReadTimeout = TimeSpan.FromSeconds(1),
        Throttle = TimeSpan.Zero
    };

    /// <summary>
    /// Runs a task that expects exclusive access to the com port.
    /// </summary>
    public static Task RunQ3ExclusiveComTask(this ComProfile profile, Func<IQ3Com, Task> task)
    {
        // The with expression makes a copy, so the caller's profile keeps its own config, and a
        // forced non-serial profile is passed on with its configuration untouched.
        var validatedProfile = profile is SerialProfile sp && IsProfileValid(sp)
            ? sp with { ProfileConfig = SerialProfileConfig }
            : profile.Force ? profile : throw new UnsupportedCommunicationProfile();

        return validatedProfile.RunExclusiveTask(cw => task(new Q3Com(cw)));
    }

    /// <summary>
    /// Runs a task that expects exclusive access to the com port.
    /// </summary>
    public static Task<T> RunQ3ExclusiveComTask<T>(this ComProfile profile, Func<IQ3Com, Task<T>> task)
    {
        var validatedProfile = profile is SerialProfile sp && IsProfileValid(sp)
            ? sp with { ProfileConfig = SerialProfileConfig }
            : profile.Force ? profile : throw new UnsupportedCommunicationProfile();

        return validatedProfile.RunExclusiveTask(cw => task(new Q3Com(cw)));
    }

    /// <summary>
    /// Runs a task that does not expect exclusive access to the com port.
    /// </summary>
    public static Task<T> RunQ3ComTask<T>(this ComProfile profile, Func<IQ3Com, CancellationToken, Task<T>> task, CancellationToken token = default)
    {
        var validatedProfile = profile is SerialProfile sp && IsProfileValid(sp)
            ? sp with { ProfileConfig = SerialProfileConfig }
            : profile.Force ? profile : throw new UnsupportedCommunicationProfile();

        return validatedProfile.RunComTask((cw, ct) => task(new Q3Com(cw), ct), token);
    }

    /// <summary>
    /// Runs a task that does not expect exclusive access to the com port.
    /// </summary>
    public static Task RunQ3ComTask(this ComProfile profile, Func<IQ3Com, CancellationToken, Task> task, CancellationToken token = default)
    {
        var validatedProfile = profile is SerialProfile sp && IsProfileValid(sp)
            ? sp with { ProfileConfig = SerialProfileConfig }
            : profile.Force ? profile : throw new UnsupportedCommunicationProfile();

        return validatedProfile.RunComTask((cw, ct) => task(new Q3Com(cw), ct), token);
    }

    // Request type determined by the generic parameter types.
    public static Task<R> RunQ3WriteRead<T, R>(this ComProfile profile, CancellationToken token) 
        where T : Google.Protobuf.IMessage 
        where R : Google.Protobuf.IMessage
    => profile.RunQ3ComTask(async (com, ct) => await com.WriteRead<T, R>(ct), token);

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, Force alone is enough. Otherwise SerialInfo must
    /// be set and at least one bus description must start with the prefix, ignoring case, so the
    /// prefix in lower case followed by more text still passes.
    /// </summary>
    public static bool IsProfileValid(this SerialProfile sp) => sp.Force || sp.SerialInfo != default &&
        sp.SerialInfo.DEVPKEY_Device_BusDescription
               .Any(x => x.StartsWith(ComDescriptionPrefix, StringComparison.InvariantCultureIgnoreCase));

    /// <summary>
    /// Non-serial profiles are invalid here even when Force is set, although the Run methods still
    /// accept them when forced.
    /// </summary>
    public static bool IsProfileValid(this ComProfile profile) => profile is SerialProfile sp && IsProfileValid(sp);
    
}
