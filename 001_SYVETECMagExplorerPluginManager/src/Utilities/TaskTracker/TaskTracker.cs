/*
 * Declares the exception types used to report failures: drive communication, unexpected replies,
 * unsupported requests, file format problems, invalid arguments and internal errors. Each type
 * derives from IOException, InvalidOperationException or ArgumentException, so callers can catch
 * either the specific type or the broader standard family. Most parameterless constructors fill in
 * a text from the shared Resources. The other constructors pass the given message and inner
 * exception straight to the base class. CommunicationFailureException also carries a
 * ConnectionFailed flag that handlers can read after catching it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using SYVETEC.MagExplorer.Resources;

namespace SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;

/// <summary>
///     Unable to communicate with a Drive
/// </summary>
public class CommunicationFailureException
    : IOException
{
    /// <summary>
    ///     Has the connection succeeded in the past?
    /// </summary>
    public bool ConnectionFailed;

    /// <summary>
    /// Each constructor without a communicationEstablished argument sets ConnectionFailed to true.
    /// Only the four overloads taking that argument let the caller choose the value.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public CommunicationFailureException()
        : base(MagExplorer.Resources.Resources.SharedErrors.FailedRequest) =>
        ConnectionFailed = true;

    [ExcludeFromCodeCoverage]
    public CommunicationFailureException(string message)
        : base(message) =>
        ConnectionFailed = true;

    [ExcludeFromCodeCoverage]
    public CommunicationFailureException(string message, Exception innerException)
        : base(message, innerException) =>
        ConnectionFailed = true;

    /// <summary>
    /// innerException must not be null, because its Message is read to become this exception's
    /// message; the inner exception also stays attached as the cause.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public CommunicationFailureException(Exception innerException)
        : base(innerException.Message, innerException) =>
        ConnectionFailed = true;

    /// <summary>
    /// ConnectionFailed stores communicationEstablished exactly as passed, so its value is whatever
    /// the caller supplied.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public CommunicationFailureException(bool communicationEstablished)
        : base(MagExplorer.Resources.Resources.SharedErrors.FailedRequest) =>
        ConnectionFailed = communicationEstablished;

    [ExcludeFromCodeCoverage]
    public CommunicationFailureException(string message, bool communicationEstablished)
        : base(message) =>
        ConnectionFailed = communicationEstablished;

    [ExcludeFromCodeCoverage]
    public CommunicationFailureException(string message, Exception innerException, bool communicationEstablished)
        : base(message, innerException) =>
        ConnectionFailed = communicationEstablished;

    [ExcludeFromCodeCoverage]
    public CommunicationFailureException(Exception innerException, bool communicationEstablished)
        : base(innerException.Message, innerException) =>
        ConnectionFailed = communicationEstablished;
}

/// <summary>
///     Port is being used by another application
/// </summary>
public class ProfileInUseException
    : CommunicationFailureException
{
    /// <summary>
    /// Chains to the base string constructor, so ConnectionFailed is true. Because this type
    /// derives from CommunicationFailureException, a catch for the base also catches it, and a
    /// catch for this type must come first to be reached.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public ProfileInUseException()
        : base(MagExplorer.Resources.Resources.SharedErrors.ProfileInUse)
    {
    }
}

/// <summary>
///     Do not understand what the drive says to us
/// </summary>
public class UnexpectedResponseException
    : IOException
{
    [ExcludeFromCodeCoverage]
    public UnexpectedResponseException()
        : base(MagExplorer.Resources.Resources.SharedErrors.UnexpectedResponse)
    {
    }

    [ExcludeFromCodeCoverage]
    public UnexpectedResponseException(string message)
        : base(message)
    {
    }

    [ExcludeFromCodeCoverage]
    public UnexpectedResponseException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}

/// <summary>
///     Generic exception to call all drive types not supporting a method.
/// </summary>
public class DriveDoesNotSupportRequestException
    : IOException
{
    /// <summary>
    /// No message is given, so IOException supplies its own default text rather than one from the
    /// shared Resources.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public DriveDoesNotSupportRequestException()
    {
    }

    [ExcludeFromCodeCoverage]
    public DriveDoesNotSupportRequestException(string message)
        : base(message)
    {
    }

    [ExcludeFromCodeCoverage]
    public DriveDoesNotSupportRequestException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}

/// <inheritdoc cref="InvalidOperationException" />
public class InternalError
    : InvalidOperationException
{

    /// <summary>
    /// InternalError has no parameterless constructor, so a message is always required.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public InternalError(string message) : base(message)
    {
    }

    [ExcludeFromCodeCoverage]
    public InternalError(string message, Exception innerException) : base(message, innerException)
    {
    }
}

/// <inheritdoc cref="InvalidOperationException" />
public class IncompatibilityException
    : InvalidOperationException
{
    /// <summary>
    /// The parameterless form relies on InvalidOperationException's default message.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public IncompatibilityException()
    {
    }

    [ExcludeFromCodeCoverage]
    public IncompatibilityException(string message) : base(message)
    {
    }

    [ExcludeFromCodeCoverage]
    public IncompatibilityException(string message, Exception innerException) : base(message, innerException)
    {
    }
}

/// <inheritdoc cref="IOException" />
public class UnrecognizedFileFormat
    : IOException
{
    /// <summary>
    /// Uses the same FileReadFailed text as CorruptFileFault, so when created without a message the
    /// two differ only by type.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public UnrecognizedFileFormat()
        : base(MagExplorer.Resources.Resources.SharedErrors.FileReadFailed)
    {
    }

    [ExcludeFromCodeCoverage]
    public UnrecognizedFileFormat(string message)
        : base(message)
    {
    }

    [ExcludeFromCodeCoverage]
    public UnrecognizedFileFormat(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}

/// <inheritdoc cref="IOException" />
public class CorruptFileFault
    : IOException
{
    [ExcludeFromCodeCoverage]
    public CorruptFileFault()
        : base(MagExplorer.Resources.Resources.SharedErrors.FileReadFailed)
    {
    }

    /// <summary>
    /// Keeps the FileReadFailed text while attaching the underlying exception as its cause.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public CorruptFileFault(Exception innerException)
        : base(MagExplorer.Resources.Resources.SharedErrors.FileReadFailed, innerException)
    {
    }

    [ExcludeFromCodeCoverage]
    public CorruptFileFault(string message)
        : base(message)
    {
    }

    [ExcludeFromCodeCoverage]
    public CorruptFileFault(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}

/// <inheritdoc cref="ArgumentException" />
public class InvalidParameterPathFault
    : ArgumentException
{
    /// <summary>
    /// The ArgumentException subtypes here pass only a message, so ParamName stays unset.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public InvalidParameterPathFault()
        : base(MagExplorer.Resources.Resources.SharedErrors.InvalidParameterPath)
    {
    }

    [ExcludeFromCodeCoverage]
    public InvalidParameterPathFault(string message)
        : base(message)
    {
    }

    [ExcludeFromCodeCoverage]
    public InvalidParameterPathFault(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}

/// <inheritdoc cref="ArgumentException" />
public class UnsupportedCommunicationProfile
    : ArgumentException
{
    [ExcludeFromCodeCoverage]
    public UnsupportedCommunicationProfile()
        : base(MagExplorer.Resources.Resources.SharedErrors.UnsupportedCommunicationProfile)
    {
    }

    [ExcludeFromCodeCoverage]
    public UnsupportedCommunicationProfile(string message)
        : base(message)
    {
    }
}

/// <inheritdoc cref="ArgumentException" />
public class ComNotFound
    : ArgumentException
{
    [ExcludeFromCodeCoverage]
    public ComNotFound()
        : base(MagExplorer.Resources.Resources.SharedErrors.ComNotFound)
    {
    }

    [ExcludeFromCodeCoverage]
    public ComNotFound(string message)
        : base(message)
    {
    }
}

/// <inheritdoc cref="ComNotFound" />
public class AutodetectCommunicationFailure
    : ComNotFound
{
    /// <summary>
    /// Uses the same ComNotFound text and derives from ComNotFound, so handlers for ComNotFound or
    /// ArgumentException receive it as well.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public AutodetectCommunicationFailure()
        : base(MagExplorer.Resources.Resources.SharedErrors.ComNotFound)
    {
    }

    [ExcludeFromCodeCoverage]
    public AutodetectCommunicationFailure(string message)
        : base(message)
    {
    }
}

/// <inheritdoc cref="IOException" />
public class FileDriveMismatch
    : IOException
{
    /// <summary>
    /// FileDriveMismatch is an IOException, not an ArgumentException, so it is caught together with
    /// I/O failures.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public FileDriveMismatch()
        : base(MagExplorer.Resources.Resources.SharedErrors.FileDriveMismatch)
    {
    }

    [ExcludeFromCodeCoverage]
    public FileDriveMismatch(string message)
        : base(message)
    {
    }
}
