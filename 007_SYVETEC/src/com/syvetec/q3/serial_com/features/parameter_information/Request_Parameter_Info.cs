/*
 * Defines a protocol buffers message carrying one unsigned 32-bit value, MParameterGuidId, as
 * field 1, plus a static holder that builds the message's file descriptor from an embedded Base64
 * blob the first time Descriptor is read. Writing and reading pass through Google.Protobuf:
 * WriteTo and MergeFrom(CodedInputStream) hand off to the library, which calls back into
 * InternalWriteTo and InternalMergeFrom. Proto3 defaults apply, so a zero value counts as unset
 * and is not written, sized, hashed or merged. Tags the parser does not recognise are kept in
 * _unknownFields and written back out after the known field.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace com.syvetec.q3.serial_com.features.parameter_information {

  /// <summary>Holder for reflection information generated from Features/Parameter Information/Request_Parameter_Info.proto</summary>
  internal static class RequestParameterInfoReflection {

    #region Descriptor
    /// <summary>File descriptor for Features/Parameter Information/Request_Parameter_Info.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once, before Descriptor is first read. It decodes the descriptor bytes and registers
    /// Request_Parameter_Info with its Parser and its one property name, which lets
    /// reflection-based code such as JsonFormatter map field 1 to MParameterGuidId.
    /// </summary>
    static RequestParameterInfoReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CjtGZWF0dXJlcy9QYXJhbWV0ZXIgSW5mb3JtYXRpb24vUmVxdWVzdF9QYXJh",
            "bWV0ZXJfSW5mby5wcm90bxIVUGFyYW1ldGVyX0luZm9ybWF0aW9uIjUKFlJl",
            "cXVlc3RfUGFyYW1ldGVyX0luZm8SGwoTbV9wYXJhbWV0ZXJfZ3VpZF9pZBgB",
            "IAEoDUI4qgI1Y29tLmNtY28ucTMuc2VyaWFsX2NvbS5mZWF0dXJlcy5wYXJh",
            "bWV0ZXJfaW5mb3JtYXRpb25iBnByb3RvMw=="));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::com.syvetec.q3.serial_com.features.parameter_information.Request_Parameter_Info), global::com.syvetec.q3.serial_com.features.parameter_information.Request_Parameter_Info.Parser, new[]{ "MParameterGuidId" }, null, null, null, null)
          }));
    }
    #endregion

  }
  #region Messages
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  internal sealed class Request_Parameter_Info : pb::IMessage<Request_Parameter_Info>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<Request_Parameter_Info> _parser = new pb::MessageParser<Request_Parameter_Info>(() => new Request_Parameter_Info());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<Request_Parameter_Info> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 0 is this message because the descriptor registers exactly one message type.
      get { return global::com.syvetec.q3.serial_com.features.parameter_information.RequestParameterInfoReflection.Descriptor.MessageTypes[0]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public Request_Parameter_Info() {
    }

    /// <summary>
    /// Copy constructor used by Clone. The uint is copied by value and the unknown-field set is
    /// cloned, so the copy does not share that set with the original.
    /// </summary>
    public Request_Parameter_Info(Request_Parameter_Info other) : this() {
      mParameterGuidId_ = other.mParameterGuidId_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public Request_Parameter_Info Clone() {
      return new Request_Parameter_Info(this);
    }

    /// <summary>Field number for the "m_parameter_guid_id" field.</summary>
    public const int MParameterGuidIdFieldNumber = 1;
    private uint mParameterGuidId_;
    public uint MParameterGuidId {
      get { return mParameterGuidId_; }
      set {
        mParameterGuidId_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as Request_Parameter_Info);
    }

    public bool Equals(Request_Parameter_Info other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (MParameterGuidId != other.MParameterGuidId) return false;
      // Two messages with the same id still differ if their preserved unknown fields differ.
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // Skipping zero keeps the hash in line with equality, since an unset id and an id set to 0
      // are equal. An empty message with no unknown fields hashes to 1.
      if (MParameterGuidId != 0) hash ^= MParameterGuidId.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (MParameterGuidId != 0) {
        // Tag 8 is field number 1 shifted left by three, combined with wire type 0 (varint): (1 <<
        // 3) | 0 = 8.
        output.WriteRawTag(8);
        output.WriteUInt32(MParameterGuidId);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (MParameterGuidId != 0) {
        // One byte for the tag plus the varint length of the value. An id of 300 needs two varint
        // bytes, so the total is 3.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(MParameterGuidId);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    public void MergeFrom(Request_Parameter_Info other) {
      if (other == null) {
        return;
      }
      // A zero in other cannot be told apart from unset, so it never overwrites a nonzero id here.
      if (other.MParameterGuidId != 0) {
        MParameterGuidId = other.MParameterGuidId;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // The low three bits of a tag are the wire type. Type 4 ends a group, so parsing stops and
      // control returns to the caller.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag other than 8, including field 1 sent with another wire type, is stored as an
            // unknown field rather than rejected.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // If field 1 appears more than once in the input, each read overwrites the last, so
            // the final value wins.
            MParameterGuidId = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
