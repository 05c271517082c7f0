using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Compiler;
using Google.Protobuf.Reflection;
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
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace com.syvetec.q3.serial_com.features;

/// <summary>
/// General Response.
/// Encapsulates all possible responses from Q3 in a editor_response Submessage.
///
/// </summary>
[DebuggerDisplay($"{{{nameof(ToString)}(),nq}}")]
internal sealed class Response : pb::IMessage<Response>, pb::IBufferMessage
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

    private static readonly pb::MessageParser<Response> _parser = new pb::MessageParser<Response>(() => new Response());
    private pb::UnknownFieldSet _unknownFields;

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<Response> Parser { get { return _parser; } }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor
    {
        get { return ResponseReflection.Descriptor.MessageTypes[0]; }
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor
    {
        get { return Descriptor; }
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Response()
    {
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Response(Response other) : this()
    {
        switch (other.SubtypeCase)
        {
            case SubtypeOneofCase.ResponseUnknownRequest:
                ResponseUnknownRequest = other.ResponseUnknownRequest.Clone();
                break;
            case SubtypeOneofCase.ResponseDriveInfo:
                ResponseDriveInfo = other.ResponseDriveInfo.Clone();
                break;
            case SubtypeOneofCase.ResponseMenuCount:
                ResponseMenuCount = other.ResponseMenuCount.Clone();
                break;
            case SubtypeOneofCase.ResponseMenuInfo:
                ResponseMenuInfo = other.ResponseMenuInfo.Clone();
                break;
            case SubtypeOneofCase.ResponseSubmenuInfo:
                ResponseSubmenuInfo = other.ResponseSubmenuInfo.Clone();
                break;
            case SubtypeOneofCase.ResponseParameterInfo:
                ResponseParameterInfo = other.ResponseParameterInfo.Clone();
                break;
            case SubtypeOneofCase.ResponseWriteParameter:
                ResponseWriteParameter = other.ResponseWriteParameter.Clone();
                break;
            case SubtypeOneofCase.ResponseSelectionInfo:
                ResponseSelectionInfo = other.ResponseSelectionInfo.Clone();
                break;
            case SubtypeOneofCase.ResponseSupervisorUpdate:
                ResponseSupervisorUpdate = other.ResponseSupervisorUpdate.Clone();
                break;
            case SubtypeOneofCase.ResponseDSPUpdateData:
                ResponseDSPUpdateData = other.ResponseDSPUpdateData.Clone();
                break;
            case SubtypeOneofCase.ResponseDSPUpdateStatus:
                ResponseDSPUpdateStatus = other.ResponseDSPUpdateStatus.Clone();
                break;
            case SubtypeOneofCase.ResponseDataLogDataAttributes:
                ResponseDataLogDataAttributes = other.ResponseDataLogDataAttributes.Clone();
                break;
            case SubtypeOneofCase.ResponseDataLogData:
                ResponseDataLogData = other.ResponseDataLogData.Clone();
                break;
            case SubtypeOneofCase.ResponseDataLogInfo:
                ResponseDataLogInfo = other.ResponseDataLogInfo.Clone();
                break;
            case SubtypeOneofCase.ResponseDashboardInfo:
                ResponseDashboardInfo = other.ResponseDashboardInfo.Clone();
                break;
            case SubtypeOneofCase.ResponseWriteTransactionStart:
                ResponseWriteTransactionStart = other.ResponseWriteTransactionStart.Clone();
                break;
            case SubtypeOneofCase.ResponseWriteTransactionEnd:
                ResponseWriteTransactionEnd = other.ResponseWriteTransactionEnd.Clone();
                break;
        }

        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Response Clone()
    {
        return new Response(this);
    }

    public const int ResponseUnknownRequestFieldNumber = 1;
    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Response_Unknown_Request ResponseUnknownRequest
    {
        get { return subtypeCase_ == SubtypeOneofCase.ResponseUnknownRequest ? (Response_Unknown_Request)subtype_ : null; }
        set
        {
            subtype_ = value;
            subtypeCase_ = value == null ? SubtypeOneofCase.None : SubtypeOneofCase.ResponseUnknownRequest;
        }
    }

    public const int ResponseDriveInfoFieldNumber = 2;
    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Response_Drive_Info ResponseDriveInfo
    {
        get { return subtypeCase_ == SubtypeOneofCase.ResponseDriveInfo ? (Response_Drive_Info)subtype_ : null; }
        set
        {
            subtype_ = value;
            subtypeCase_ = value == null ? SubtypeOneofCase.None : SubtypeOneofCase.ResponseDriveInfo;
        }
    }

    public const int ResponseMenuCountFieldNumber = 3;
    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Response_Menu_Count ResponseMenuCount
    {
        get { return subtypeCase_ == SubtypeOneofCase.ResponseMenuCount ? (Response_Menu_Count)subtype_ : null; }
        set
        {
            subtype_ = value;
            subtypeCase_ = value == null ? SubtypeOneofCase.None : SubtypeOneofCase.ResponseMenuCount;
        }
    }

    public const int ResponseMenuInfoFieldNumber = 4;
    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Response_Menu_Info ResponseMenuInfo
    {
        get { return subtypeCase_ == SubtypeOneofCase.ResponseMenuInfo ? (Response_Menu_Info)subtype_ : null; }
        set
        {
            subtype_ = value;
            subtypeCase_ = value == null ? SubtypeOneofCase.None : SubtypeOneofCase.ResponseMenuInfo;
        }
    }

    public const int ResponseSubmenuInfoFieldNumber = 5;
    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Response_Submenu_Info ResponseSubmenuInfo
    {
        get { return subtypeCase_ == SubtypeOneofCase.ResponseSubmenuInfo ? (Response_Submenu_Info)subtype_ : null; }
        set
        {
            subtype_ = value;
            subtypeCase_ = value == null ? SubtypeOneofCase.None : SubtypeOneofCase.ResponseSubmenuInfo;
        }
    }

    public const int ResponseParameterInfoFieldNumber = 6;
    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Response_Parameter_Info ResponseParameterInfo
    {
        get { return subtypeCase_ == SubtypeOneofCase.ResponseParameterInfo ? (Response_Parameter_Info)subtype_ : null; }
        set
        {
            subtype_ = value;
            subtypeCase_ = value == null ? SubtypeOneofCase.None : SubtypeOneofCase.ResponseParameterInfo;
        }
    }

    public const int ResponseWriteParameterFieldNumber = 7;
    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Response_Write_Parameter ResponseWriteParameter
    {
        get { return subtypeCase_ == SubtypeOneofCase.ResponseWriteParameter ? (Response_Write_Parameter)subtype_ : null; }
        set
        {
            subtype_ = value;
            subtypeCase_ = value == null ? SubtypeOneofCase.None : SubtypeOneofCase.ResponseWriteParameter;
        }
    }

    public const int ResponseSelectionInfoFieldNumber = 8;
    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Response_Selection_Info ResponseSelectionInfo
    {
        get { return subtypeCase_ == SubtypeOneofCase.ResponseSelectionInfo ? (Response_Selection_Info)subtype_ : null; }
        set
        {
            subtype_ = value;
            subtypeCase_ = value == null ? SubtypeOneofCase.None : SubtypeOneofCase.ResponseSelectionInfo;
        }
    }

    public const int ResponseSupervisorUpdateFieldNumber = 9;
    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SupervisorFirmwareUpdate.Response_Supervisor_Update ResponseSupervisorUpdate
    {
        get { return subtypeCase_ == SubtypeOneofCase.ResponseSupervisorUpdate ? (SupervisorFirmwareUpdate.Response_Supervisor_Update)subtype_ : null; }
        set
        {
            subtype_ = value;
            subtypeCase_ = value == null ? SubtypeOneofCase.None : SubtypeOneofCase.ResponseSupervisorUpdate;
        }
    }

    public const int ResponseDSPUpdateDataFieldNumber = 10;
    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DSPFirmwareUpdate.Response_DSP_Update_Data ResponseDSPUpdateData
    {
        get { return subtypeCase_ == SubtypeOneofCase.ResponseDSPUpdateData ? (DSPFirmwareUpdate.Response_DSP_Update_Data)subtype_ : null; }
        set
        {
            subtype_ = value;
            subtypeCase_ = value == null ? SubtypeOneofCase.None : SubtypeOneofCase.ResponseDSPUpdateData;
        }
    }

    public const int ResponseDSPUpdateStatusFieldNumber = 11;
    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DSPFirmwareUpdate.Response_DSP_Update_Status ResponseDSPUpdateStatus
    {
        get { return subtypeCase_ == SubtypeOneofCase.ResponseDSPUpdateStatus ? (DSPFirmwareUpdate.Response_DSP_Update_Status)subtype_ : null; }
        set
        {
            subtype_ = value;
            subtypeCase_ = value == null ? SubtypeOneofCase.None : SubtypeOneofCase.ResponseDSPUpdateStatus;
        }
    }

    public const int ResponseDataLogDataAttributesFieldNumber = 100;
    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Response_Data_Log_Data_Attributes ResponseDataLogDataAttributes
    {
        get { return subtypeCase_ == SubtypeOneofCase.ResponseDataLogDataAttributes ? (Response_Data_Log_Data_Attributes)subtype_ : null; }
        set
        {
            subtype_ = value;
            subtypeCase_ = value == null ? SubtypeOneofCase.None : SubtypeOneofCase.ResponseDataLogDataAttributes;
        }
    }

    public const int ResponseDataLogDataFieldNumber = 110;
    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Response_Data_Log_Data ResponseDataLogData
    {
        get { return subtypeCase_ == SubtypeOneofCase.ResponseDataLogData ? (Response_Data_Log_Data)subtype_ : null; }
        set
        {
            subtype_ = value;
            subtypeCase_ = value == null ? SubtypeOneofCase.None : SubtypeOneofCase.ResponseDataLogData;
        }
    }

    public const int ResponseDataLogInfoFieldNumber = 120;
    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Response_Data_Log_Info ResponseDataLogInfo
    {
        get { return subtypeCase_ == SubtypeOneofCase.ResponseDataLogInfo ? (Response_Data_Log_Info)subtype_ : null; }
        set
        {
            subtype_ = value;
            subtypeCase_ = value == null ? SubtypeOneofCase.None : SubtypeOneofCase.ResponseDataLogInfo;
        }
    }

    public const int ResponseDashboardInfoFieldNumber = 130;
    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Response_Dashboard_Info ResponseDashboardInfo
    {
        get { return subtypeCase_ == SubtypeOneofCase.ResponseDashboardInfo ? (Response_Dashboard_Info)subtype_ : null; }
        set
        {
            subtype_ = value;
            subtypeCase_ = value == null ? SubtypeOneofCase.None : SubtypeOneofCase.ResponseDashboardInfo;
        }
    }

    public const int ResponseWriteTransactionStartFieldNumber = 140;
    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Response_Write_Transaction_Start ResponseWriteTransactionStart
    {
        get { return subtypeCase_ == SubtypeOneofCase.ResponseWriteTransactionStart ? (Response_Write_Transaction_Start)subtype_ : null; }
        set
        {
            subtype_ = value;
            subtypeCase_ = value == null ? SubtypeOneofCase.None : SubtypeOneofCase.ResponseWriteTransactionStart;
        }
    }

    public const int ResponseWriteTransactionEndFieldNumber = 141;
    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Response_Write_Transaction_End ResponseWriteTransactionEnd
    {
        get { return subtypeCase_ == SubtypeOneofCase.ResponseWriteTransactionEnd ? (Response_Write_Transaction_End)subtype_ : null; }
        set
        {
            subtype_ = value;
            subtypeCase_ = value == null ? SubtypeOneofCase.None : SubtypeOneofCase.ResponseWriteTransactionEnd;
        }
    }

    private object subtype_;

    public enum SubtypeOneofCase
    {
        None = 0,
        ResponseUnknownRequest = 1,
        ResponseDriveInfo = 2,
        ResponseMenuCount = 3,
        ResponseMenuInfo = 4,
        ResponseSubmenuInfo = 5,
        ResponseParameterInfo = 6,
        ResponseWriteParameter = 7,
        ResponseSelectionInfo = 8,
        ResponseSupervisorUpdate = 9,
        ResponseDSPUpdateData = 10,
        ResponseDSPUpdateStatus = 11,
        ResponseDataLogDataAttributes = 100,
        ResponseDataLogData = 110,
        ResponseDataLogInfo = 120,
        ResponseDashboardInfo = 130,
        ResponseWriteTransactionStart = 140,
        ResponseWriteTransactionEnd = 141,
    }

    private SubtypeOneofCase subtypeCase_ = SubtypeOneofCase.None;

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SubtypeOneofCase SubtypeCase
    {
        get { return subtypeCase_; }
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearSubtype()
    {
        subtypeCase_ = SubtypeOneofCase.None;
        subtype_ = null;
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
        return Equals(other as Response);
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(Response other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        if (!object.Equals(ResponseUnknownRequest, other.ResponseUnknownRequest)) return false;
        if (!object.Equals(ResponseDriveInfo, other.ResponseDriveInfo)) return false;
        if (!object.Equals(ResponseMenuCount, other.ResponseMenuCount)) return false;
        if (!object.Equals(ResponseMenuInfo, other.ResponseMenuInfo)) return false;
        if (!object.Equals(ResponseSubmenuInfo, other.ResponseSubmenuInfo)) return false;
        if (!object.Equals(ResponseParameterInfo, other.ResponseParameterInfo)) return false;
        if (!object.Equals(ResponseWriteParameter, other.ResponseWriteParameter)) return false;
        if (!object.Equals(ResponseSelectionInfo, other.ResponseSelectionInfo)) return false;
        if (!object.Equals(ResponseSupervisorUpdate, other.ResponseSupervisorUpdate)) return false;
        if (!object.Equals(ResponseDSPUpdateData, other.ResponseDSPUpdateData)) return false;
        if (!object.Equals(ResponseDSPUpdateStatus, other.ResponseDSPUpdateStatus)) return false;
        if (!object.Equals(ResponseDataLogDataAttributes, other.ResponseDataLogDataAttributes)) return false;
        if (!object.Equals(ResponseDataLogData, other.ResponseDataLogData)) return false;
        if (!object.Equals(ResponseDataLogInfo, other.ResponseDataLogInfo)) return false;
        if (!object.Equals(ResponseDashboardInfo, other.ResponseDashboardInfo)) return false;
        if (!object.Equals(ResponseWriteTransactionStart, other.ResponseWriteTransactionStart)) return false;
        if (!object.Equals(ResponseWriteTransactionEnd, other.ResponseWriteTransactionEnd)) return false;
        if (SubtypeCase != other.SubtypeCase) return false;
        return object.Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        if (subtypeCase_ == SubtypeOneofCase.ResponseUnknownRequest) hash ^= ResponseUnknownRequest.GetHashCode();
        if (subtypeCase_ == SubtypeOneofCase.ResponseDriveInfo) hash ^= ResponseDriveInfo.GetHashCode();
        if (subtypeCase_ == SubtypeOneofCase.ResponseMenuCount) hash ^= ResponseMenuCount.GetHashCode();
        if (subtypeCase_ == SubtypeOneofCase.ResponseMenuInfo) hash ^= ResponseMenuInfo.GetHashCode();
        if (subtypeCase_ == SubtypeOneofCase.ResponseSubmenuInfo) hash ^= ResponseSubmenuInfo.GetHashCode();
        if (subtypeCase_ == SubtypeOneofCase.ResponseParameterInfo) hash ^= ResponseParameterInfo.GetHashCode();
        if (subtypeCase_ == SubtypeOneofCase.ResponseWriteParameter) hash ^= ResponseWriteParameter.GetHashCode();
        if (subtypeCase_ == SubtypeOneofCase.ResponseSelectionInfo) hash ^= ResponseSelectionInfo.GetHashCode();
        if (subtypeCase_ == SubtypeOneofCase.ResponseSupervisorUpdate) hash ^= ResponseSupervisorUpdate.GetHashCode();
        if (subtypeCase_ == SubtypeOneofCase.ResponseDSPUpdateData) hash ^= ResponseDSPUpdateData.GetHashCode();
        if (subtypeCase_ == SubtypeOneofCase.ResponseDSPUpdateStatus) hash ^= ResponseDSPUpdateStatus.GetHashCode();
        if (subtypeCase_ == SubtypeOneofCase.ResponseDataLogDataAttributes) hash ^= ResponseDataLogDataAttributes.GetHashCode();
        if (subtypeCase_ == SubtypeOneofCase.ResponseDataLogData) hash ^= ResponseDataLogData.GetHashCode();
        if (subtypeCase_ == SubtypeOneofCase.ResponseDataLogInfo) hash ^= ResponseDataLogInfo.GetHashCode();
        if (subtypeCase_ == SubtypeOneofCase.ResponseDashboardInfo) hash ^= ResponseDashboardInfo.GetHashCode();
        if (subtypeCase_ == SubtypeOneofCase.ResponseWriteTransactionStart) hash ^= ResponseWriteTransactionStart.GetHashCode();
        if (subtypeCase_ == SubtypeOneofCase.ResponseWriteTransactionEnd) hash ^= ResponseWriteTransactionEnd.GetHashCode();
        hash ^= (int)subtypeCase_;
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString()
    {
        return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
    {
        if (subtypeCase_ == SubtypeOneofCase.ResponseUnknownRequest)
        {
            output.WriteRawTag(10);
            output.WriteMessage(ResponseUnknownRequest);
        }
        if (subtypeCase_ == SubtypeOneofCase.ResponseDriveInfo)
        {
            output.WriteRawTag(18);
            output.WriteMessage(ResponseDriveInfo);
        }
        if (subtypeCase_ == SubtypeOneofCase.ResponseMenuCount)
        {
            output.WriteRawTag(26);
            output.WriteMessage(ResponseMenuCount);
        }
        if (subtypeCase_ == SubtypeOneofCase.ResponseMenuInfo)
        {
            output.WriteRawTag(34);
            output.WriteMessage(ResponseMenuInfo);
        }
        if (subtypeCase_ == SubtypeOneofCase.ResponseSubmenuInfo)
        {
            output.WriteRawTag(42);
            output.WriteMessage(ResponseSubmenuInfo);
        }
        if (subtypeCase_ == SubtypeOneofCase.ResponseParameterInfo)
        {
            output.WriteRawTag(50);
            output.WriteMessage(ResponseParameterInfo);
        }
        if (subtypeCase_ == SubtypeOneofCase.ResponseWriteParameter)
        {
            output.WriteRawTag(58);
            output.WriteMessage(ResponseWriteParameter);
        }
        if (subtypeCase_ == SubtypeOneofCase.ResponseSelectionInfo)
        {
            output.WriteRawTag(66);
            output.WriteMessage(ResponseSelectionInfo);
        }
        if (subtypeCase_ == SubtypeOneofCase.ResponseSupervisorUpdate)
        {
            output.WriteRawTag(74);
            output.WriteMessage(ResponseSupervisorUpdate);
        }
        if (subtypeCase_ == SubtypeOneofCase.ResponseDSPUpdateData)
        {
            output.WriteRawTag(82);
            output.WriteMessage(ResponseDSPUpdateData);
        }
        if (subtypeCase_ == SubtypeOneofCase.ResponseDSPUpdateStatus)
        {
            output.WriteRawTag(90);
            output.WriteMessage(ResponseDSPUpdateStatus);
        }
        if (subtypeCase_ == SubtypeOneofCase.ResponseDataLogDataAttributes)
        {
            output.WriteRawTag(162, 6);
            output.WriteMessage(ResponseDataLogDataAttributes);
        }
        if (subtypeCase_ == SubtypeOneofCase.ResponseDataLogData)
        {
            output.WriteRawTag(242, 6);
            output.WriteMessage(ResponseDataLogData);
        }
        if (subtypeCase_ == SubtypeOneofCase.ResponseDataLogInfo)
        {
            output.WriteRawTag(194, 7);
            output.WriteMessage(ResponseDataLogInfo);
        }
        if (subtypeCase_ == SubtypeOneofCase.ResponseDashboardInfo)
        {
            output.WriteRawTag(146, 8);
            output.WriteMessage(ResponseDashboardInfo);
        }
        if (subtypeCase_ == SubtypeOneofCase.ResponseWriteTransactionStart)
        {
            output.WriteRawTag(226, 8);
            output.WriteMessage(ResponseWriteTransactionStart);
        }
        if (subtypeCase_ == SubtypeOneofCase.ResponseWriteTransactionEnd)
        {
            output.WriteRawTag(234, 8);
            output.WriteMessage(ResponseWriteTransactionEnd);
        }
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        if (subtypeCase_ == SubtypeOneofCase.ResponseUnknownRequest) size += 1 + pb::CodedOutputStream.ComputeMessageSize(ResponseUnknownRequest);
        if (subtypeCase_ == SubtypeOneofCase.ResponseDriveInfo) size += 1 + pb::CodedOutputStream.ComputeMessageSize(ResponseDriveInfo);
        if (subtypeCase_ == SubtypeOneofCase.ResponseMenuCount) size += 1 + pb::CodedOutputStream.ComputeMessageSize(ResponseMenuCount);
        if (subtypeCase_ == SubtypeOneofCase.ResponseMenuInfo) size += 1 + pb::CodedOutputStream.ComputeMessageSize(ResponseMenuInfo);
        if (subtypeCase_ == SubtypeOneofCase.ResponseSubmenuInfo) size += 1 + pb::CodedOutputStream.ComputeMessageSize(ResponseSubmenuInfo);
        if (subtypeCase_ == SubtypeOneofCase.ResponseParameterInfo) size += 1 + pb::CodedOutputStream.ComputeMessageSize(ResponseParameterInfo);
        if (subtypeCase_ == SubtypeOneofCase.ResponseWriteParameter) size += 1 + pb::CodedOutputStream.ComputeMessageSize(ResponseWriteParameter);
        if (subtypeCase_ == SubtypeOneofCase.ResponseSelectionInfo) size += 1 + pb::CodedOutputStream.ComputeMessageSize(ResponseSelectionInfo);
        if (subtypeCase_ == SubtypeOneofCase.ResponseSupervisorUpdate) size += 1 + pb::CodedOutputStream.ComputeMessageSize(ResponseSupervisorUpdate);
        if (subtypeCase_ == SubtypeOneofCase.ResponseDSPUpdateData) size += 1 + pb::CodedOutputStream.ComputeMessageSize(ResponseDSPUpdateData);
        if (subtypeCase_ == SubtypeOneofCase.ResponseDSPUpdateStatus) size += 1 + pb::CodedOutputStream.ComputeMessageSize(ResponseDSPUpdateStatus);
        if (subtypeCase_ == SubtypeOneofCase.ResponseDataLogDataAttributes) size += 2 + pb::CodedOutputStream.ComputeMessageSize(ResponseDataLogDataAttributes);
        if (subtypeCase_ == SubtypeOneofCase.ResponseDataLogData) size += 2 + pb::CodedOutputStream.ComputeMessageSize(ResponseDataLogData);
        if (subtypeCase_ == SubtypeOneofCase.ResponseDataLogInfo) size += 2 + pb::CodedOutputStream.ComputeMessageSize(ResponseDataLogInfo);
        if (subtypeCase_ == SubtypeOneofCase.ResponseDashboardInfo) size += 2 + pb::CodedOutputStream.ComputeMessageSize(ResponseDashboardInfo);
        if (subtypeCase_ == SubtypeOneofCase.ResponseWriteTransactionStart) size += 2 + pb::CodedOutputStream.ComputeMessageSize(ResponseWriteTransactionStart);
        if (subtypeCase_ == SubtypeOneofCase.ResponseWriteTransactionEnd) size += 2 + pb::CodedOutputStream.ComputeMessageSize(ResponseWriteTransactionEnd);
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Response other)
    {
        if (other == null)
        {
            return;
        }
        switch (other.SubtypeCase)
        {
            case SubtypeOneofCase.ResponseUnknownRequest:
                if (ResponseUnknownRequest == null)
                {
                    ResponseUnknownRequest = new Response_Unknown_Request();
                }
                ResponseUnknownRequest.MergeFrom(other.ResponseUnknownRequest);
                break;
            case SubtypeOneofCase.ResponseDriveInfo:
                if (ResponseDriveInfo == null)
                {
                    ResponseDriveInfo = new Response_Drive_Info();
                }
                ResponseDriveInfo.MergeFrom(other.ResponseDriveInfo);
                break;
            case SubtypeOneofCase.ResponseMenuCount:
                if (ResponseMenuCount == null)
                {
                    ResponseMenuCount = new Response_Menu_Count();
                }
                ResponseMenuCount.MergeFrom(other.ResponseMenuCount);
                break;
            case SubtypeOneofCase.ResponseMenuInfo:
                if (ResponseMenuInfo == null)
                {
                    ResponseMenuInfo = new Response_Menu_Info();
                }
                ResponseMenuInfo.MergeFrom(other.ResponseMenuInfo);
                break;
            case SubtypeOneofCase.ResponseSubmenuInfo:
                if (ResponseSubmenuInfo == null)
                {
                    ResponseSubmenuInfo = new Response_Submenu_Info();
                }
                ResponseSubmenuInfo.MergeFrom(other.ResponseSubmenuInfo);
                break;
            case SubtypeOneofCase.ResponseParameterInfo:
                if (ResponseParameterInfo == null)
                {
                    ResponseParameterInfo = new Response_Parameter_Info();
                }
                ResponseParameterInfo.MergeFrom(other.ResponseParameterInfo);
                break;
            case SubtypeOneofCase.ResponseWriteParameter:
                if (ResponseWriteParameter == null)
                {
                    ResponseWriteParameter = new Response_Write_Parameter();
                }
                ResponseWriteParameter.MergeFrom(other.ResponseWriteParameter);
                break;
            case SubtypeOneofCase.ResponseSelectionInfo:
                if (ResponseSelectionInfo == null)
                {
                    ResponseSelectionInfo = new Response_Selection_Info();
                }
                ResponseSelectionInfo.MergeFrom(other.ResponseSelectionInfo);
                break;
            case SubtypeOneofCase.ResponseSupervisorUpdate:
                if (ResponseSupervisorUpdate == null)
                {
                    ResponseSupervisorUpdate = new SupervisorFirmwareUpdate.Response_Supervisor_Update();
                }
                ResponseSupervisorUpdate.MergeFrom(other.ResponseSupervisorUpdate);
                break;
            case SubtypeOneofCase.ResponseDSPUpdateData:
                if (ResponseDSPUpdateData == null)
                {
                    ResponseDSPUpdateData = new DSPFirmwareUpdate.Response_DSP_Update_Data();
                }
                ResponseDSPUpdateData.MergeFrom(other.ResponseDSPUpdateData);
                break;
            case SubtypeOneofCase.ResponseDSPUpdateStatus:
                if (ResponseDSPUpdateStatus == null)
                {
                    ResponseDSPUpdateStatus = new DSPFirmwareUpdate.Response_DSP_Update_Status();
                }
                ResponseDSPUpdateStatus.MergeFrom(other.ResponseDSPUpdateStatus);
                break;
            case SubtypeOneofCase.ResponseDataLogDataAttributes:
                if (ResponseDataLogDataAttributes == null)
                {
                    ResponseDataLogDataAttributes = new Response_Data_Log_Data_Attributes();
                }
                ResponseDataLogDataAttributes.MergeFrom(other.ResponseDataLogDataAttributes);
                break;
            case SubtypeOneofCase.ResponseDataLogData:
                if (ResponseDataLogData == null)
                {
                    ResponseDataLogData = new Response_Data_Log_Data();
                }
                ResponseDataLogData.MergeFrom(other.ResponseDataLogData);
                break;
            case SubtypeOneofCase.ResponseDataLogInfo:
                if (ResponseDataLogInfo == null)
                {
                    ResponseDataLogInfo = new Response_Data_Log_Info();
                }
                ResponseDataLogInfo.MergeFrom(other.ResponseDataLogInfo);
                break;
            case SubtypeOneofCase.ResponseDashboardInfo:
                if (ResponseDashboardInfo == null)
                {
                    ResponseDashboardInfo = new Response_Dashboard_Info();
                }
                ResponseDashboardInfo.MergeFrom(other.ResponseDashboardInfo);
                break;
            case SubtypeOneofCase.ResponseWriteTransactionStart:
                if (ResponseWriteTransactionStart == null)
                {
                    ResponseWriteTransactionStart = new Response_Write_Transaction_Start();
                }
                ResponseWriteTransactionStart.MergeFrom(other.ResponseWriteTransactionStart);
                break;
            case SubtypeOneofCase.ResponseWriteTransactionEnd:
                if (ResponseWriteTransactionEnd == null)
                {
                    ResponseWriteTransactionEnd = new Response_Write_Transaction_End();
                }
                ResponseWriteTransactionEnd.MergeFrom(other.ResponseWriteTransactionEnd);
                break;
        }

        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4)
            {
                return;
            }
            switch (tag)
            {
                default:
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 10:
                {
                    Response_Unknown_Request subBuilder = new Response_Unknown_Request();
                    if (subtypeCase_ == SubtypeOneofCase.ResponseUnknownRequest)
                    {
                        subBuilder.MergeFrom(ResponseUnknownRequest);
                    }
                    input.ReadMessage(subBuilder);
                    ResponseUnknownRequest = subBuilder;
                    break;
                }
                case 18:
                {
                    Response_Drive_Info subBuilder = new Response_Drive_Info();
                    if (subtypeCase_ == SubtypeOneofCase.ResponseDriveInfo)
                    {
                        subBuilder.MergeFrom(ResponseDriveInfo);
                    }
                    input.ReadMessage(subBuilder);
                    ResponseDriveInfo = subBuilder;
                    break;
                }
                case 26:
                {
                    Response_Menu_Count subBuilder = new Response_Menu_Count();
                    if (subtypeCase_ == SubtypeOneofCase.ResponseMenuCount)
                    {
                        subBuilder.MergeFrom(ResponseMenuCount);
                    }
                    input.ReadMessage(subBuilder);
                    ResponseMenuCount = subBuilder;
                    break;
                }
                case 34:
                {
                    Response_Menu_Info subBuilder = new Response_Menu_Info();
                    if (subtypeCase_ == SubtypeOneofCase.ResponseMenuInfo)
                    {
                        subBuilder.MergeFrom(ResponseMenuInfo);
                    }
                    input.ReadMessage(subBuilder);
                    ResponseMenuInfo = subBuilder;
                    break;
                }
                case 42:
                {
                    Response_Submenu_Info subBuilder = new Response_Submenu_Info();
                    if (subtypeCase_ == SubtypeOneofCase.ResponseSubmenuInfo)
                    {
                        subBuilder.MergeFrom(ResponseSubmenuInfo);
                    }
                    input.ReadMessage(subBuilder);
                    ResponseSubmenuInfo = subBuilder;
                    break;
                }
                case 50:
                {
                    Response_Parameter_Info subBuilder = new Response_Parameter_Info();
                    if (subtypeCase_ == SubtypeOneofCase.ResponseParameterInfo)
                    {
                        subBuilder.MergeFrom(ResponseParameterInfo);
                    }
                    input.ReadMessage(subBuilder);
                    ResponseParameterInfo = subBuilder;
                    break;
                }
                case 58:
                {
                    Response_Write_Parameter subBuilder = new Response_Write_Parameter();
                    if (subtypeCase_ == SubtypeOneofCase.ResponseWriteParameter)
                    {
                        subBuilder.MergeFrom(ResponseWriteParameter);
                    }
                    input.ReadMessage(subBuilder);
                    ResponseWriteParameter = subBuilder;
                    break;
                }
                case 66:
                {
                    Response_Selection_Info subBuilder = new Response_Selection_Info();
                    if (subtypeCase_ == SubtypeOneofCase.ResponseSelectionInfo)
                    {
                        subBuilder.MergeFrom(ResponseSelectionInfo);
                    }
                    input.ReadMessage(subBuilder);
                    ResponseSelectionInfo = subBuilder;
                    break;
                }
                case 74:
                {
                    SupervisorFirmwareUpdate.Response_Supervisor_Update subBuilder = new SupervisorFirmwareUpdate.Response_Supervisor_Update();
                    if (subtypeCase_ == SubtypeOneofCase.ResponseSupervisorUpdate)
                    {
                        subBuilder.MergeFrom(ResponseSupervisorUpdate);
                    }
                    input.ReadMessage(subBuilder);
                    ResponseSupervisorUpdate = subBuilder;
                    break;
                }
                case 82:
                {
                    DSPFirmwareUpdate.Response_DSP_Update_Data subBuilder = new DSPFirmwareUpdate.Response_DSP_Update_Data();
                    if (subtypeCase_ == SubtypeOneofCase.ResponseDSPUpdateData)
                    {
                        subBuilder.MergeFrom(ResponseDSPUpdateData);
                    }
                    input.ReadMessage(subBuilder);
                    ResponseDSPUpdateData = subBuilder;
                    break;
                }
                case 90:
                {
                    DSPFirmwareUpdate.Response_DSP_Update_Status subBuilder = new DSPFirmwareUpdate.Response_DSP_Update_Status();
                    if (subtypeCase_ == SubtypeOneofCase.ResponseDSPUpdateStatus)
                    {
                        subBuilder.MergeFrom(ResponseDSPUpdateStatus);
                    }
                    input.ReadMessage(subBuilder);
                    ResponseDSPUpdateStatus = subBuilder;
                    break;
                }
                case 802:
                {
                    Response_Data_Log_Data_Attributes subBuilder = new Response_Data_Log_Data_Attributes();
                    if (subtypeCase_ == SubtypeOneofCase.ResponseDataLogDataAttributes)
                    {
                        subBuilder.MergeFrom(ResponseDataLogDataAttributes);
                    }
                    input.ReadMessage(subBuilder);
                    ResponseDataLogDataAttributes = subBuilder;
                    break;
                }
                case 882:
                {
                    Response_Data_Log_Data subBuilder = new Response_Data_Log_Data();
                    if (subtypeCase_ == SubtypeOneofCase.ResponseDataLogData)
                    {
                        subBuilder.MergeFrom(ResponseDataLogData);
                    }
                    input.ReadMessage(subBuilder);
                    ResponseDataLogData = subBuilder;
                    break;
                }
                case 962:
                {
                    Response_Data_Log_Info subBuilder = new Response_Data_Log_Info();
                    if (subtypeCase_ == SubtypeOneofCase.ResponseDataLogInfo)
                    {
                        subBuilder.MergeFrom(ResponseDataLogInfo);
                    }
                    input.ReadMessage(subBuilder);
                    ResponseDataLogInfo = subBuilder;
                    break;
                }
                case 1042:
                {
                    Response_Dashboard_Info subBuilder = new Response_Dashboard_Info();
                    if (subtypeCase_ == SubtypeOneofCase.ResponseDashboardInfo)
                    {
                        subBuilder.MergeFrom(ResponseDashboardInfo);
                    }
                    input.ReadMessage(subBuilder);
                    ResponseDashboardInfo = subBuilder;
                    break;
                }
                case 1122:
                {
                    Response_Write_Transaction_Start subBuilder = new Response_Write_Transaction_Start();
                    if (subtypeCase_ == SubtypeOneofCase.ResponseWriteTransactionStart)
                    {
                        subBuilder.MergeFrom(ResponseWriteTransactionStart);
                    }
                    input.ReadMessage(subBuilder);
                    ResponseWriteTransactionStart = subBuilder;
                    break;
                }
                case 1130:
                {
                    Response_Write_Transaction_End subBuilder = new Response_Write_Transaction_End();
                    if (subtypeCase_ == SubtypeOneofCase.ResponseWriteTransactionEnd)
                    {
                        subBuilder.MergeFrom(ResponseWriteTransactionEnd);
                    }
                    input.ReadMessage(subBuilder);
                    ResponseWriteTransactionEnd = subBuilder;
                    break;
                }
            }
        }
    }
}
