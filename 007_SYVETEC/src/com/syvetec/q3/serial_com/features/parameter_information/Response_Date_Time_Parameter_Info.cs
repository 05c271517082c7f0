#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using System.Diagnostics;
using System.CodeDom.Compiler;
namespace com.syvetec.q3.serial_com.features.parameter_information {

  /// <summary>
  ///*
  ///Message holding all information about a date/time parameter
  ///***
  /// </summary>
  [DebuggerDisplay("{ToString(),nq}")]
  internal sealed class Response_Date_Time_Parameter_Info : pb::IMessage<Response_Date_Time_Parameter_Info>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<Response_Date_Time_Parameter_Info> _parser = new pb::MessageParser<Response_Date_Time_Parameter_Info>(() => new Response_Date_Time_Parameter_Info());
    private pb::UnknownFieldSet _unknownFields;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static pb::MessageParser<Response_Date_Time_Parameter_Info> Parser { get { return _parser; } }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::com.syvetec.q3.serial_com.features.parameter_information.ResponseParameterInfoReflection.Descriptor.MessageTypes[4]; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Response_Date_Time_Parameter_Info() {
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Response_Date_Time_Parameter_Info(Response_Date_Time_Parameter_Info other) : this() {
      mDateTimeValue_ = other.mDateTimeValue_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Response_Date_Time_Parameter_Info Clone() {
      return new Response_Date_Time_Parameter_Info(this);
    }

    /// <summary>Field number for the "m_date_time_value" field.</summary>
    public const int MDateTimeValueFieldNumber = 1;
    private ulong mDateTimeValue_;
    /// <summary>***
    ///Value SYVETEC_DATE_AND_TIME
    ///***
    /// </summary>
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public ulong MDateTimeValue {
      get { return mDateTimeValue_; }
      set {
        mDateTimeValue_ = value;
      }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as Response_Date_Time_Parameter_Info);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool Equals(Response_Date_Time_Parameter_Info other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (MDateTimeValue != other.MDateTimeValue) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (MDateTimeValue != 0UL) hash ^= MDateTimeValue.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (MDateTimeValue != 0UL) {
        output.WriteRawTag(8);
        output.WriteUInt64(MDateTimeValue);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (MDateTimeValue != 0UL) {
        size += 1 + pb::CodedOutputStream.ComputeUInt64Size(MDateTimeValue);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(Response_Date_Time_Parameter_Info other) {
      if (other == null) {
        return;
      }
      if (other.MDateTimeValue != 0UL) {
        MDateTimeValue = other.MDateTimeValue;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            MDateTimeValue = input.ReadUInt64();
            break;
          }
        }
      }
    }
  }

  /// <summary>
  ///*
  ///Message holding all information about a string parameter
  ///***
  /// </summary>
  [DebuggerDisplay("{ToString(),nq}")]
  internal sealed class Response_String_Parameter_Info : pb::IMessage<Response_String_Parameter_Info>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<Response_String_Parameter_Info> _parser = new pb::MessageParser<Response_String_Parameter_Info>(() => new Response_String_Parameter_Info());
    private pb::UnknownFieldSet _unknownFields;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static pb::MessageParser<Response_String_Parameter_Info> Parser { get { return _parser; } }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::com.syvetec.q3.serial_com.features.parameter_information.ResponseParameterInfoReflection.Descriptor.MessageTypes[5]; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Response_String_Parameter_Info() {
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Response_String_Parameter_Info(Response_String_Parameter_Info other) : this() {
      mStringValue_ = other.mStringValue_ != null ? other.mStringValue_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Response_String_Parameter_Info Clone() {
      return new Response_String_Parameter_Info(this);
    }

    /// <summary>Field number for the "m_string_value" field.</summary>
    public const int MStringValueFieldNumber = 1;
    private global::com.syvetec.q3.serial_com.features.parameter_information.String64 mStringValue_;
    /// <summary>***
    ///String64 SYVETEC_STRING
    ///***
    /// </summary>
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public global::com.syvetec.q3.serial_com.features.parameter_information.String64 MStringValue {
      get { return mStringValue_; }
      set {
        mStringValue_ = value;
      }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as Response_String_Parameter_Info);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool Equals(Response_String_Parameter_Info other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(MStringValue, other.MStringValue)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (mStringValue_ != null) hash ^= MStringValue.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (mStringValue_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(MStringValue);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (mStringValue_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(MStringValue);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(Response_String_Parameter_Info other) {
      if (other == null) {
        return;
      }
      if (other.mStringValue_ != null) {
        if (mStringValue_ == null) {
          MStringValue = new global::com.syvetec.q3.serial_com.features.parameter_information.String64();
        }
        MStringValue.MergeFrom(other.MStringValue);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            if (mStringValue_ == null) {
              MStringValue = new global::com.syvetec.q3.serial_com.features.parameter_information.String64();
            }
            input.ReadMessage(MStringValue);
            break;
          }
        }
      }
    }
  }

}

#endregion Designer generated code
