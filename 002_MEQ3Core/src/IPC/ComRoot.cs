/*
 * Describes a request sent between processes as a protocol buffers message, plus the static holder
 * that builds the descriptor the message reports. ComRootReflection builds one FileDescriptor on
 * first use from embedded bytes, with the GUI root descriptor as its dependency, and
 * IPCRequest.Descriptor reads entry 0 of it. An IPCRequest carries an unsigned protocol version
 * and a request oneof whose only case is a GuiRequest, tracked by the pair requestCase_ and
 * request_. Parsing runs Parser, then MergeFrom(CodedInputStream), then InternalMergeFrom; writing
 * runs WriteTo, then InternalWriteTo, and CalculateSize must skip and count the same fields so
 * length prefixes match the bytes written.
 */
using System.Diagnostics;
using MEQ3.Core.IPC.GUI;
using pb = global::Google.Protobuf;

namespace MEQ3.Core.IPC {

  /// <summary>Holder for reflection information.</summary>
  public static class ComRootReflection {


    /// <summary>
    /// Reading this first runs the static constructor, which the runtime runs only once, so every
    /// caller gets the same fully built descriptor.
    /// </summary>
    public static Google.Protobuf.Reflection.FileDescriptor Descriptor {
      get { return descriptor; }
    }
    #region Static members
    private static Google.Protobuf.Reflection.FileDescriptor descriptor;

    static ComRootReflection() {
      // FromBase64String throws FormatException if the joined text is not valid Base64, which
      // would make the type initializer fail on first use.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg1Db21Sb290LnByb3RvEgRSb290GhlHdWlSZXF1ZXN0cy9HdWlSb290LnBy",
            "b3RvIlwKCklQQ1JlcXVlc3QSFwoPUHJvdG9jb2xWZXJzaW9uGAEgASgNEioK",
            "Ckd1aVJlcXVlc3QYAiABKAsyFC5Sb290LkdVSS5HdWlSZXF1ZXN0SABCCQoH",
            "cmVxdWVzdCKpAQoLSVBDUmVzcG9uc2USFwoPUHJvdG9jb2xWZXJzaW9uGAEg",
            "ASgNEhUKDW1vcmVSZXNwb25zZXMYAiABKAgSLAoPYWNrbm93bGVkZ2VtZW50",
            "GAMgASgLMhEuUm9vdC5BY2tub3dsZWdlZEgAEjAKE05vSGFuZGxlckZvclJl",
            "cXVlc3QYBCABKAsyES5Sb290LkFja25vd2xlZ2VkSABCCgoIcmVzcG9uc2Ui",
            "DQoLQWNrbm93bGVnZWRCEKoCDU1FUTMuQ29yZS5JUENiBnByb3RvMw=="));
      // The library pairs each type-info entry with a message type by position, so IPCRequest,
      // IPCResponse and Acknowleged must stay in the same order as the messages in the embedded
      // descriptor. Each entry gives the message's property names and the name of its oneof.
      descriptor = Google.Protobuf.Reflection.FileDescriptor.FromGeneratedCode(descriptorData,
          new Google.Protobuf.Reflection.FileDescriptor[] { MEQ3.Core.IPC.GUI.GuiRootReflection.Descriptor, },
          new Google.Protobuf.Reflection.GeneratedClrTypeInfo(null, null, new Google.Protobuf.Reflection.GeneratedClrTypeInfo[] {
            new Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(IPCRequest), global::MEQ3.Core.IPC.IPCRequest.Parser, new[]{ "ProtocolVersion", "GuiRequest" }, new[]{ "Request" }, null, null, null),
            new Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(IPCResponse), global::MEQ3.Core.IPC.IPCResponse.Parser, new[]{ "ProtocolVersion", "MoreResponses", "Acknowledgement", "NoHandlerForRequest" }, new[]{ "Response" }, null, null, null),
            new Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(Acknowleged), global::MEQ3.Core.IPC.Acknowleged.Parser, null, null, null, null, null)
          }));
    }
    #endregion

  }
  #region Messages
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class IPCRequest : pb::IMessage<IPCRequest>
      , pb::IBufferMessage {
    /// <summary>
    /// One shared parser; its factory makes a fresh empty IPCRequest for each parse.
    /// </summary>
    private static readonly pb::MessageParser<IPCRequest> _parser = new pb::MessageParser<IPCRequest>(() => new IPCRequest());
    /// <summary>
    /// Holds fields read from the wire whose numbers this type does not know, so that copying,
    /// merging and re-writing carry them along; it stays null until the first such field.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<IPCRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::Reflection.MessageDescriptor Descriptor {
      // Index 0 is IPCRequest's position among the file's message types, matching its first place
      // in the type-info list.
      get { return MEQ3.Core.IPC.ComRootReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pb::Reflection.MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public IPCRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public IPCRequest(IPCRequest other) : this() {
      // The version is a plain value copy, while the GuiRequest is deep-copied with Clone, so the
      // new message shares no mutable sub-message with other.
      protocolVersion_ = other.protocolVersion_;
      switch (other.RequestCase) {
        case RequestOneofCase.GuiRequest:
          GuiRequest = other.GuiRequest.Clone();
          break;
      }

      // Unknown fields are copied through UnknownFieldSet.Clone rather than shared by reference.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public IPCRequest Clone() {
      return new IPCRequest(this);
    }

    /// <summary>Field number for the "ProtocolVersion" field.</summary>
    public const int ProtocolVersionFieldNumber = 1;
    private uint protocolVersion_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint ProtocolVersion {
      get { return protocolVersion_; }
      set {
        protocolVersion_ = value;
      }
    }

    /// <summary>Field number for the "guiRequest" field.</summary>
    public const int GuiRequestFieldNumber = 2;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::MEQ3.Core.IPC.GUI.GuiRequest GuiRequest {
      // Returns null unless the oneof is on the GuiRequest case, so the getter never exposes a
      // value stored under another case.
      get { return requestCase_ == RequestOneofCase.GuiRequest ? (global::MEQ3.Core.IPC.GUI.GuiRequest)request_ : null; }
      set {
        request_ = value;
        // Assigning null puts the oneof back to None rather than leaving GuiRequest selected with
        // no value.
        requestCase_ = value == null ? RequestOneofCase.None : RequestOneofCase.GuiRequest;
      }
    }

    /// <summary>
    /// Holds the value of whichever oneof case is active, typed as object so one slot can serve
    /// every case; it means something only together with requestCase_.
    /// </summary>
    private object request_;
    /// <summary>Enum of possible cases for the "request" oneof.</summary>
    public enum RequestOneofCase {
      None = 0,
      /// <summary>
      /// The value equals the field number, 2, so casting the case to int gives the wire field
      /// number.
      /// </summary>
      GuiRequest = 2,
    }
    private RequestOneofCase requestCase_ = RequestOneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public RequestOneofCase RequestCase {
      get { return requestCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearRequest() {
      // Both the case and the value are reset, so the getter, the equality check and the
      // serializers all see no request.
      requestCase_ = RequestOneofCase.None;
      request_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as IPCRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(IPCRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals in the next line returns true when both GuiRequest values are null, so two
      // messages without a request still compare equal there.
      if (ProtocolVersion != other.ProtocolVersion) return false;
      if (!object.Equals(GuiRequest, other.GuiRequest)) return false;
      if (RequestCase != other.RequestCase) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each part; a version of 0 adds nothing, in keeping with how such a
      // field is not written. With a GuiRequest set, the case value 2 is also XORed in.
      int hash = 1;
      if (ProtocolVersion != 0) hash ^= ProtocolVersion.GetHashCode();
      if (requestCase_ == RequestOneofCase.GuiRequest) hash ^= GuiRequest.GetHashCode();
      hash ^= (int)requestCase_;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // The stream calls back into InternalWriteTo below to write the fields.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (ProtocolVersion != 0) {
        // Tag 8 is field 1 with wire type 0 (varint): (1 << 3) | 0. A version of 0, the proto3
        // default, is not written at all.
        output.WriteRawTag(8);
        output.WriteUInt32(ProtocolVersion);
      }
      if (requestCase_ == RequestOneofCase.GuiRequest) {
        // Tag 18 is field 2 with wire type 2, length-delimited: (2 << 3) | 2. WriteMessage writes
        // the sub-message length before its bytes.
        output.WriteRawTag(18);
        output.WriteMessage(GuiRequest);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (ProtocolVersion != 0) {
        // Each field costs one tag byte plus its value size. For example, a version of 5 needs one
        // varint byte, giving 2, while 300 needs two, giving 3.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ProtocolVersion);
      }
      if (requestCase_ == RequestOneofCase.GuiRequest) {
        // ComputeMessageSize includes the length prefix, which keeps this in step with
        // WriteMessage above.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(GuiRequest);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(IPCRequest other) {
      // A null source is a no-op, not an error.
      if (other == null) {
        return;
      }
      // Zero is the default and cannot be told apart from unset, so a zero never overwrites an
      // existing version.
      if (other.ProtocolVersion != 0) {
        ProtocolVersion = other.ProtocolVersion;
      }
      switch (other.RequestCase) {
        case RequestOneofCase.GuiRequest:
          // The sub-message is merged into rather than replaced, so fields already set here
          // survive unless other sets them. A fresh GuiRequest is made first when this side has
          // none.
          if (GuiRequest == null) {
            GuiRequest = new global::MEQ3.Core.IPC.GUI.GuiRequest();
          }
          GuiRequest.MergeFrom(other.GuiRequest);
          break;
      }

      // Unknown fields from both sides are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 ends a group; returning here leaves the group's closing tag to the reader
        // that opened it.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch (tag) {
          default:
            // Unrecognised tags are stored rather than dropped, so a message carrying extra fields
            // can be written back out with them.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
              // If field 1 occurs more than once, each read overwrites the last, so the final
              // value wins.
              ProtocolVersion = input.ReadUInt32();
              break;
            }
          case 18: {
              global::MEQ3.Core.IPC.GUI.GuiRequest subBuilder = new global::MEQ3.Core.IPC.GUI.GuiRequest();
              // If the stream holds field 2 more than once, the earlier value is copied in first
              // so the parts merge, as protobuf requires for a repeated sub-message field.
              if (requestCase_ == RequestOneofCase.GuiRequest) {
                subBuilder.MergeFrom(GuiRequest);
              }
              input.ReadMessage(subBuilder);
              // Assigning through the property also sets the oneof case to GuiRequest.
              GuiRequest = subBuilder;
              break;
            }
        }
      }
    }

  }
  #endregion
}
