using SYVETEC.MagExplorer.PluginManager.Coms;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Utilities.Utilities;
using NLog;

#pragma warning disable CA1031
#pragma warning disable IL3050

namespace PluginManager.Coms.Profile;

/// <summary>
/// Abstraction for passing data about a com port connection, including serial, ethernet, test, e.g .
/// </summary>
public abstract record ComProfile : IDisposable
{
    /// <summary>
    /// Initabilze an instance of <see cref="ComProfile"/>
    /// </summary>
    /// <param name="ProfileName">Meta data name for the device</param>
    /// <param name="UniqueIdentifier">An identifying string to determine uniqueness</param>
    /// <param name="Force">
    /// If true, the generation of the <see cref="ComProfile"/> bypass validation so that 
    /// any connection type can create a <see cref="ComProfile"/>
    /// </param>
    protected ComProfile(string ProfileName, string UniqueIdentifier, bool Force)
    {
        this.ProfileName = ProfileName;
        this.UniqueIdentifier = UniqueIdentifier;
        this.Force = Force;
        connectionLocker = new(1);
        taskManager = new();
    }

    /// <summary>
    /// Copies share the original's lock, task manager and disposed state, so every copy of a
    /// profile drives one connection and one job queue.
    /// </summary>
    public ComProfile(ComProfile original)
    {
        ProfileName = original.ProfileName;
        UniqueIdentifier = original.UniqueIdentifier; 
        Force = original.Force;
        connectionLocker = original.connectionLocker;
        taskManager = original.taskManager;
        OriginalProfile = original;
    }

    /// <summary>
    /// Human readable name to reference this profile by
    /// </summary>
    public string ProfileName { get; init; }

    /// <summary>
    /// Unique identifier for a device.
    /// </summary>
    public string UniqueIdentifier { get; init; }

    /// <summary>
    /// Indicates if a <see cref="ComProfile"/> should be validates prior to being
    /// </summary>
    public bool Force { get; init; }

    private readonly ComProfile? OriginalProfile;
    private bool disposed;
    private readonly SemaphoreSlim connectionLocker;
    private ComWrapper? activeConnectionValue;
    private ComWrapper? activeConnection
    {
        get => OriginalProfile is null ? activeConnectionValue : OriginalProfile.activeConnection;
        set
        {
            if (OriginalProfile is null)
                activeConnectionValue = value;
            else
                OriginalProfile.activeConnection = value;
        }
    }
    private readonly ComTaskManager taskManager;

    public bool Disposed
    {
        // A copy reports the original's disposed state, and disposing a copy disposes the
        // original.
        get => OriginalProfile?.Disposed ?? disposed;
        private set
        {
            if(OriginalProfile is not null)
            {
                OriginalProfile.Dispose();
                return;
            }

            disposed = true;
        }
    }

    private static readonly Logger logger = LogManager.GetCurrentClassLogger();

    protected internal abstract ValueTask<ComWrapper> GetConnection(CancellationToken cancellation = default);
    protected internal abstract ValueTask<ComWrapper> GetConnection(bool LogComs, CancellationToken cancellation = default);

    /// <summary>
    /// Deconstructs the identifying values of this profile
    /// </summary>
    public void Deconstruct(out string ProfileName, out string UniqueIdentifier, out bool Force)
    {
        ProfileName = this.ProfileName;
        UniqueIdentifier = this.UniqueIdentifier;
        Force = this.Force;
    }

    #region Task Manager

    /// <summary>
    /// Test if this object can open the connection described.
    /// </summary>
    /// <returns><see langword="true"/> if the connection described is free to open, otherwise <see langword="false"/></returns>
    public async Task<bool> CanConnect(CancellationToken token = default)
    {
        // Keep alive if active connection
        if (!Disposed)
        {
            // check if active connection open
            if (activeConnection?.IsConnected ?? false)
                return true;

            // Otherwise open and test
            try
            {
                // Opens and then disposes a trial connection; an IOException means the port is
                // busy or absent and yields false, while other exceptions still propagate.
                var connection = await GetConnection(token);
                await using (connection)
                    return true;
            }
            catch (IOException) { }
        }

        // A disposed profile always reports that it cannot connect.
        return false;
    }

    /// <summary>
    /// Run this com task as synchronous only operation. 
    /// <para />
    /// Only queues the next occurrence of task when the last task finishes.
    /// </summary>
    /// <param name="task">Method to run exclusively and more than once</param>
    /// <param name="token"><see cref="CancellationToken"/> that will cancel the program.</param>
    /// <returns>
    /// <see cref="Task"/> of task which represents the running time from when it was scheduled to execute.
    /// </returns>
    public Task RunComTask(Func<ComWrapper, CancellationToken, Task> task, CancellationToken token)
        => taskManager.RunComTask(this, task, token);


    /// <summary>
    /// Run this com task as synchronous only operation. 
    /// <para />
    /// Only queues the next occurrence of task when the last task finishes.
    /// </summary>
    /// <typeparam name="T">Object that represents this tasks output</typeparam>
    /// <param name="task">Method to run exclusively and more than once</param>
    /// <param name="token"></param>
    /// <returns>
    /// <see cref="Task"/> of task which represents the running time from when it was scheduled to execute.
    /// </returns>
    public Task<T> RunComTask<T>(Func<ComWrapper, CancellationToken, Task<T>> task, CancellationToken token)
        => taskManager.RunComTask(this, task, token);

    /// <summary>
    /// Method will not exit until all scheduled tasks have finished,
    /// Meaning the will be blocked at the end of the <paramref name="task"/>
    /// and no non-<paramref name="task"/> will be able to execute until during this.
    /// </summary>
    /// <param name="task">Task to execute exclusively.</param>
    /// <param name="timeout">
    /// How long to wait for all scheduled task to finish
    /// </param>
    /// <returns>
    /// <see cref="Task"/> of task which represents the running time from when it was scheduled to execute.
    /// </returns>
    public Task RunExclusiveTask(Func<ComWrapper, Task> task, TimeSpan timeout)
        => taskManager.RunExclusiveTask(this, task, timeout);


    /// <summary>
    /// Method will not exit until all scheduled tasks have finished,
    /// Meaning the will be blocked at the end of the <paramref name="task"/>
    /// and no non-<paramref name="task"/> will be able to execute until during this.
    /// </summary>
    /// <param name="task">Task to execute exclusively.</param>
    /// <returns>
    /// <see cref="Task"/> of task which represents the running time from when it was scheduled to execute.
    /// </returns>
    public Task RunExclusiveTask(Func<ComWrapper, Task> task)
        => taskManager.RunExclusiveTask(this, task);

    /// <summary>
    /// Method will not exit until all scheduled tasks have finished,
    /// Meaning the will be blocked at the end of the <paramref name="task"/>
    /// and no non-<paramref name="task"/> will be able to execute until during this.
    /// </summary>
    /// <typeparam name="T">Data output representing output of task</typeparam>
    /// <param name="task">Task to execute exclusively.</param>
    /// <returns>
    /// <see cref="Task"/> of task which represents the running time from when it was scheduled to execute.
    /// </returns>
    public Task<T> RunExclusiveTask<T>(Func<ComWrapper, Task<T>> task)
        => taskManager.RunExclusiveTask(this, task);

    /// <summary>
    /// Method will not exit until all scheduled tasks have finished,
    /// Meaning the will be blocked at the end of the <paramref name="task"/>
    /// and no non-<paramref name="task"/> will be able to execute until during this.
    /// </summary>
    /// <typeparam name="T">Data output representing output of task</typeparam>
    /// <param name="task">Task to execute exclusively.</param>
    /// <param name="timeout">
    /// How long to wait for all scheduled task to finish
    /// </param>
    /// <returns>
    /// <see cref="Task"/> of task which represents the running time from when it was scheduled to execute.
    /// </returns>
    public Task<T> RunExclusiveTask<T>(Func<ComWrapper, Task<T>> task, TimeSpan timeout)
        => taskManager.RunExclusiveTask(this, task, timeout);

    /// <summary>
    /// Gets registered service, if available, or registers an instance of it and returns it 
    /// </summary>
    /// <typeparam name="T">Type of service to get</typeparam>
    /// <returns>returns a valid instance in a <see cref="Task"/></returns>
    public Task<T> GetComService<T>() where T : ComService, new()
        => taskManager.GetComService<T>(this);

    /// <summary>
    /// Gets registered service, if available, or registers an instance of it and returns it 
    /// </summary>
    /// <typeparam name="T">Type of service to get</typeparam>
    /// <param name="constuctor">Constuctor for a new instance of the service</param>
    /// <returns>returns a valid instance in a <see cref="Task"/></returns>
    public Task<T> GetComService<T>(Func<T> constuctor) where T : ComService
        => taskManager.GetComService<T>(this, constuctor);
    #endregion

    #region Connection Manager

    /// <summary>
    /// Method handles opening connection to the device, reusing the active connection while it is open
    /// </summary>
    /// <param name="MakeNew">Creates a new connection when none is open</param>
    /// <param name="cancellation">Cancel operation</param>
    /// <returns>A currently open connection</returns>
    protected async Task<ComWrapper> GetConnection(Func<Task<ComWrapper>> MakeNew, CancellationToken cancellation = default)
    {
        // One caller at a time may check or replace the active connection, so two callers never
        // open the same port at once.
        await connectionLocker.WaitAsync(cancellation).AllowContextSwitch();

        try
        {
            var connection = activeConnection;
            // Unhooks a dead connection before replacing it, so its late disconnect event cannot
            // clear the new one.
            if (connection is { IsConnected: false })
                connection.OnDisconnect -= onDisconnect;

            if (connection is null || !connection.IsConnected)
            {
                // If MakeNew throws, activeConnection keeps its old value and the lock is still
                // released in finally.
                connection = await MakeNew().AllowContextSwitch();
                logger.Debug("Com Connected {ProfileName}, {isConnected}", connection.ComProfile.ProfileName, connection.IsConnected);
                activeConnection = connection;

                // Subscribed after activeConnection is set so a disconnect clears the newly stored
                // connection.
                connection.OnDisconnect += onDisconnect;
            }

            return connection;
        }
        finally
        {
            connectionLocker.Release();
        }
    }

    #endregion

    /// <summary>
    /// Takes an object and attempt to make a <see cref="ComProfile"/> out of it.
    /// </summary>
    /// <param name="path">Uri described the connection</param>
    /// <param name="profileService">service for getting additional commputer information about a device</param>
    /// <param name="ForceProfile">
    /// Removed validity checks, so if the port exist or is available at the time of function,
    /// will not matter, as long as the port can be resolved by the system later</param>
    /// <returns><see cref="ComProfile"/> instance, or throws a <see cref="ComNotFound"/></returns>
    /// <exception cref="ComNotFound">Will throw a generic exception that must be handled if no connection is found</exception>
    public static async ValueTask<ComProfile> FromUri(Uri path, IComProfileService profileService, bool ForceProfile = false)
    {
        // Only the com scheme is recognised, case-insensitively; every other scheme throws
        // ComNotFound.
        if (path.Scheme.Equals("com", StringComparison.InvariantCultureIgnoreCase))
            return await SerialProfile.FromUri(path, profileService, ForceProfile);

        throw new ComNotFound();
    }

    #region Dispose

    /// <summary>
    /// Disposes the resources used by this instace
    /// </summary>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Disposed = true;
        var connection = activeConnection;
        if (connection is not null)
            _ = connection.DisposeAsync().AsTask();
    }

    #endregion

    /// <summary>
    /// Runs from the port's event thread and waits on the same lock as GetConnection, so clearing
    /// the connection cannot interleave with a reconnect.
    /// </summary>
    private void onDisconnect(object? sender, EventArgs eventArgs)
    {
        if (sender is ComWrapper connection)
        {
            logger.Debug("Com Disconnected {ProfileName}, {isConnected}", connection.ComProfile.ProfileName, connection.IsConnected);
            connection.OnDisconnect -= onDisconnect;
            // Blocks synchronously because event handlers cannot await.
            connectionLocker.Wait(CancellationToken.None);

            try
            {
                if (ReferenceEquals(activeConnection, connection))
                    activeConnection = null;
            }
            finally
            {
                connectionLocker.Release();
            }
        }
    }
}
