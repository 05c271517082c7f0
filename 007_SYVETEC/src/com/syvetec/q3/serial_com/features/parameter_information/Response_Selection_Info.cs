#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using System.Diagnostics;
using System.CodeDom.Compiler;
namespace com.syvetec.q3.serial_com.features.parameter_information {

  /// <summary>Holder for reflection information generated from Features/Parameter Information/Response_Selection_Info.proto</summary>
  internal static class ResponseSelectionInfoReflection {
    #region Descriptor
    /// <summary>File descriptor for Features/Parameter Information/Response_Selection_Info.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static ResponseSelectionInfoReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CjxGZWF0dXJlcy9QYXJhbWV0ZXIgSW5mb3JtYXRpb24vUmVzcG9uc2VfU2Vs",
            "ZWN0aW9uX0luZm8ucHJvdG8SFVNlbGVjdGlvbl9JbmZvcm1hdGlvbhoQY21j",
            "b190eXBlcy5wcm90byK6AQoXUmVzcG9uc2VfU2VsZWN0aW9uX0luZm8SIAoY",
            "bV9wYXJhbWV0ZXJfZ3VpZF9pZF9lY2hvGAEgASgNEh4KFm1fc2VsZWN0aW9u",
            "X2luZGV4X2VjaG8YAiABKA0SGQoRbV9zZWxlY3Rpb25fdmFsdWUYAyABKA0S",
            "HQoVbV9zZWxlY3Rpb25fd2FzX2ZvdW5kGAQgASgIEiMKEG1fc2VsZWN0aW9u",
            "X3RleHQYBSABKAsyCS5TdHJpbmc2NEI4qgI1Y29tLmNtY28ucTMuc2VyaWFs",
            "X2NvbS5mZWF0dXJlcy5wYXJhbWV0ZXJfaW5mb3JtYXRpb25iBnByb3RvMw=="));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::com.syvetec.q3.serial_com.features.parameter_information.SyvetecTypesReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::com.syvetec.q3.serial_com.features.parameter_information.Response_Selection_Info), global::com.syvetec.q3.serial_com.features.parameter_information.Response_Selection_Info.Parser, new[]{ "MParameterGuidIdEcho", "MSelectionIndexEcho", "MSelectionValue", "MSelectionWasFound", "MSelectionText" }, null, null, null, null)
          }));
    }
    #endregion
  }
  #region Messages
  /// <summary>
  ///*
  ///Message holding information about a selection
  ///***
  /// </summary>
  [DebuggerDisplay("{ToString(),nq}")]
  internal sealed class Response_Selection_Info : pb::IMessage<Response_Selection_Info>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<Response_Selection_Info> _parser = new pb::MessageParser<Response_Selection_Info>(() => new Response_Selection_Info());
    private pb::UnknownFieldSet _unknownFields;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static pb::MessageParser<Response_Selection_Info> Parser { get { return _parser; } }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::com.syvetec.q3.serial_com.features.parameter_information.ResponseSelectionInfoReflection.Descriptor.MessageTypes[0]; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Response_Selection_Info() {
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Response_Selection_Info(Response_Selection_Info other) : this() {
      mParameterGuidIdEcho_ = other.mParameterGuidIdEcho_;
      mSelectionIndexEcho_ = other.mSelectionIndexEcho_;
      mSelectionValue_ = other.mSelectionValue_;
      mSelectionWasFound_ = other.mSelectionWasFound_;
      mSelectionText_ = other.mSelectionText_ != null ? other.mSelectionText_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Response_Selection_Info Clone() {
      return new Response_Selection_Info(this);
    }

    /// <summary>Field number for the "m_parameter_guid_id_echo" field.</summary>
    public const int MParameterGuidIdEchoFieldNumber = 1;
    private uint mParameterGuidIdEcho_;
    /// <summary>
    ///*
    ///ECHO of the requested parameter's GUID
    ///***
    /// </summary>
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public uint MParameterGuidIdEcho {
      get { return mParameterGuidIdEcho_; }
      set {
        mParameterGuidIdEcho_ = value;
      }
    }

    /// <summary>Field number for the "m_selection_index_echo" field.</summary>
    public const int MSelectionIndexEchoFieldNumber = 2;
    private uint mSelectionIndexEcho_;
    /// <summary>
    ///*
    ///ECHO of the requested index
    ///***
    /// </summary>
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public uint MSelectionIndexEcho {
      get { return mSelectionIndexEcho_; }
      set {
        mSelectionIndexEcho_ = value;
      }
    }

    /// <summary>Field number for the "m_selection_value" field.</summary>
    public const int MSelectionValueFieldNumber = 3;
    private uint mSelectionValue_;
    /// <summary>
    ///*
    ///Value associated with the selection.
    ///***
    /// </summary>
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public uint MSelectionValue {
      get { return mSelectionValue_; }
      set {
        mSelectionValue_ = value;
      }
    }

    /// <summary>Field number for the "m_selection_was_found" field.</summary>
    public const int MSelectionWasFoundFieldNumber = 4;
    private bool mSelectionWasFound_;
    /// <summary>
    ///*
    ///Indicates whether the parameter and index were found.
    ///Interpret the following fields accordingly.
    ///***
    /// </summary>
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool MSelectionWasFound {
      get { return mSelectionWasFound_; }
      set {
        mSelectionWasFound_ = value;
      }
    }

    /// <summary>Field number for the "m_selection_text" field.</summary>
    public const int MSelectionTextFieldNumber = 5;
    private global::com.syvetec.q3.serial_com.features.parameter_information.String64 mSelectionText_;
    /// <summary>
    ///SYVETEC_STRING
    /// </summary>
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public global::com.syvetec.q3.serial_com.features.parameter_information.String64 MSelectionText {
      get { return mSelectionText_; }
      set {
        mSelectionText_ = value;
      }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as Response_Selection_Info);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool Equals(Response_Selection_Info other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (MParameterGuidIdEcho != other.MParameterGuidIdEcho) return false;
      if (MSelectionIndexEcho != other.MSelectionIndexEcho) return false;
      if (MSelectionValue != other.MSelectionValue) return false;
      if (MSelectionWasFound != other.MSelectionWasFound) return false;
      if (!object.Equals(MSelectionText, other.MSelectionText)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (MParameterGuidIdEcho != 0) hash ^= MParameterGuidIdEcho.GetHashCode();
      if (MSelectionIndexEcho != 0) hash ^= MSelectionIndexEcho.GetHashCode();
      if (MSelectionValue != 0) hash ^= MSelectionValue.GetHashCode();
      if (MSelectionWasFound != false) hash ^= MSelectionWasFound.GetHashCode();
      if (mSelectionText_ != null) hash ^= MSelectionText.GetHashCode();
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
      if (MParameterGuidIdEcho != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(MParameterGuidIdEcho);
      }
      if (MSelectionIndexEcho != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(MSelectionIndexEcho);
      }
      if (MSelectionValue != 0) {
        output.WriteRawTag(24);
        output.WriteUInt32(MSelectionValue);
      }
      if (MSelectionWasFound != false) {
        output.WriteRawTag(32);
        output.WriteBool(MSelectionWasFound);
      }
      if (mSelectionText_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(MSelectionText);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (MParameterGuidIdEcho != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(MParameterGuidIdEcho);
      }
      if (MSelectionIndexEcho != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(MSelectionIndexEcho);
      }
      if (MSelectionValue != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(MSelectionValue);
      }
      if (MSelectionWasFound != false) {
        size += 1 + 1;
      }
      if (mSelectionText_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(MSelectionText);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(Response_Selection_Info other) {
      if (other == null) {
        return;
      }
      if (other.MParameterGuidIdEcho != 0) {
        MParameterGuidIdEcho = other.MParameterGuidIdEcho;
      }
      if (other.MSelectionIndexEcho != 0) {
        MSelectionIndexEcho = other.MSelectionIndexEcho;
      }
      if (other.MSelectionValue != 0) {
        MSelectionValue = other.MSelectionValue;
      }
      if (other.MSelectionWasFound != false) {
        MSelectionWasFound = other.MSelectionWasFound;
      }
      if (other.mSelectionText_ != null) {
        if (mSelectionText_ == null) {
          MSelectionText = new global::com.syvetec.q3.serial_com.features.parameter_information.String64();
        }
        MSelectionText.MergeFrom(other.MSelectionText);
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
            MParameterGuidIdEcho = input.ReadUInt32();
            break;
          }
          case 16: {
            MSelectionIndexEcho = input.ReadUInt32();
            break;
          }
          case 24: {
            MSelectionValue = input.ReadUInt32();
            break;
          }
          case 32: {
            MSelectionWasFound = input.ReadBool();
            break;
          }
          case 42: {
            if (mSelectionText_ == null) {
              MSelectionText = new global::com.syvetec.q3.serial_com.features.parameter_information.String64();
            }
            input.ReadMessage(MSelectionText);
            break;
          }
        }
      }
    }
  }

  #endregion

}

#endregion Designer generated code
