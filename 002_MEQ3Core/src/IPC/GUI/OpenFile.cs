/*
 * Defines a message that carries a list of file path strings, together with the holder that builds
 * its descriptor. OpenFileReflection's static constructor decodes the embedded descriptor bytes
 * and binds GuiOpenFile and its FilePath property to them. GuiOpenFile.Descriptor then reads the
 * first message type from that descriptor. Writing emits each path under tag 10, followed by any
 * unknown fields. Reading routes tag 10 into the path list and every other tag into the unknown
 * field set, so unrecognized data survives a read and write round trip.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace MEQ3.Core.IPC.GUI {

  /// <summary>
  /// Holds the file-level descriptor. The static constructor runs before the first access to
  /// Descriptor, so GuiOpenFile.Descriptor can rely on it being built.
  /// </summary>
  public static class OpenFileReflection {

    #region Descriptor
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static OpenFileReflection() {
      // The descriptor is kept as base64 text of its serialized bytes and decoded once here.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChpHdWlSZXF1ZXN0cy9PcGVuRmlsZS5wcm90bxIIUm9vdC5HVUkiHwoLR3Vp",
            "T3BlbkZpbGUSEAoIRmlsZVBhdGgYASADKAlCFKoCEU1FUTMuQ29yZS5JUEMu",
            "R1VJYgZwcm90bzM="));
      // Builds the descriptor with no dependency descriptors and one message type. The names array
      // ties its single field to the FilePath property, and Parser lets reflection create
      // instances.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::MEQ3.Core.IPC.GUI.GuiOpenFile), global::MEQ3.Core.IPC.GUI.GuiOpenFile.Parser, new[]{ "FilePath" }, null, null, null, null)
          }));
    }
    #endregion

  }
  #region Messages
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class GuiOpenFile : pb::IMessage<GuiOpenFile>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser. Its factory starts each parse from a new empty GuiOpenFile, so parsed
    /// messages never share state.
    /// </summary>
    private static readonly pb::MessageParser<GuiOpenFile> _parser = new pb::MessageParser<GuiOpenFile>(() => new GuiOpenFile());
    /// <summary>
    /// Stays null until a field with an unrecognized tag is read or merged. Every use below checks
    /// for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<GuiOpenFile> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 is the only message type registered in OpenFileReflection's descriptor.
      get { return global::MEQ3.Core.IPC.GUI.OpenFileReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public GuiOpenFile() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public GuiOpenFile(GuiOpenFile other) : this() {
      // The list is cloned so that editing the copy's paths leaves the original unchanged. Strings
      // are immutable, so sharing the elements themselves is harmless.
      filePath_ = other.filePath_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public GuiOpenFile Clone() {
      return new GuiOpenFile(this);
    }

    /// <summary>Field number for the "FilePath" field.</summary>
    public const int FilePathFieldNumber = 1;
    /// <summary>
    /// 10 is the wire tag for field 1 with length-delimited encoding, (1 &lt;&lt; 3) | 2. Each path
    /// is written and read under this tag.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_filePath_codec
        = pb::FieldCodec.ForString(10);
    /// <summary>
    /// Readonly and never null, so callers edit the list through FilePath rather than replacing it.
    /// An empty list writes nothing.
    /// </summary>
    private readonly pbc::RepeatedField<string> filePath_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<string> FilePath {
      get { return filePath_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      // Objects that are not a GuiOpenFile become null here and so compare unequal.
      return Equals(other as GuiOpenFile);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(GuiOpenFile other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Paths must match in count, order and value, so ["a","b"] and ["b","a"] are unequal.
      if(!filePath_.Equals(other.filePath_)) return false;
      // The static object.Equals treats two null unknown sets as equal, so messages without
      // unknown fields compare by their paths alone.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the path list hash and, when present, the unknown field hash. This
      // keeps it consistent with Equals.
      int hash = 1;
      hash ^= filePath_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON text for debugging, which the DebuggerDisplay attribute above
      // also shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Serialization continues in InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Known fields are written first, then unknown ones. Each path becomes its own tag-10 entry,
      // so three paths give three entries.
      filePath_.WriteTo(ref output, _repeated_filePath_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // Each path costs one tag byte, a length varint and its UTF-8 bytes. For "ab" that is 1 + 1
      // + 2 = 4 bytes.
      size += filePath_.CalculateSize(_repeated_filePath_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(GuiOpenFile other) {
      if (other == null) {
        return;
      }
      // Appends rather than replaces: merging ["b"] into ["a"] gives ["a","b"], and duplicate
      // paths are kept.
      filePath_.Add(other.filePath_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Parsing continues in InternalMergeFrom below. Fields read are merged into this instance,
      // so paths already present remain.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group. Returning here lets the caller that opened the group
      // consume that tag.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag other than 10 is kept in the unknown field set, so InternalWriteTo writes it
            // back out.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Adds every string read under this tag to the list. Repeated occurrences anywhere in
            // the input accumulate in order.
            filePath_.AddEntriesFrom(ref input, _repeated_filePath_codec);
            break;
          }
        }
      }
    }
  }
  #endregion
}
#endregion

#pragma warning restore 1591, 0612, 3021, 8981
