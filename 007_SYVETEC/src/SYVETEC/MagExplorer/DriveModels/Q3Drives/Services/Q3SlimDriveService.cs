/*
 * Connects Q3 drive objects to a live communication channel. When the base service starts on a
 * connection, the channel is wrapped in a Q3Com and handed, with the service's cancellation token,
 * to every current subscription, and the start call then waits until that token cancels. Each
 * Q3SlimDrive reaches the drive only through its Q3 property, which refuses work once the service
 * token is cancelled or before any channel was handed over. Register reads and writes take a
 * parameter path whose last segment is the numeric register id.
 */
using TaskTracker = SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using System.Collections.Immutable;

using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.PluginManager.Coms;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using SYVETEC.MagExplorer.Utilities.Contracts;

using PluginManager.Coms.Profile;

using SlimDrive = SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel.SlimDrive;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Services;

internal class Q3SlimDriveService(ISettings settings, IReadOnlyList<IFileExporter> fileExporters) : SYVETEC.MagExplorer.PluginManager.Coms.ComService<Q3SlimDrive>
{
	private readonly ISettings settings = settings;
    private readonly IReadOnlyList<IFileExporter> fileExporters = fileExporters;

	private volatile uint ServiceLock = 0;

	protected override async Task StartService(ComWrapper com, CancellationToken cancellation)
	{
		// Exchange stores 1 and returns the old value, so only a caller that saw 0 runs Start; an
		// overlapping start returns at once, and the finally resets the flag after cancellation so
		// a later start can run.
		if (System.Threading.Interlocked.Exchange(ref ServiceLock, 1) == 0)
		{
            try
            { await Start(com, cancellation); }
            finally
            { ServiceLock = 0; }
        }
	}
	
	private async Task Start(ComWrapper com, CancellationToken cancellation)
	{
		var coms = new Q3Com(com);
		foreach (var drive in Subscriptions())
		{
            drive.com = coms;
            drive.ServiceToken = cancellation;
		}

		var wait = new TaskCompletionSource();
		// Start must not return before cancellation, or the flag would reset while drives still
		// use this channel; if the token is already cancelled, Register runs SetResult at once and
		// the await completes immediately.
		cancellation.Register(wait.SetResult);
		await wait.Task;
	}

    protected override Q3SlimDrive InstantiateSubscription()
    {
		return new Q3SlimDrive
		{
			settings = settings,
			fileExporters = fileExporters
		};
    }
}

internal class Q3SlimDrive : SlimDrive
{
	public DriveComs.IQ3Com? com;
	public required ISettings settings;
	public required IReadOnlyList<IFileExporter> fileExporters;
	public CancellationToken ServiceToken;

	public ComProfile? Profile => this.com?.Profile;

	private DriveComs.IQ3Com Q3
	{
		get
		{
			// Callers get OperationCanceledException both after the service stops and when no
			// channel was ever assigned; drives keep their old com after a stop, so this token
			// check is what blocks its reuse.
			ServiceToken.ThrowIfCancellationRequested();
            return this.com ?? throw new OperationCanceledException();
		}
	}
    
	/// <summary>
	/// The caller disposes the linked source; its token cancels when either the caller's token or
	/// the service token cancels.
	/// </summary>
	private CancellationTokenSource MergeToken(CancellationToken token)
		=> CancellationTokenSource.CreateLinkedTokenSource(token, ServiceToken);
    
	public override async ValueTask<PluginManager.Models.DriveModel.RegisterTable.DataRow> ReadRegisterFromDrive(Uri parameterPath, CancellationToken cancellation = default)
	{
		ParseParameterId(parameterPath, out var parameterId);
		using var merged = MergeToken(cancellation);
		// Example: path /id/42 has segments "/", "id/", "42", so the id is 42 and the register
		// receives the two leading segments.
		return await DriveDataItem.Register.FromDrive(Q3, parameterId, parameterPath.Segments.SkipLast(1).ToImmutableList(), merged.Token);
	}

	public override async Task<string> WriteRegisterToDrive(Uri parameterPath, string value, bool rawValue, CancellationToken cancellation = default)
	{
		ParseParameterId(parameterPath, out var id);
        ServiceToken.ThrowIfCancellationRequested();

		// This read uses the caller's token only; the service token is checked above and again on
		// each Q3 access.
		var register = await DriveDataItem.Register.FromDrive(Q3, id, parameterPath.Segments.SkipLast(1).ToImmutableList(), cancellation);
		if (register is null)
			return string.Format(Resources.Q3Drives.WriteReadError, 0, value, id);

		// A raw value goes to the drive as it is, and the drive checks it.
		return rawValue
			? await register.WriteRegister(Q3, uint.Parse(value, System.Globalization.CultureInfo.InvariantCulture), cancellation)
			: await register.TryWriteStringValue(Q3, value, cancellation);
	}

	private static void ParseParameterId(Uri parameterPath, out uint parameterId)
	{
		parameterId = 0;
		var paths = parameterPath.Segments;
		// Accepts paths starting with id/ or /id/ in any letter case whose last segment parses as
		// uint; /ID/7 gives 7, while /id/x throws.
		if (paths.Length < 2 || 
			(!parameterPath.AbsolutePath.StartsWith("/id/", StringComparison.InvariantCultureIgnoreCase) 
					&& !parameterPath.AbsolutePath.StartsWith("id/", StringComparison.InvariantCultureIgnoreCase)
				) 
				|| !uint.TryParse(paths[paths.Length-1], out parameterId))
        {
            throw new PluginManager.Utilities.TaskTracker.InvalidParameterPathFault();
        }
    }

    private static ValueTask<Models.Q3DriveVersion> ReadFirmwareVersion(DriveComs.IQ3Com com, CancellationToken cancellation)
		=> DriveComs.DriveReaders.DriveReader.ReadFirmware(com, cancellation);

    public override async Task<string> ReadFirmwareVersion(Uri parameterPath, CancellationToken cancellation = default)
	{
        ServiceToken.ThrowIfCancellationRequested();
        using var merged = MergeToken(cancellation);
        var version = await ReadFirmwareVersion(Q3, merged.Token);
		return version.ToString();
    }
}
