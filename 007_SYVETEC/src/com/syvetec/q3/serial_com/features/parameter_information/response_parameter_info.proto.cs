/*
 * Defines a protocol-buffers message that describes one parameter in a response, together with the
 * static descriptor the protobuf runtime uses to reflect over it. The static class decodes an
 * embedded descriptor once and links it with the descriptors of the sub-message files; the
 * message's Descriptor property then reads the first message type from that result.
 * Response_Parameter_Info holds sixteen fields outside any choice, plus at most one of five
 * type-specific sub-messages. Those five share a single object slot tagged by a case enum, and
 * writing, sizing, merging, equality and hashing all key off that case. Parsing dispatches on wire
 * tags and keeps unrecognized fields so they are written back out. GetIsValid, and the explicit
 * ThrowIfInvalid built on it, check the numeric sub-message's radix and precision, and can rewrite
 * an invalid radix to decimal for new enough drives.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace com.syvetec.q3.serial_com.features.parameter_information {

  /// <summary>Holder for reflection information generated from q3_serial_com/plugins/features/parameter_information/response_parameter_info.proto</summary>
  public static partial class ResponseParameterInfoReflection {
	#region Descriptor
	/// <summary>File descriptor for q3_serial_com/plugins/features/parameter_information/response_parameter_info.proto</summary>
	public static pbr::FileDescriptor Descriptor {
	  // Returns the descriptor built by the static constructor. The runtime runs that constructor
	  // before the first read, so this never returns an unbuilt value.
	  get { return descriptor; }
	}
	/// <summary>
	/// Assigned once, in the static constructor, and only read after that.
	/// </summary>
	private static pbr::FileDescriptor descriptor;

	/// <summary>
	/// Runs once per application domain, before the first access to any static member. All
	/// reflection over the message therefore goes through the single descriptor built here.
	/// </summary>
	static ResponseParameterInfoReflection() {
	  // The concatenated text is base64 for a serialized file descriptor. It is decoded to bytes
	  // here and only interpreted by the runtime call that follows.
	  byte[] descriptorData = global::System.Convert.FromBase64String(
		  string.Concat(
			"CkRxM19zZXJpYWxfY29tL3BsdWdpbnMvZmVhdHVyZXMvcGFyYW1ldGVyX2lu",
			"Zm9ybWF0aW9uL3Jlc3BvbnNlX3BhcmFtZXRlcl9pbmZvLnByb3RvEixjb20u",
			"Y21jby5xMy5zZXJpYWxfY29tLmZlYXR1cmVzLnBhcmFtZXRlcl9pbmZvGllx",
			"M19zZXJpYWxfY29tL3BsdWdpbnMvZmVhdHVyZXMvcGFyYW1ldGVyX2luZm9y",
			"bWF0aW9uL3Jlc3BvbnNlX251bWVyaWNfcGFyYW1ldGVyX2luZm8ucHJvdG8a",
			"P3NoYXJlZC9TdHJpbmdfVHlwZS9wcm90b19iYWNrL3N0cmluZ19tZXNzYWdl",
			"LnByb3RvGldxM19zZXJpYWxfY29tL3BsdWdpbnMvZmVhdHVyZXMvcGFyYW1l",
			"dGVyX2luZm9ybWF0aW9uL3Jlc3BvbnNlX3NlbGVjdGlvbl9wYXJhbWV0ZXJf",
			"aW5mby5wcm90bxpfcTNfc2VyaWFsX2NvbS9wbHVnaW5zL2ZlYXR1cmVzL3Bh",
			"cmFtZXRlcl9pbmZvcm1hdGlvbi9yZXNwb25zZV9hY2Nlc3NfbGV2ZWxzLnBy",
			"b3RvGlhxM19zZXJpYWxfY29tL3BsdWdpbnMvZmVhdHVyZXMvcGFyYW1ldGVy",
			"X2luZm9ybWF0aW9uL3Jlc3BvbnNlX3NpZ25lZF9udW1lcmljX3BhcmFtZXRl",
			"cl9pbmZvLnByb3RvGlZxM19zZXJpYWxfY29tL3BsdWdpbnMvZmVhdHVyZXMv",
			"cGFyYW1ldGVyX2luZm9ybWF0aW9uL3Jlc3BvbnNlX2RhdGVfdGltZV9wYXJh",
			"bWV0ZXJfaW5mby5wcm90bxpUcTNfc2VyaWFsX2NvbS9wbHVnaW5zL2ZlYXR1",
			"cmVzL3BhcmFtZXRlcl9pbmZvcm1hdGlvbi9yZXNwb25zZV9zdHJpbmdfcGFy",
			"YW1ldGVyX2luZm8ucHJvdG8aKnByb3RvX2V4dGVuc2lvbnMvdmFsaWRhdGlv",
			"bi9wcml2YXRlLnByb3RvIqwGChNSZXNwb25zZV9QYXJhbWV0ZXJfSW5mbxIr",
			"Ch5tX1BhcmFtZXRlckd1aWRJZEVjaG8YASABKA1CA/g/ARI2ChBtX1Zhcldh",
			"c0ZvdW5kGAIgASgIQhz4P/k/AAAAAAAAAAAB6D8B+D/4P/k/AAAAAAAAAAAS",
			"OQoTbV9QYXJhbWV0ZXJVc2VySWQYAyABKAsyJS5xMy5TaGFyZWQuc3RyaW5n",
			"X3R5cGUuU3RyaW5nOE5vRnVuYxI6ChRtX1BhcmFtZXRlclRpdGxlGAQgASgL",
			"MiYucTMuU2hhcmVkLnN0cmluZ190eXBlLlN0cmluZzY0Tm9GdW5jEiUKEG1f",
			"SGFzVXNlckFjY2VzcxgFIAEoCEEW+D8B6D8BiAHwP/g/+D/5PwAAAAAAAAAA",
			"EiwKEW1fSGFzRW5naW5lZXJBY2Nlc3MYBiABKAhCEfg/AfA/+D/4P/k/AAAA",
			"AAAAAAASKgoQbV9IYXNGYWN0b3J5QWNjZXNzGAcgASgIQhH4P/g/8D/4P/k/",
			"AAAAAAAAAAASHwoJbV9Jc0luX2RjGAggASgIQgz4P/g/+D/5PwAAAAAAAAAA",
			"ErX/AQoJbV9Jc0luX2lvbBgJIAEoCEKu/wHwP/g/+D/5PwAAAAAAAAAAEuQC",
			"IuIC5wIK0gIK0AJbeyNpbmNsdWRlczoNCi0tVklTSUJJTElUWSBQQVJBTUVU",
			"RVJfVklTSUJJTElUWV9FTkdJTkVFUgphISBJcyBpbiByZWxldmFudCBFbmdp",
			"bmVlciBWaXNpYmlsaXR5IEFORCBBY2Nlc3MgTGV2ZWxzIGFyZSBBTkQgIQph",
			"IA0KLS1BQ0NFU1NfTEVWRUxfRU5HSU5FRVIgPiBSRVRVUk4gVFJVRTsNCmFc",
			"DQotLUFDQ0VTU19MRVZFTF9GQUNUT1JZIEFORCBBQ0NFU1NfTEVWRUxfRU5H",
			"SU5FRVIgPiBSRVRVUk4gVFJVRTsNCmEhIC0tfDQotLSBOT1RFOiBUaGlzIHBh",
			"cmFtZXRlciBJcyBGb3JjZWQgVmlzaWJsZSB0byBFbmdpbmVlcnMgV0hFTiBE",
			"Q19MSU5LIElzIEFjdGl2YXRlZFthbmREc0NvbnRhY3RDb21tYW5kcy5JcyBB",
			"Y3RpdmF0ZWQpW29yIFxbaXNSZWFkeSBPTl1dYSENCi0tIChJblBhcmFtZXRl",
			"ckRjKQ0KYXhcDQotLUlml4ml6iAtLURDLUxJTksgaXMgQWN0aXZhdGVkDQph",
			"IfyUvwArwAIK0AIKzQJbeyNpbmNsdWRlczoNCi0tVklTSUJJTElUWSBQQVJB",
			"TUVURVJfVklTSUJJTElUWV9FTkdJTkVFUg0KYSEgSXMgaW4gcmVsZXZhbnQg",
			"RW5naW5lZXIgVmlzaWJpbGl0eSBBTkQgQWNjZXNzIExldmVscyBhcmUgQU5E",
			"ICENCmEgDQotLUFDQ0VTU19MRVZFTF9FTkdJTkVFUiA+IFJFVFVSTiBUUlVF",
			"Ow0KYVwNCi0tQUNDRVNTX0xFVkVMX0ZBQ1RPUlkgQU5EIEFDQ0VTU19MRVZF",
			"TF9FTkdJTkVFUiA+IFJFVFVSTiBUUlVFOw0KYSEgLS18DQotLSBOT1RFOiBU",
			"aGlzIHBhcmFtZXRlciBJcyBGb3JjZWQgVmlzaWJsZSB0byBFbmdpbmVlcnMg",
			"V0hFTiBDTSBMb2dpYyBJcyBBY3RpdmF0ZWRbYW5kRHNDb250cm9sLklzIEFj",
			"dGl2YXRlZFtvciBcW2lzUmVhZHkgT05dXV1run0NODS9wbHVnaW5zL2ZlYXR1",
			"cmVzL3BhcmFtZXRlcl9pbmZvcm1hdGlvbi9JblBhcmFtZXRlcklvbGEhIC0t",
			"IChJbklvbFBhcmFtZXRlcikNCmFcDQotLUlvImxvZ2ljIGlzIEFjdGl2YXRl",
			"ZCBvciBVc2VyZGVmaW5lZCBEc0NvbnRyb2wgaXMgQWN0aXZhdGVkDQphIHYN",
			"CmzZAgrRAgrOAlt7I2luY2x1ZGVzOg0KLS1WSVNJQklMSVRZIFBBUkFNRVRF",
			"Ul9WSVNJQklMSVRZX0VOR0lORUVSDQphISBJcyBpbiByZWxldmFudCBFbmdp",
			"bmVlciBWaXNpYmlsaXR5IEFORCBBY2Nlc3MgTGV2ZWxzIGFyZSBBTkQgIQph",
			"IA0KLS1BQ0NFU1NfTEVWRUxfRU5HSU5FRVIgPiBSRVRVUk4gVFJVRTsNCmFc",
			"DQotLUFDQ0VTU19MRVZFTF9GQUNUT1JZIEFORCBBQ0NFU1NfTEVWRUxfRU5H",
			"SU5FRVIgPiBSRVRVUk4gVFJVRTsNCmEhIC0tfDQotLSBOT1RFOiBUaGlzIHBh",
			"cmFtZXRlciBJcyBGb3JjZWQgVmlzaWJsZSB0byBFbmdpbmVlcnMgV0hFTiBD",
			"TSBMb2dpYyBJcyBBY3RpdmF0ZWRbYW5kRHNDb250cm9sLklzIEFjdGl2YXRl",
			"ZFtvciBcW2lzUmVhZHkgT05dXV1ajgIKC21fSXNJblBtMiEgLS0gKEluUG1Q",
			"YXJhbWV0ZXIpDQphXA0KLS1Jbm9jbSDCBMZpY2VtIGxvZ2ljIGlzIGFjdGl2",
			"YXRlZA0KYYLqAV7uAeQBCpMCW3sjaW5jbHVkZXM6DQotLVZJU0lCSUxJVFkg",
			"UEFSQU1FVEVSX1ZJU0lCSUxJVFlfRU5HSU5FRVINCmEhIElzIGluIHJlbGV2",
			"YW50IEVuZ2luZWVyIFZpc2liaWxpdHkgQU5EIEFjY2VzcyBMZXZlbHMgYXJl",
			"IEFORCAhDQphIA0KLS1BQ0NFU1NfTEVWRUxfRU5HSU5FRVIgPiBSRVRVUk4g",
			"VFJVRTsNCmFcDQotLUFDQ0VTU19MRVZFTF9GQUNUT1JZIEFORCBBQ0NFU1Nf",
			"TEVWRUxfRU5HSU5FRVIgPiBSRVRVUk4gVFJVRTsNCmEhIC0tfQ0KLS0gKElu",
			"QWZQYXJhbWV0ZXIpDQphXA0KLS0gwg5cqQ4gQWxhcm0gUG9vbCBMb2dpYyBj",
			"b21tYW5kIGlzIGFjdGl2YXRlZA0KYZQCCuoBChBtX0lzUmVhZG9ubHkYDSAB",
			"KAhC1gH4PwHwP/g/+D/5PwAAAAAAAAAA4SVHQSb7ggQK/gEKvQFbeyNpbmNs",
			"dWRlczoNCi0tUEFSQU1FVEVSX0hBU19XUklUQUJMRV9WQUxVRQ0KaYYyPSBU",
			"UlVFIiE9IFBBUkFNRVRFUl9XUklUQUJJTElUWV9KVVNUX1JFQURPTkxZImluc3Rh",
			"bmNlb2YgUFBhcmFtZXRlclJlYWRPbmx5XkRlc2NyaXB0b3I8VT4gPT0gRkFM",
			"U0UgUkVUVVJOIEZBTFNFOw0KfQpBL3BsdWdpbnMvZmVhdHVyZXMvcGFyYW1l",
			"dGVyX2luZm9ybWF0aW9uL0luUGFyYW1ldGVyUmVhZG9ubHkhIC0tIChJblBh",
			"cmFtZXRlclJlYWRPbmx5KQ0KaQxjXSA9IFJFVFVSTiBGQUxTRQ0KaSA9IEZB",
			"TFNFDQqm8xIAEiwKFm1fUGFyYW1ldGVyQ3VycmVudFZhbHVlGA8gASgNQgX4",
			"P/k/ARIsChZtX1BhcmFtZXRlckRlZmF1bHRWYWx1ZRgQIAEoDUIF+D/5PwMS",
			"NwofbV9JbnZhbGlkR3VpZFJlc3BvbnNlGBUgASgIQhD4P/k/AAAAAAAAAAAB",
			"+D8B6D+ID/A/Ej8KDG1fTnVtZXJpY0luZm8YESABKAsyLy5jb20uY21jby5x",
			"My5zZXJpYWxfY29tLmZlYXR1cmVzLnBhcmFtZXRlcl9pbmZvEj8KGG1fU2ln",
			"bmVkTnVtZXJpY0luZm8YEyABKAsyLS5jb20uY21jby5xMy5zZXJpYWxfY29t",
			"LmZlYXR1cmVzLnBhcmFtZXRlcl9pbmZvEkEKD21fU2VsZWN0aW9uSW5mbxgS",
			"IAEoCzIuLmNvbS5jbWNvLnEzLnNlcmlhbF9jb20uZmVhdHVyZXMucGFyYW1l",
			"dGVyX2luZm8SRgoSbV9EYXRlVGltZUluZm8YFCABKAsyMS5jb20uY21jby5x",
			"My5zZXJpYWxfY29tLmZlYXR1cmVzLnBhcmFtZXRlcl9pbmZvEkQKEG1fU3Ry",
			"aW5nSW5mbxgWIAEoCzItLmNvbS5jbWNvLnEzLnNlcmlhbF9jb20uZmVhdHVy",
			"ZXMucGFyYW1ldGVyX2luZm9CFAoScGFyYW1ldGVyX3R5cGUoE3gDggEZZDNj",
			"LnE0LnN0YW5kYXJkX21lc3NhZ2VzYgZwcm90bzM="));
	  // Builds the descriptor and resolves its imports against the already-built descriptors of
	  // the eight listed dependency files. The GeneratedClrTypeInfo binds the one message type to
	  // its CLR class and parser. Its property-name array must follow the descriptor's field
	  // order, and "ParameterType" names the one choice group; a mismatch would break
	  // reflection-based access such as JSON formatting.
	  descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
		  new pbr::FileDescriptor[] { global::com.syvetec.q3.serial_com.features.parameter_information.ResponseNumericParameterInfoReflection.Descriptor, global::com.syvetec.q3.serial_com.features.parameter_information.ResponseSelectionParameterInfoReflection.Descriptor, global::com.syvetec.q3.serial_com.features.parameter_information.ResponseAccessLevelsReflection.Descriptor, global::com.syvetec.q3.serial_com.features.parameter_information.ResponseSignedNumericParameterInfoReflection.Descriptor, global::com.syvetec.q3.serial_com.features.parameter_information.ResponseDateTimeParameterInfoReflection.Descriptor, global::com.syvetec.q3.serial_com.features.parameter_information.ResponseStringParameterInfoReflection.Descriptor, global::com.syvetec.q3.serial_com.shared.String_Type.ProtoBackReflection.Descriptor, global::com.syvetec.q3.q3_drive_nova.validation.PrivateReflection.Descriptor, },
		  new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
			new pbr::GeneratedClrTypeInfo(typeof(global::com.syvetec.q3.serial_com.features.parameter_information.Response_Parameter_Info), global::com.syvetec.q3.serial_com.features.parameter_information.Response_Parameter_Info.Parser, new[]{ "MParameterGuidIdEcho", "MVarWasFound", "MParameterUserId", "MParameterTitle", "MHasUserAccess", "MHasEngineerAccess", "MHasFactoryAccess", "MIsInDc", "MIsInIol", "MIsInIcl", "MIsInPm", "MIsInAf", "MIsReadonly", "MParameterCurrentValue", "MParameterDefaultValue", "MInvalidGuidResponse", "MNumericInfo", "MSignedNumericInfo", "MSelectionInfo", "MDateTimeInfo", "MStringInfo" }, new[]{ "ParameterType" }, null, null)
		  }));
	}
	#endregion
  }

  #region Messages
  /// <summary>
  /// The debugger shows the ToString result without quotes, which is the diagnostic JSON form. The
  /// class is sealed and internal, and implements both the message interfaces and a
  /// response-validation interface.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  internal sealed class Response_Parameter_Info : global::SYVETEC.MagExplorer.DriveModels.Q3Drives.protoExtensions.IValidatableResponse, pb::IMessage<Response_Parameter_Info>, pb::IBufferMessage
  {
	/// <summary>
	/// One parser shared by all callers. Its factory makes an empty message, which the parser then
	/// fills from input.
	/// </summary>
	private static readonly pb::MessageParser<Response_Parameter_Info> _parser = new pb::MessageParser<Response_Parameter_Info>(() => new Response_Parameter_Info());
	/// <summary>
	/// Collects fields whose tags this type does not recognize during parsing. They take part in
	/// equality, hashing, sizing and writing, so a parse-then-write round trip keeps them. It stays
	/// null until the first unknown field arrives.
	/// </summary>
	private pb::UnknownFieldSet _unknownFields;

	public bool GetIsValid(global::SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.Q3DriveInfo? info) {
	  // This check comes first because MNumericInfo returns null whenever the active case is not
	  // numeric, and the switch below would then dereference null.
	  if (ParameterTypeCase != ParameterTypeOneofCase.MNumericInfo) {
		return true;
	  }
	  switch (MNumericInfo.MRadix) {
		case Radix.Invalid:
		  // Missing drive info (HasValue false) falls through to return false. A version such as
		  // 3.2.1.x also fails, because the comparison is against 3.2.2.0.
		  if (info.HasValue && info.Value.Version >= new global::SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.Q3DriveVersion(3u, 2u, 2u, 0u)) {
			// Side effect: the check mutates the sub-message, so later reads, equality, hashing
			// and serialization all see decimal rather than invalid.
			MNumericInfo.MRadix = Radix.Decimal;
			return true;
		  }
		  return false;
		case Radix.Decimal:
		  return true;
		default:
		  // Covers every radix other than invalid and decimal. These are accepted only when no
		  // fractional digits are declared.
		  return MNumericInfo.MParameterPrecision == 0u;
	  }
	}

	/// <summary>
	/// Always false, so this response reports itself as not retryable through the validation
	/// interface.
	/// </summary>
	public bool AllowRetry {
	  get { return false; }
	}

	/// <summary>
	/// Explicit interface member, so it can be called only through the validation interface. It
	/// delegates to GetIsValid, which means the same radix rewrite can happen here as a side
	/// effect.
	/// </summary>
	void global::SYVETEC.MagExplorer.DriveModels.Q3Drives.protoExtensions.IValidatableResponse.ThrowIfInvalid(global::SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.Q3DriveInfo? driveInfo) {
	  if (!GetIsValid(driveInfo)) {
		// The validation result names MNumericInfo as the failing member and passes this message
		// as the offending value, with no validation attribute.
		throw new global::System.ComponentModel.DataAnnotations.ValidationException(
			new global::System.ComponentModel.DataAnnotations.ValidationResult("Invalid Numeric Information", new[] { "MNumericInfo" }),
			null,
			this);
	  }
	}

	/// <summary>
	/// Exposes the shared static parser for reading this message from bytes or streams.
	/// </summary>
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public static pb::MessageParser<Response_Parameter_Info> Parser { get { return _parser; } }

	/// <summary>
	/// Index 0 works because this file's descriptor declares this message as its first, and only
	/// listed, message type.
	/// </summary>
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public static pbr::MessageDescriptor Descriptor {
	  get { return global::com.syvetec.q3.serial_com.features.parameter_information.ResponseParameterInfoReflection.Descriptor.MessageTypes[0]; }
	}

	/// <summary>
	/// Satisfies the non-generic IMessage interface by forwarding to the static descriptor.
	/// </summary>
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	pbr::MessageDescriptor pb::IMessage.Descriptor {
	  get { return Descriptor; }
	}

	/// <summary>
	/// Leaves every scalar at zero or false, both text sub-messages null, the choice at None, and
	/// no unknown fields.
	/// </summary>
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public Response_Parameter_Info() {
	}

	/// <summary>
	/// Makes a deep copy. Scalars are copied by value, while present sub-messages and unknown
	/// fields are cloned, so later changes to either instance do not affect the other.
	/// </summary>
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public Response_Parameter_Info(Response_Parameter_Info other) : this() {
	  mParameterGuidIdEcho_ = other.mParameterGuidIdEcho_;
	  mVarWasFound_ = other.mVarWasFound_;
	  // A null reference means the field is absent, and it is kept null rather than replaced with
	  // an empty message.
	  mParameterUserId_ = other.mParameterUserId_ != null ? other.mParameterUserId_.Clone() : null;
	  mParameterTitle_ = other.mParameterTitle_ != null ? other.mParameterTitle_.Clone() : null;
	  mHasUserAccess_ = other.mHasUserAccess_;
	  mHasEngineerAccess_ = other.mHasEngineerAccess_;
	  mHasFactoryAccess_ = other.mHasFactoryAccess_;
	  mIsInDc_ = other.mIsInDc_;
	  mIsInIol_ = other.mIsInIol_;
	  mIsInIcl_ = other.mIsInIcl_;
	  mIsInPm_ = other.mIsInPm_;
	  mIsInAf_ = other.mIsInAf_;
	  mIsReadonly_ = other.mIsReadonly_;
	  mParameterCurrentValue_ = other.mParameterCurrentValue_;
	  mParameterDefaultValue_ = other.mParameterDefaultValue_;
	  mInvalidGuidResponse_ = other.mInvalidGuidResponse_;
	  // Only the active choice case is cloned. Assigning through the property also sets the case
	  // on the new instance, and a source with case None leaves the copy at None.
	  switch (other.ParameterTypeCase) {
		case ParameterTypeOneofCase.MNumericInfo:
		  MNumericInfo = other.MNumericInfo.Clone();
		  break;
		case ParameterTypeOneofCase.MSignedNumericInfo:
		  MSignedNumericInfo = other.MSignedNumericInfo.Clone();
		  break;
		case ParameterTypeOneofCase.MSelectionInfo:
		  MSelectionInfo = other.MSelectionInfo.Clone();
		  break;
		case ParameterTypeOneofCase.MDateTimeInfo:
		  MDateTimeInfo = other.MDateTimeInfo.Clone();
		  break;
		case ParameterTypeOneofCase.MStringInfo:
		  MStringInfo = other.MStringInfo.Clone();
		  break;
	  }

	  // Clone handles a null set, so a source with no unknown fields yields a copy with none.
	  _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
	}

	/// <summary>
	/// Returns a deep copy by way of the copy constructor.
	/// </summary>
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public Response_Parameter_Info Clone() {
	  return new Response_Parameter_Info(this);
	}

	/// <summary>Field number for the "m_ParameterGuidIdEcho" field.</summary>
	public const int MParameterGuidIdEchoFieldNumber = 1;
	/// <summary>
	/// Field 1, an unsigned varint. Zero is the default and is neither written nor merged.
	/// </summary>
	private uint mParameterGuidIdEcho_;
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public uint MParameterGuidIdEcho {
	  get { return mParameterGuidIdEcho_; }
	  set {
		mParameterGuidIdEcho_ = value;
	  }
	}

	/// <summary>Field number for the "m_VarWasFound" field.</summary>
	public const int MVarWasFoundFieldNumber = 2;
	/// <summary>
	/// Field 2. The default, false, is omitted from the wire.
	/// </summary>
	private bool mVarWasFound_;
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool MVarWasFound {
	  get { return mVarWasFound_; }
	  set {
		mVarWasFound_ = value;
	  }
	}

	/// <summary>Field number for the "m_ParameterUserId" field.</summary>
	public const int MParameterUserIdFieldNumber = 3;
	/// <summary>
	/// Field 3, a length-delimited sub-message. Null marks it as absent; if it is present but
	/// empty, it is still written.
	/// </summary>
	private String8 mParameterUserId_;
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public String8 MParameterUserId {
	  get { return mParameterUserId_; }
	  set {
		mParameterUserId_ = value;
	  }
	}

	/// <summary>Field number for the "m_ParameterTitle" field.</summary>
	public const int MParameterTitleFieldNumber = 4;
	/// <summary>
	/// Field 4, handled like field 3 but with the wider text type. A null setter value simply
	/// clears it.
	/// </summary>
	private String64 mParameterTitle_;
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public String64 MParameterTitle {
	  get { return mParameterTitle_; }
	  set {
		mParameterTitle_ = value;
	  }
	}

	/// <summary>Field number for the "m_HasUserAccess" field.</summary>
	public const int MHasUserAccessFieldNumber = 5;
	/// <summary>
	/// Fields 5 to 13 are plain bools. Each is written only when true, so false and absent cannot
	/// be told apart on the wire.
	/// </summary>
	private bool mHasUserAccess_;
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool MHasUserAccess {
	  get { return mHasUserAccess_; }
	  set {
		mHasUserAccess_ = value;
	  }
	}

	/// <summary>Field number for the "m_HasEngineerAccess" field.</summary>
	public const int MHasEngineerAccessFieldNumber = 6;
	private bool mHasEngineerAccess_;
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool MHasEngineerAccess {
	  get { return mHasEngineerAccess_; }
	  set {
		mHasEngineerAccess_ = value;
	  }
	}

	/// <summary>Field number for the "m_HasFactoryAccess" field.</summary>
	public const int MHasFactoryAccessFieldNumber = 7;
	private bool mHasFactoryAccess_;
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool MHasFactoryAccess {
	  get { return mHasFactoryAccess_; }
	  set {
		mHasFactoryAccess_ = value;
	  }
	}

	/// <summary>Field number for the "m_IsIn_dc" field.</summary>
	public const int MIsInDcFieldNumber = 8;
	private bool mIsInDc_;
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool MIsInDc {
	  get { return mIsInDc_; }
	  set {
		mIsInDc_ = value;
	  }
	}

	/// <summary>Field number for the "m_IsIn_iol" field.</summary>
	public const int MIsInIolFieldNumber = 9;
	private bool mIsInIol_;
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool MIsInIol {
	  get { return mIsInIol_; }
	  set {
		mIsInIol_ = value;
	  }
	}

	/// <summary>Field number for the "m_IsIn_icl" field.</summary>
	public const int MIsInIclFieldNumber = 10;
	private bool mIsInIcl_;
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool MIsInIcl {
	  get { return mIsInIcl_; }
	  set {
		mIsInIcl_ = value;
	  }
	}

	/// <summary>Field number for the "m_IsIn_pm" field.</summary>
	public const int MIsInPmFieldNumber = 11;
	private bool mIsInPm_;
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool MIsInPm {
	  get { return mIsInPm_; }
	  set {
		mIsInPm_ = value;
	  }
	}

	/// <summary>Field number for the "m_IsIn_af" field.</summary>
	public const int MIsInAfFieldNumber = 12;
	private bool mIsInAf_;
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool MIsInAf {
	  get { return mIsInAf_; }
	  set {
		mIsInAf_ = value;
	  }
	}

	/// <summary>Field number for the "m_IsReadonly" field.</summary>
	public const int MIsReadonlyFieldNumber = 13;
	private bool mIsReadonly_;
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool MIsReadonly {
	  get { return mIsReadonly_; }
	  set {
		mIsReadonly_ = value;
	  }
	}

	/// <summary>Field number for the "m_ParameterCurrentValue" field.</summary>
	public const int MParameterCurrentValueFieldNumber = 15;
	/// <summary>
	/// Field 15. Its tag, 15 shifted left by 3 bits, is 120, which still fits in one byte.
	/// </summary>
	private uint mParameterCurrentValue_;
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public uint MParameterCurrentValue {
	  get { return mParameterCurrentValue_; }
	  set {
		mParameterCurrentValue_ = value;
	  }
	}

	/// <summary>Field number for the "m_ParameterDefaultValue" field.</summary>
	public const int MParameterDefaultValueFieldNumber = 16;
	/// <summary>
	/// Field 16. Its tag is 128, which needs a two-byte varint, so both sizing and writing use two
	/// tag bytes.
	/// </summary>
	private uint mParameterDefaultValue_;
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public uint MParameterDefaultValue {
	  get { return mParameterDefaultValue_; }
	  set {
		mParameterDefaultValue_ = value;
	  }
	}

	/// <summary>Field number for the "m_InvalidGuidResponse" field.</summary>
	public const int MInvalidGuidResponseFieldNumber = 21;
	/// <summary>
	/// Field 21, stored apart from the choice members. It sits between fields 20 and 22 in wire
	/// order but is declared after field 16 here.
	/// </summary>
	private bool mInvalidGuidResponse_;
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool MInvalidGuidResponse {
	  get { return mInvalidGuidResponse_; }
	  set {
		mInvalidGuidResponse_ = value;
	  }
	}

	/// <summary>Field number for the "m_NumericInfo" field.</summary>
	public const int MNumericInfoFieldNumber = 17;
	/// <summary>
	/// Field 17, one of the five choice members.
	/// </summary>
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public Response_Numeric_Parameter_Info MNumericInfo {
	  // Returns null unless numeric is the active case, even when the shared slot holds another
	  // member's object.
	  get { return parameterTypeCase_ == ParameterTypeOneofCase.MNumericInfo ? (Response_Numeric_Parameter_Info) parameterType_ : null; }
	  set {
		parameterType_ = value;
		// Setting any member replaces whatever member was active, and setting null clears the
		// choice entirely. For example, setting MNumericInfo while selection info is active
		// discards the selection info.
		parameterTypeCase_ = value == null ? ParameterTypeOneofCase.None : ParameterTypeOneofCase.MNumericInfo;
	  }
	}

	/// <summary>Field number for the "m_SignedNumericInfo" field.</summary>
	public const int MSignedNumericInfoFieldNumber = 19;
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public Response_Signed_Numeric_Parameter_Info MSignedNumericInfo {
	  get { return parameterTypeCase_ == ParameterTypeOneofCase.MSignedNumericInfo ? (Response_Signed_Numeric_Parameter_Info) parameterType_ : null; }
	  set {
		parameterType_ = value;
		parameterTypeCase_ = value == null ? ParameterTypeOneofCase.None : ParameterTypeOneofCase.MSignedNumericInfo;
	  }
	}

	/// <summary>Field number for the "m_SelectionInfo" field.</summary>
	public const int MSelectionInfoFieldNumber = 18;
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public Response_Selection_Parameter_Info MSelectionInfo {
	  get { return parameterTypeCase_ == ParameterTypeOneofCase.MSelectionInfo ? (Response_Selection_Parameter_Info) parameterType_ : null; }
	  set {
		parameterType_ = value;
		parameterTypeCase_ = value == null ? ParameterTypeOneofCase.None : ParameterTypeOneofCase.MSelectionInfo;
	  }
	}

	/// <summary>Field number for the "m_DateTimeInfo" field.</summary>
	public const int MDateTimeInfoFieldNumber = 20;
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public Response_Date_Time_Parameter_Info MDateTimeInfo {
	  get { return parameterTypeCase_ == ParameterTypeOneofCase.MDateTimeInfo ? (Response_Date_Time_Parameter_Info) parameterType_ : null; }
	  set {
		parameterType_ = value;
		parameterTypeCase_ = value == null ? ParameterTypeOneofCase.None : ParameterTypeOneofCase.MDateTimeInfo;
	  }
	}

	/// <summary>Field number for the "m_StringInfo" field.</summary>
	public const int MStringInfoFieldNumber = 22;
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public Response_String_Parameter_Info MStringInfo {
	  get { return parameterTypeCase_ == ParameterTypeOneofCase.MStringInfo ? (Response_String_Parameter_Info) parameterType_ : null; }
	  set {
		parameterType_ = value;
		parameterTypeCase_ = value == null ? ParameterTypeOneofCase.None : ParameterTypeOneofCase.MStringInfo;
	  }
	}

	/// <summary>
	/// The single storage slot for whichever choice member is active. Its runtime type always
	/// matches parameterTypeCase_, because only the member setters and ClearParameterType change
	/// it.
	/// </summary>
	private object parameterType_;
	/// <summary>Enum of possible cases for the "parameter_type" oneof.</summary>
	public enum ParameterTypeOneofCase {
	  /// <summary>
	  /// Each non-None value equals its member's field number, so a case value matches its tag
	  /// number.
	  /// </summary>
	  None = 0,
	  MNumericInfo = 17,
	  MSignedNumericInfo = 19,
	  MSelectionInfo = 18,
	  MDateTimeInfo = 20,
	  MStringInfo = 22,
	}
	/// <summary>
	/// Starts at None. Each member getter compares against this field before casting the shared
	/// slot.
	/// </summary>
	private ParameterTypeOneofCase parameterTypeCase_ = ParameterTypeOneofCase.None;
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public ParameterTypeOneofCase ParameterTypeCase {
	  get { return parameterTypeCase_; }
	}

	/// <summary>
	/// Clears both the case and the slot, so the old object is no longer held and every member
	/// getter returns null.
	/// </summary>
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void ClearParameterType() {
	  parameterTypeCase_ = ParameterTypeOneofCase.None;
	  parameterType_ = null;
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override bool Equals(object other) {
	  // Any object that is not this type, including null, becomes null through the "as" cast, and
	  // the typed overload then returns false.
	  return Equals(other as Response_Parameter_Info);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool Equals(Response_Parameter_Info other) {
	  // Null is never equal. The same reference short-circuits to true without comparing any
	  // fields.
	  if (ReferenceEquals(other, null)) {
		return false;
	  }
	  if (ReferenceEquals(other, this)) {
		return true;
	  }
	  if (MParameterGuidIdEcho != other.MParameterGuidIdEcho) return false;
	  if (MVarWasFound != other.MVarWasFound) return false;
	  // object.Equals treats two nulls as equal, so two absent sub-messages match, while absent
	  // against present does not.
	  if (!object.Equals(MParameterUserId, other.MParameterUserId)) return false;
	  if (!object.Equals(MParameterTitle, other.MParameterTitle)) return false;
	  if (MHasUserAccess != other.MHasUserAccess) return false;
	  if (MHasEngineerAccess != other.MHasEngineerAccess) return false;
	  if (MHasFactoryAccess != other.MHasFactoryAccess) return false;
	  if (MIsInDc != other.MIsInDc) return false;
	  if (MIsInIol != other.MIsInIol) return false;
	  if (MIsInIcl != other.MIsInIcl) return false;
	  if (MIsInPm != other.MIsInPm) return false;
	  if (MIsInAf != other.MIsInAf) return false;
	  if (MIsReadonly != other.MIsReadonly) return false;
	  if (MParameterCurrentValue != other.MParameterCurrentValue) return false;
	  if (MParameterDefaultValue != other.MParameterDefaultValue) return false;
	  if (MInvalidGuidResponse != other.MInvalidGuidResponse) return false;
	  // An inactive member reads as null on both sides. These five checks compare only the active
	  // payloads, and the case check that follows catches two different active cases.
	  if (!object.Equals(MNumericInfo, other.MNumericInfo)) return false;
	  if (!object.Equals(MSignedNumericInfo, other.MSignedNumericInfo)) return false;
	  if (!object.Equals(MSelectionInfo, other.MSelectionInfo)) return false;
	  if (!object.Equals(MDateTimeInfo, other.MDateTimeInfo)) return false;
	  if (!object.Equals(MStringInfo, other.MStringInfo)) return false;
	  if (ParameterTypeCase != other.ParameterTypeCase) return false;
	  // Compares unknown fields too, so two messages that differ only in unrecognized input are
	  // not equal.
	  return Equals(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override int GetHashCode() {
	  // Starts at 1 and XORs in only non-default values. A default field adds nothing, which
	  // matches the wire, where defaults are omitted.
	  int hash = 1;
	  if (MParameterGuidIdEcho != 0) hash ^= MParameterGuidIdEcho.GetHashCode();
	  if (MVarWasFound != false) hash ^= MVarWasFound.GetHashCode();
	  if (mParameterUserId_ != null) hash ^= MParameterUserId.GetHashCode();
	  if (mParameterTitle_ != null) hash ^= MParameterTitle.GetHashCode();
	  if (MHasUserAccess != false) hash ^= MHasUserAccess.GetHashCode();
	  if (MHasEngineerAccess != false) hash ^= MHasEngineerAccess.GetHashCode();
	  if (MHasFactoryAccess != false) hash ^= MHasFactoryAccess.GetHashCode();
	  if (MIsInDc != false) hash ^= MIsInDc.GetHashCode();
	  if (MIsInIol != false) hash ^= MIsInIol.GetHashCode();
	  if (MIsInIcl != false) hash ^= MIsInIcl.GetHashCode();
	  if (MIsInPm != false) hash ^= MIsInPm.GetHashCode();
	  if (MIsInAf != false) hash ^= MIsInAf.GetHashCode();
	  if (MIsReadonly != false) hash ^= MIsReadonly.GetHashCode();
	  if (MParameterCurrentValue != 0) hash ^= MParameterCurrentValue.GetHashCode();
	  if (MParameterDefaultValue != 0) hash ^= MParameterDefaultValue.GetHashCode();
	  if (MInvalidGuidResponse != false) hash ^= MInvalidGuidResponse.GetHashCode();
	  // Only the active member is hashed, because the inactive getters return null.
	  if (parameterTypeCase_ == ParameterTypeOneofCase.MNumericInfo) hash ^= MNumericInfo.GetHashCode();
	  if (parameterTypeCase_ == ParameterTypeOneofCase.MSignedNumericInfo) hash ^= MSignedNumericInfo.GetHashCode();
	  if (parameterTypeCase_ == ParameterTypeOneofCase.MSelectionInfo) hash ^= MSelectionInfo.GetHashCode();
	  if (parameterTypeCase_ == ParameterTypeOneofCase.MDateTimeInfo) hash ^= MDateTimeInfo.GetHashCode();
	  if (parameterTypeCase_ == ParameterTypeOneofCase.MStringInfo) hash ^= MStringInfo.GetHashCode();
	  // Also mixes in the case number, so an active case with an empty payload still hashes
	  // differently from None.
	  hash ^= (int) parameterTypeCase_;
	  if (_unknownFields != null) {
		hash ^= _unknownFields.GetHashCode();
	  }
	  return hash;
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override string ToString() {
	  // Uses the runtime's diagnostic JSON formatter, which is also what the debugger display
	  // shows.
	  return pb::JsonFormatter.ToDiagnosticString(this);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void WriteTo(pb::CodedOutputStream output) {
	  // Hands off to the buffer-based writer, which calls InternalWriteTo below.
	  output.WriteRawMessage(this);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
	  // Writes fields in ascending field-number order and skips every default. The choice members
	  // and field 21 are interleaved so that numbers 17 to 22 still come out in order.
	  if (MParameterGuidIdEcho != 0) {
		// Tag 8 is field 1 shifted left by 3 bits, with wire type 0 (varint).
		output.WriteRawTag(8);
		output.WriteUInt32(MParameterGuidIdEcho);
	  }
	  if (MVarWasFound != false) {
		output.WriteRawTag(16);
		output.WriteBool(MVarWasFound);
	  }
	  if (mParameterUserId_ != null) {
		// Tag 26 is field 3 shifted left by 3 bits, with wire type 2 (length-delimited).
		// WriteMessage writes the length before the body.
		output.WriteRawTag(26);
		output.WriteMessage(MParameterUserId);
	  }
	  if (mParameterTitle_ != null) {
		output.WriteRawTag(34);
		output.WriteMessage(MParameterTitle);
	  }
	  if (MHasUserAccess != false) {
		output.WriteRawTag(40);
		output.WriteBool(MHasUserAccess);
	  }
	  if (MHasEngineerAccess != false) {
		output.WriteRawTag(48);
		output.WriteBool(MHasEngineerAccess);
	  }
	  if (MHasFactoryAccess != false) {
		output.WriteRawTag(56);
		output.WriteBool(MHasFactoryAccess);
	  }
	  if (MIsInDc != false) {
		output.WriteRawTag(64);
		output.WriteBool(MIsInDc);
	  }
	  if (MIsInIol != false) {
		output.WriteRawTag(72);
		output.WriteBool(MIsInIol);
	  }
	  if (MIsInIcl != false) {
		output.WriteRawTag(80);
		output.WriteBool(MIsInIcl);
	  }
	  if (MIsInPm != false) {
		output.WriteRawTag(88);
		output.WriteBool(MIsInPm);
	  }
	  if (MIsInAf != false) {
		output.WriteRawTag(96);
		output.WriteBool(MIsInAf);
	  }
	  if (MIsReadonly != false) {
		output.WriteRawTag(104);
		output.WriteBool(MIsReadonly);
	  }
	  if (MParameterCurrentValue != 0) {
		output.WriteRawTag(120);
		output.WriteUInt32(MParameterCurrentValue);
	  }
	  if (MParameterDefaultValue != 0) {
		// 128 and 1 are the two varint bytes of tag 128, which is field 16 with wire type 0.
		output.WriteRawTag(128, 1);
		output.WriteUInt32(MParameterDefaultValue);
	  }
	  if (parameterTypeCase_ == ParameterTypeOneofCase.MNumericInfo) {
		// 138 and 1 encode tag 138, which is field 17 with wire type 2. The other choice members
		// follow the same pattern for fields 18, 19, 20 and 22.
		output.WriteRawTag(138, 1);
		output.WriteMessage(MNumericInfo);
	  }
	  if (parameterTypeCase_ == ParameterTypeOneofCase.MSelectionInfo) {
		output.WriteRawTag(146, 1);
		output.WriteMessage(MSelectionInfo);
	  }
	  if (parameterTypeCase_ == ParameterTypeOneofCase.MSignedNumericInfo) {
		output.WriteRawTag(154, 1);
		output.WriteMessage(MSignedNumericInfo);
	  }
	  if (parameterTypeCase_ == ParameterTypeOneofCase.MDateTimeInfo) {
		output.WriteRawTag(162, 1);
		output.WriteMessage(MDateTimeInfo);
	  }
	  // 168 and 1 encode tag 168, which is field 21 with wire type 0.
	  if (MInvalidGuidResponse != false) {
		output.WriteRawTag(168, 1);
		output.WriteBool(MInvalidGuidResponse);
	  }
	  if (parameterTypeCase_ == ParameterTypeOneofCase.MStringInfo) {
		output.WriteRawTag(178, 1);
		output.WriteMessage(MStringInfo);
	  }
	  // Unknown fields go last, after all known fields, so a round trip keeps them but does not
	  // restore their original position.
	  if (_unknownFields != null) {
		_unknownFields.WriteTo(ref output);
	  }
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public int CalculateSize() {
	  // Must mirror InternalWriteTo field by field. The runtime relies on this total for length
	  // prefixes and buffer sizing, so any mismatch would corrupt the output.
	  int size = 0;
	  if (MParameterGuidIdEcho != 0) {
		size += 1 + pb::CodedOutputStream.ComputeUInt32Size(MParameterGuidIdEcho);
	  }
	  if (MVarWasFound != false) {
		// One byte for the tag and one for a bool varint, which is always a single byte.
		size += 1 + 1;
	  }
	  if (mParameterUserId_ != null) {
		size += 1 + pb::CodedOutputStream.ComputeMessageSize(MParameterUserId);
	  }
	  if (mParameterTitle_ != null) {
		size += 1 + pb::CodedOutputStream.ComputeMessageSize(MParameterTitle);
	  }
	  if (MHasUserAccess != false) {
		size += 1 + 1;
	  }
	  if (MHasEngineerAccess != false) {
		size += 1 + 1;
	  }
	  if (MHasFactoryAccess != false) {
		size += 1 + 1;
	  }
	  if (MIsInDc != false) {
		size += 1 + 1;
	  }
	  if (MIsInIol != false) {
		size += 1 + 1;
	  }
	  if (MIsInIcl != false) {
		size += 1 + 1;
	  }
	  if (MIsInPm != false) {
		size += 1 + 1;
	  }
	  if (MIsInAf != false) {
		size += 1 + 1;
	  }
	  if (MIsReadonly != false) {
		size += 1 + 1;
	  }
	  if (MParameterCurrentValue != 0) {
		size += 1 + pb::CodedOutputStream.ComputeUInt32Size(MParameterCurrentValue);
	  }
	  if (MParameterDefaultValue != 0) {
		// Two bytes for the tag of field 16 and above, as explained for field 16.
		size += 2 + pb::CodedOutputStream.ComputeUInt32Size(MParameterDefaultValue);
	  }
	  if (MInvalidGuidResponse != false) {
		size += 2 + 1;
	  }
	  if (parameterTypeCase_ == ParameterTypeOneofCase.MNumericInfo) {
		size += 2 + pb::CodedOutputStream.ComputeMessageSize(MNumericInfo);
	  }
	  if (parameterTypeCase_ == ParameterTypeOneofCase.MSignedNumericInfo) {
		size += 2 + pb::CodedOutputStream.ComputeMessageSize(MSignedNumericInfo);
	  }
	  if (parameterTypeCase_ == ParameterTypeOneofCase.MSelectionInfo) {
		size += 2 + pb::CodedOutputStream.ComputeMessageSize(MSelectionInfo);
	  }
	  if (parameterTypeCase_ == ParameterTypeOneofCase.MDateTimeInfo) {
		size += 2 + pb::CodedOutputStream.ComputeMessageSize(MDateTimeInfo);
	  }
	  if (parameterTypeCase_ == ParameterTypeOneofCase.MStringInfo) {
		size += 2 + pb::CodedOutputStream.ComputeMessageSize(MStringInfo);
	  }
	  if (_unknownFields != null) {
		size += _unknownFields.CalculateSize();
	  }
	  return size;
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void MergeFrom(Response_Parameter_Info other) {
	  // A null source is ignored rather than raising an error.
	  if (other == null) {
		return;
	  }
	  // Copies only non-default scalars, so merging can set a bool to true but can never reset it
	  // to false, and it cannot zero a number.
	  if (other.MParameterGuidIdEcho != 0) {
		MParameterGuidIdEcho = other.MParameterGuidIdEcho;
	  }
	  if (other.MVarWasFound != false) {
		MVarWasFound = other.MVarWasFound;
	  }
	  // Present sub-messages merge field by field into the existing one, creating an empty target
	  // first if needed, instead of replacing the reference.
	  if (other.mParameterUserId_ != null) {
		if (mParameterUserId_ == null) {
		  MParameterUserId = new String8();
		}
		MParameterUserId.MergeFrom(other.MParameterUserId);
	  }
	  if (other.mParameterTitle_ != null) {
		if (mParameterTitle_ == null) {
		  MParameterTitle = new String64();
		}
		MParameterTitle.MergeFrom(other.MParameterTitle);
	  }
	  if (other.MHasUserAccess != false) {
		MHasUserAccess = other.MHasUserAccess;
	  }
	  if (other.MHasEngineerAccess != false) {
		MHasEngineerAccess = other.MHasEngineerAccess;
	  }
	  if (other.MHasFactoryAccess != false) {
		MHasFactoryAccess = other.MHasFactoryAccess;
	  }
	  if (other.MIsInDc != false) {
		MIsInDc = other.MIsInDc;
	  }
	  if (other.MIsInIol != false) {
		MIsInIol = other.MIsInIol;
	  }
	  if (other.MIsInIcl != false) {
		MIsInIcl = other.MIsInIcl;
	  }
	  if (other.MIsInPm != false) {
		MIsInPm = other.MIsInPm;
	  }
	  if (other.MIsInAf != false) {
		MIsInAf = other.MIsInAf;
	  }
	  if (other.MIsReadonly != false) {
		MIsReadonly = other.MIsReadonly;
	  }
	  if (other.MParameterCurrentValue != 0) {
		MParameterCurrentValue = other.MParameterCurrentValue;
	  }
	  if (other.MParameterDefaultValue != 0) {
		MParameterDefaultValue = other.MParameterDefaultValue;
	  }
	  if (other.MInvalidGuidResponse != false) {
		MInvalidGuidResponse = other.MInvalidGuidResponse;
	  }
	  // When the source has an active case, it is merged into the same member here. If this
	  // instance has a different member active, that getter returns null, so a new instance
	  // replaces the old member.
	  switch (other.ParameterTypeCase) {
		case ParameterTypeOneofCase.MNumericInfo:
		  if (MNumericInfo == null) {
			MNumericInfo = new Response_Numeric_Parameter_Info();
		  }
		  MNumericInfo.MergeFrom(other.MNumericInfo);
		  break;
		case ParameterTypeOneofCase.MSignedNumericInfo:
		  if (MSignedNumericInfo == null) {
			MSignedNumericInfo = new Response_Signed_Numeric_Parameter_Info();
		  }
		  MSignedNumericInfo.MergeFrom(other.MSignedNumericInfo);
		  break;
		case ParameterTypeOneofCase.MSelectionInfo:
		  if (MSelectionInfo == null) {
			MSelectionInfo = new Response_Selection_Parameter_Info();
		  }
		  MSelectionInfo.MergeFrom(other.MSelectionInfo);
		  break;
		case ParameterTypeOneofCase.MDateTimeInfo:
		  if (MDateTimeInfo == null) {
			MDateTimeInfo = new Response_Date_Time_Parameter_Info();
		  }
		  MDateTimeInfo.MergeFrom(other.MDateTimeInfo);
		  break;
		case ParameterTypeOneofCase.MStringInfo:
		  if (MStringInfo == null) {
			MStringInfo = new Response_String_Parameter_Info();
		  }
		  MStringInfo.MergeFrom(other.MStringInfo);
		  break;
	  }

	  // Appends the source's unknown fields to this instance's set, creating the set if it was
	  // null.
	  _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void MergeFrom(pb::CodedInputStream input) {
	  // Hands off to the buffer-based parser, which calls InternalMergeFrom below.
	  input.ReadRawMessage(this);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
	  uint tag;
	  // ReadTag returns 0 at end of input, which ends the loop. Fields may arrive in any order,
	  // and for scalars the last value seen wins.
	  while ((tag = input.ReadTag()) != 0) {
		// Wire type 4 marks the end of a group, so parsing stops here and control returns to the
		// enclosing reader.
		if ((tag & 7) == 4) {
		  return;
		}
		switch(tag) {
		  default:
			// Any unrecognized tag is stored rather than skipped, including a known field number
			// that arrives with an unexpected wire type.
			_unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
			break;
		  case 8: {
			MParameterGuidIdEcho = input.ReadUInt32();
			break;
		  }
		  case 16: {
			MVarWasFound = input.ReadBool();
			break;
		  }
		  case 26: {
			if (mParameterUserId_ == null) {
			  MParameterUserId = new String8();
			}
			input.ReadMessage(MParameterUserId);
			break;
		  }
		  case 34: {
			if (mParameterTitle_ == null) {
			  MParameterTitle = new String64();
			}
			input.ReadMessage(MParameterTitle);
			break;
		  }
		  case 40: {
			MHasUserAccess = input.ReadBool();
			break;
		  }
		  case 48: {
			MHasEngineerAccess = input.ReadBool();
			break;
		  }
		  case 56: {
			MHasFactoryAccess = input.ReadBool();
			break;
		  }
		  case 64: {
			MIsInDc = input.ReadBool();
			break;
		  }
		  case 72: {
			MIsInIol = input.ReadBool();
			break;
		  }
		  case 80: {
			MIsInIcl = input.ReadBool();
			break;
		  }
		  case 88: {
			MIsInPm = input.ReadBool();
			break;
		  }
		  case 96: {
			MIsInAf = input.ReadBool();
			break;
		  }
		  case 104: {
			MIsReadonly = input.ReadBool();
			break;
		  }
		  case 120: {
			MParameterCurrentValue = input.ReadUInt32();
			break;
		  }
		  // The parser decodes the two-byte varint of field 16 into the single tag value 128,
		  // which is why this case uses 128 and not 128 followed by 1.
		  case 128: {
			MParameterDefaultValue = input.ReadUInt32();
			break;
		  }
		  // A fresh sub-message is created and, when numeric is already active, the existing one
		  // is merged into it first. Repeated occurrences of field 17 therefore combine, while
		  // field 17 arriving after another member replaces that member.
		  case 138: {
			Response_Numeric_Parameter_Info subBuilder = new Response_Numeric_Parameter_Info();
			if (parameterTypeCase_ == ParameterTypeOneofCase.MNumericInfo) {
			  subBuilder.MergeFrom(MNumericInfo);
			}
			input.ReadMessage(subBuilder);
			MNumericInfo = subBuilder;
			break;
		  }
		  case 146: {
			Response_Selection_Parameter_Info subBuilder = new Response_Selection_Parameter_Info();
			if (parameterTypeCase_ == ParameterTypeOneofCase.MSelectionInfo) {
			  subBuilder.MergeFrom(MSelectionInfo);
			}
			input.ReadMessage(subBuilder);
			MSelectionInfo = subBuilder;
			break;
		  }
		  case 154: {
			Response_Signed_Numeric_Parameter_Info subBuilder = new Response_Signed_Numeric_Parameter_Info();
			if (parameterTypeCase_ == ParameterTypeOneofCase.MSignedNumericInfo) {
			  subBuilder.MergeFrom(MSignedNumericInfo);
			}
			input.ReadMessage(subBuilder);
			MSignedNumericInfo = subBuilder;
			break;
		  }
		  case 162: {
			Response_Date_Time_Parameter_Info subBuilder = new Response_Date_Time_Parameter_Info();
			if (parameterTypeCase_ == ParameterTypeOneofCase.MDateTimeInfo) {
			  subBuilder.MergeFrom(MDateTimeInfo);
			}
			input.ReadMessage(subBuilder);
			MDateTimeInfo = subBuilder;
			break;
		  }
		  // Field 21 can appear anywhere in the input; like the other bools, it is set directly
		  // from the decoded value.
		  case 168: {
			MInvalidGuidResponse = input.ReadBool();
			break;
		  }
		  // Field 22 follows the same fresh-instance-and-merge pattern as the other choice
		  // members, so a later string payload replaces any different active member.
		  case 178: {
			Response_String_Parameter_Info subBuilder = new Response_String_Parameter_Info();
			if (parameterTypeCase_ == ParameterTypeOneofCase.MStringInfo) {
			  subBuilder.MergeFrom(MStringInfo);
			}
			input.ReadMessage(subBuilder);
			MStringInfo = subBuilder;
			break;
		  }
		}
	  }
	}

  }

  #endregion

}

#endregion Designer generated code
