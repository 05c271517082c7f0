/*
 * Defines a protocol buffers message with two unsigned 32-bit fields, MParameterGuidId (field 1)
 * and MSelectionIndex (field 2), plus a static holder that builds its file descriptor from an
 * embedded Base64 blob the first time Descriptor is read. Google.Protobuf's CodedOutputStream and
 * CodedInputStream call back into InternalWriteTo and InternalMergeFrom to do the actual encoding
 * and decoding. Each field follows proto3 defaults: zero means unset, so a zero field is not
 * written, sized, hashed or merged. Unrecognised tags are collected in _unknownFields and take
 * part in equality, hashing, size and output.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace com.syvetec.q3.serial_com.features.parameter_information {

  /// <summary>Holder for reflection information generated from Features/Parameter Information/Request_Selection_Info.proto</summary>
  internal static class RequestSelectionInfoReflection {

    #region Descriptor
    /// <summary>File descriptor for Features/Parameter Information/Request_Selection_Info.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once on first access. It registers Request_Selection_Info with its Parser and the
    /// property names MParameterGuidId and MSelectionIndex in field order; reflection uses these
    /// names to pair descriptor fields with CLR properties.
    /// </summary>
    static RequestSelectionInfoReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CjtGZWF0dXJlcy9QYXJhbWV0ZXIgSW5mb3JtYXRpb24vUmVxdWVzdF9TZWxl",
            "Y3Rpb25fSW5mby5wcm90bxIVU2VsZWN0aW9uX0luZm9ybWF0aW9uIlAKFlJl",
            "cXVlc3RfU2VsZWN0aW9uX0luZm8SGwoTbV9wYXJhbWV0ZXJfZ3VpZF9pZBgB",
            "IAEoDRIZChFtX3NlbGVjdGlvbl9pbmRleBgCIAEoDUI4qgI1Y29tLmNtY28u",
            "cTMuc2VyaWFsX2NvbS5mZWF0dXJlcy5wYXJhbWV0ZXJfaW5mb3JtYXRpb25i",
            "BnByb3RvMw=="));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::com.syvetec.q3.serial_com.features.parameter_information.Request_Selection_Info), global::com.syvetec.q3.serial_com.features.parameter_information.Request_Selection_Info.Parser, new[]{ "MParameterGuidId", "MSelectionIndex" }, null, null, null, null)
          }));
    }
    #endregion

  }
  #region Messages
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  internal sealed class Request_Selection_Info : pb::IMessage<Request_Selection_Info>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<Request_Selection_Info> _parser = new pb::MessageParser<Request_Selection_Info>(() => new Request_Selection_Info());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<Request_Selection_Info> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 0 is the only message type this descriptor registers.
      get { return global::com.syvetec.q3.serial_com.features.parameter_information.RequestSelectionInfoReflection.Descriptor.MessageTypes[0]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public Request_Selection_Info() {
    }

    /// <summary>
    /// Copies both values and clones the unknown-field set, so Clone gives an independent message.
    /// </summary>
    public Request_Selection_Info(Request_Selection_Info other) : this() {
      mParameterGuidId_ = other.mParameterGuidId_;
      mSelectionIndex_ = other.mSelectionIndex_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public Request_Selection_Info Clone() {
      return new Request_Selection_Info(this);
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

    /// <summary>Field number for the "m_selection_index" field.</summary>
    public const int MSelectionIndexFieldNumber = 2;
    private uint mSelectionIndex_;
    public uint MSelectionIndex {
      get { return mSelectionIndex_; }
      set {
        mSelectionIndex_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as Request_Selection_Info);
    }

    public bool Equals(Request_Selection_Info other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (MParameterGuidId != other.MParameterGuidId) return false;
      // Fields are compared one by one, so an equal id with a different selection index makes the
      // messages unequal.
      if (MSelectionIndex != other.MSelectionIndex) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (MParameterGuidId != 0) hash ^= MParameterGuidId.GetHashCode();
      // For uint, GetHashCode returns the value as an int, so the hash is an XOR. Id 5 with index
      // 3 gives 1 ^ 5 ^ 3 = 7, and id 3 with index 5 gives the same 7, so swapped values collide.
      if (MSelectionIndex != 0) hash ^= MSelectionIndex.GetHashCode();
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
        output.WriteRawTag(8);
        output.WriteUInt32(MParameterGuidId);
      }
      if (MSelectionIndex != 0) {
        // Tag 16 is (2 << 3) | 0, which is field 2 with the varint wire type. Known fields are
        // written in ascending field number, and unknown fields come last.
        output.WriteRawTag(16);
        output.WriteUInt32(MSelectionIndex);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Mirrors InternalWriteTo field by field. With id 1 and index 200 the size is (1 + 1) + (1 +
    /// 2) = 5 bytes, since 200 needs two varint bytes.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (MParameterGuidId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(MParameterGuidId);
      }
      if (MSelectionIndex != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(MSelectionIndex);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    public void MergeFrom(Request_Selection_Info other) {
      if (other == null) {
        return;
      }
      if (other.MParameterGuidId != 0) {
        MParameterGuidId = other.MParameterGuidId;
      }
      // As with the id, a zero index in other leaves this message's index unchanged; merging can
      // set fields but never clear them.
      if (other.MSelectionIndex != 0) {
        MSelectionIndex = other.MSelectionIndex;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 in the low three bits marks an end-group tag, which ends parsing of this
      // message.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Tags other than 8 and 16, or known fields with another wire type, are kept as
            // unknown fields so they survive a round trip.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            MParameterGuidId = input.ReadUInt32();
            break;
          }
          case 16: {
            // Each occurrence of field 2 overwrites the previous one, so the last value read is
            // kept.
            MSelectionIndex = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
