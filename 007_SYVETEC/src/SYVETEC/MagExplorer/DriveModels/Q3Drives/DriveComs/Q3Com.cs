/*
 * Sends protobuf requests to a drive over a ComWrapper and returns validated, typed responses,
 * retrying failed exchanges. Callers pass either a full Request or one inner message, which is
 * placed into the Request's oneof by name. Both paths go through WriteRead<R>, which first gets
 * the drive info and hands it to WriteReadImpl to validate the response. The drive info is fetched
 * once and cached per instance. That fetch calls WriteReadImpl directly with no drive info, so it
 * never recurses into GetDriveInfo.
 */
using com.syvetec.q3.serial_com.features;
using SYVETEC.MagExplorer.PluginManager.Coms;
using SYVETEC.MagExplorer.Utilities.Utilities;
using Google.Protobuf;
using NLog;
using System.ComponentModel.DataAnnotations;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.protoExtensions;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using LogManager = NLog.LogManager;
using ComProfile = PluginManager.Coms.Profile.ComProfile;
using IO = System.IO;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;

/// <summary>
/// This should not be injected via DI.  Use <see cref="Q3ComExtensions"/> to use this class.
/// </summary>
internal class Q3Com : IQ3Com
{
	/// <summary>
	/// Stays null until the first drive-info request succeeds, and is replaced whenever
	/// forceRequest is set.
	/// </summary>
	private Q3DriveInfo? driveInfo;

	public ComWrapper Com { get; init; }
	public bool IsConnected => Com.IsConnected;

	public ComProfile Profile => Com.ComProfile;

	private readonly Logger logger = LogManager.GetCurrentClassLogger();
	/// <summary>
	/// Lets only one drive-info request from this instance run at a time.
	/// </summary>
	private readonly SemaphoreSlim driveVersionLock = new (1);

	internal Q3Com(ComWrapper comWrapper)
	{
		Com = comWrapper;
	}

    public void Close()
    {
        Com.Disconnect();
    }

	public async Task<Q3DriveInfo> GetDriveInfo(bool forceRequest = false, bool allowFallback = false, CancellationToken cancellation = default)
	{
		if (!forceRequest && driveInfo.HasValue) return driveInfo.Value;

		await driveVersionLock.WaitAsync(cancellation);
		try
		{
			// Calls WriteReadImpl with null drive info rather than WriteRead, since WriteRead
			// would call back into GetDriveInfo.
			driveInfo = new Q3DriveInfo(_driveType: await WriteReadImpl<com.syvetec.q3.serial_com.features.drive_information.Response_Drive_Info>
						(
							new Request
							{
								RequestDriveInfo = new()
							},
							null,
							cancellation
						));

			return driveInfo.Value;
		}
		finally
		{
			driveVersionLock.Release();
		}
	}

	public async Task<R> WriteRead<R>(Request request, CancellationToken cancellation) where R : IMessage
	{
		var driveInfo = await GetDriveInfo(allowFallback: true, cancellation: cancellation);

		return await WriteReadImpl<R>(request, driveInfo, cancellation);
	}

	private async Task<R> WriteReadImpl<R>(Request request, Q3DriveInfo? di, CancellationToken cancellation) where R : IMessage
	{
		object? hazValidationException = null;
		// One counter is shared by communication failures and validation failures, so a mix of the
		// two ends after the same total number of tries.
		int attemptCount = 0;

		logger.Debug("Sending request {@request}", request);

		while (true)
		{
			cancellation.ThrowIfCancellationRequested();
			try
			{
				var r = await Com.WriteRead<R>
				(
					stream =>
					{
						// The request is written length-prefixed in protobuf delimited form, and
						// the response is read and validated on the same stream within the same
						// Com.WriteRead call.
						request.WriteDelimitedTo(stream);
						cancellation.ThrowIfCancellationRequested();
						return Response.GetResponseAndValidate<R>(stream, di);
					},
					cancellation
				).AllowContextSwitch();
				
				return r;
			}
			catch (CommunicationFailureException e)
			{
				// The increment comes after the comparison, so failures seen with counts 0, 1 and
				// 2 are retried and the next one is rethrown, giving at most four attempts.
				if (attemptCount++ < 3)
				{
					logger.Warn(e, $"Failed to read request! Attempts remaining: {3 - attemptCount}");
				}
				else
				{
					logger.Error(e, "Failed to read request");
					throw;
				}
			}
			catch (ValidationException e)
			{
				hazValidationException = e;
			}

			if (hazValidationException is ValidationException ve)
			{
				// A response marked AllowRetry false fails at once, and every validation failure
				// that gives up reaches the caller as a CommunicationFailureException wrapping it.
				if (attemptCount++ >= 3 || ve.Value is IValidatableResponse { AllowRetry: false })
				{
					logger.Error(ve, "Invalid data in response");
					throw new CommunicationFailureException(ve.Message, ve);
				}

				if (ve.Value is IValidatableResponse { RetryDelay: var rd } && rd > TimeSpan.Zero)
				{
					logger.Warn
					(
						ve,
						"Invalid data in response! Delaying next attempt: {retryDelay}. Attempts remaining: {attemptsRemaining}",
						rd,
						3 - attemptCount
					);

					// The delay honours the token, so cancelling during the wait throws instead of
					// retrying.
					await Task.Delay(rd, cancellation);
				}
				else
				{
					logger.Warn(ve, "Invalid data in response! Attempts remaining: {atteptsRemaining}", 3 - attemptCount);
				}
			}
			hazValidationException = null;
		}
	}

	public Task<R> WriteRead<T, R>(T request, CancellationToken cancellation) where T : IMessage where R : IMessage
	{
		// Takes the first oneof of Request; the field in it whose name equals the inner message's
		// type name receives the message, otherwise InternalError is thrown.
		var oneof = Request.Descriptor.Oneofs.First();

		var wr = new Request();

		(oneof.Fields.FirstOrDefault(x => x.Name == request.Descriptor.Name) 
			?? throw new InternalError(MagExplorer.Resources.Resources.InternalErrors.MissingOneofField))
			.Accessor.SetValue(wr, request);

		return WriteRead<R>(wr, cancellation);
	}

	public Task<R> WriteRead<T, R>(CancellationToken cancellation) where T : IMessage where R : IMessage
	{
		// Creates an empty message of type T, for requests that carry no fields.
		var request = Activator.CreateInstance<T>();

		var oneof = Request.Descriptor.Oneofs.First();

		var wr = new Request();

		(oneof.Fields.FirstOrDefault(x => x.Name == request.Descriptor.Name) 
			?? throw new InternalError(MagExplorer.Resources.Resources.InternalErrors.MissingOneofField))
			.Accessor.SetValue(wr, request);

		return WriteRead<R>(wr, cancellation);
	}
}
