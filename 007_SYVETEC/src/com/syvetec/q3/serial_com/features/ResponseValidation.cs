using Google.Protobuf;
using com.syvetec.q3.serial_com.features.drive_information;
using com.syvetec.q3.serial_com.features.menu_information;
using com.syvetec.q3.serial_com.features.submenu_information;
using com.syvetec.q3.serial_com.features.parameter_information;
using com.syvetec.q3.serial_com.features.write_parameter;
using com.syvetec.q3.serial_com.features.data_log;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using System.Diagnostics;
using System.IO;
using NLog;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.protoExtensions;
using SYVETEC.MagExplorer.Resources;

namespace com.syvetec.q3.serial_com.features;

/// <summary>
/// The members written by hand into Response.cs, whose message class protoc now emits from
/// Features/Response.proto.
/// </summary>
internal sealed partial class Response
{
    static readonly NLog.Logger logger = LogManager.GetCurrentClassLogger();

    public static R GetResponseAndValidate<R>(Stream com, Q3DriveInfo? driveInfo)
        where R : IMessage
    {
        try
        {
            return Response.Parser.ParseDelimitedFrom(com).GetAndValidate<R>(driveInfo);
        }
        catch (IOException e) when (e is not DriveDoesNotSupportRequestException)
        {
            logger.Error(e, "Communication failure");
            throw new CommunicationFailureException(SYVETEC.MagExplorer.Resources.Resources.SharedErrors.FailedRequest, e);
        }
    }

    R GetAndValidate<R>(Q3DriveInfo? driveInfo)
        where R : IMessage
    {
        logger.Debug("Received Response {@response}", this);

        var subMessage = Descriptor.Fields[ResponseUnknownRequestFieldNumber]
            .RealContainingOneof
            .Accessor
            .GetCaseFieldDescriptor(this)
            ?.Accessor
            ?? throw new IOException(SYVETEC.MagExplorer.DriveModels.Q3Drives.Resources.DriveComs.Q3Com_GetResponse_ResponseDoesNotContainSubmessage);

        var response = subMessage;

        if (response.HasValue(this) && response.GetValue(this) is R r)
        {
            (r as IValidatableResponse)?.ThrowIfInvalid(driveInfo);
            return r;
        }
        else if (response.HasValue(this) && response.GetValue(this) is Response_Unknown_Request)
        {
            logger.Warn("Drive does not support the request that was made");
            throw new DriveDoesNotSupportRequestException();
        }
        else if (response.HasValue(this))
        {
            logger.Error("Unexpected Response for Q3 request.");
            logger.Debug($"Expected type {typeof(R).FullName}, got {response.GetValue(this).GetType().FullName}");
            throw new UnexpectedResponseException();
        }
        throw new UnexpectedResponseException(SYVETEC.MagExplorer.Resources.Resources.SharedErrors.EmptyResponse);
    }
}
