/*
 * Holds the file descriptor for the parameter-information response messages, built once from an
 * embedded Base64 blob when the static Descriptor property is first read. The descriptor takes one
 * other file descriptor as its only dependency, and that descriptor is read while this one is
 * being built. It registers one enum, Radix, and six message types, each with its Parser and its
 * property names in field order. Response_Parameter_Info is the only one of the six that also
 * declares a oneof, exposed as ParameterType; by protobuf rules, at most one member of a oneof is
 * set at a time.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace com.syvetec.q3.serial_com.features.parameter_information {

  /// <summary>Holder for reflection information generated from Features/Parameter Information/Response_Parameter_Info.proto</summary>
  internal static class ResponseParameterInfoReflection {

    #region Descriptor
    /// <summary>File descriptor for Features/Parameter Information/Response_Parameter_Info.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Reading this property triggers the static constructor, so after the first access it
      // returns the built descriptor.
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Reading the dependency's Descriptor inside the array below runs that class's static
    /// constructor first, so the dependency is built before this file's descriptor is.
    /// </summary>
    static ResponseParameterInfoReflection() {
      // The strings are joined before decoding, so they must keep this order, with no characters
      // added or dropped, for the Base64 to decode to the same bytes.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CjxGZWF0dXJlcy9QYXJhbWV0ZXIgSW5mb3JtYXRpb24vUmVzcG9uc2VfUGFy",
            "YW1ldGVyX0luZm8ucHJvdG8SFVBhcmFtZXRlcl9JbmZvcm1hdGlvbhoQY21j",
            "b190eXBlcy5wcm90byKdBwoXUmVzcG9uc2VfUGFyYW1ldGVyX0luZm8SIAoY",
            "bV9wYXJhbWV0ZXJfZ3VpZF9pZF9lY2hvGAEgASgNEhcKD21fdmFyX3dhc19m",
            "b3VuZBgCIAEoCBIlChNtX3BhcmFtZXRlcl91c2VyX2lkGAMgASgLMgguU3Ry",
            "aW5nOBIkChFtX3BhcmFtZXRlcl90aXRsZRgEIAEoCzIJLlN0cmluZzY0EhkK",
            "EW1faGFzX3VzZXJfYWNjZXNzGAUgASgIEh0KFW1faGFzX2VuZ2luZWVyX2Fj",
            "Y2VzcxgGIAEoCBIcChRtX2hhc19mYWN0b3J5X2FjY2VzcxgHIAEoCBISCgpt",
            "X2lzX2luX2RjGAggASgIEhMKC21faXNfaW5faW9sGAkgASgIEhMKC21faXNf",
            "aW5faWNsGAogASgIEhIKCm1faXNfaW5fcG0YCyABKAgSEgoKbV9pc19pbl9h",
            "ZhgMIAEoCBIVCg1tX2lzX3JlYWRvbmx5GA0gASgIEiEKGW1fcGFyYW1ldGVy",
            "X2N1cnJlbnRfdmFsdWUYDyABKA0SIQoZbV9wYXJhbWV0ZXJfZGVmYXVsdF92",
            "YWx1ZRgQIAEoDRIfChdtX2ludmFsaWRfZ3VpZF9yZXNwb25zZRgVIAEoCBJQ",
            "Cg5tX251bWVyaWNfaW5mbxgRIAEoCzI2LlBhcmFtZXRlcl9JbmZvcm1hdGlv",
            "bi5SZXNwb25zZV9OdW1lcmljX1BhcmFtZXRlcl9JbmZvSAASXgoVbV9zaWdu",
            "ZWRfbnVtZXJpY19pbmZvGBMgASgLMj0uUGFyYW1ldGVyX0luZm9ybWF0aW9u",
            "LlJlc3BvbnNlX1NpZ25lZF9OdW1lcmljX1BhcmFtZXRlcl9JbmZvSAASVAoQ",
            "bV9zZWxlY3Rpb25faW5mbxgSIAEoCzI4LlBhcmFtZXRlcl9JbmZvcm1hdGlv",
            "bi5SZXNwb25zZV9TZWxlY3Rpb25fUGFyYW1ldGVyX0luZm9IABJUChBtX2Rh",
            "dGVfdGltZV9pbmZvGBQgASgLMjguUGFyYW1ldGVyX0luZm9ybWF0aW9uLlJl",
            "c3BvbnNlX0RhdGVfVGltZV9QYXJhbWV0ZXJfSW5mb0gAEk4KDW1fc3RyaW5n",
            "X2luZm8YFiABKAsyNS5QYXJhbWV0ZXJfSW5mb3JtYXRpb24uUmVzcG9uc2Vf",
            "U3RyaW5nX1BhcmFtZXRlcl9JbmZvSABCEAoOcGFyYW1ldGVyX3R5cGUi2gEK",
            "H1Jlc3BvbnNlX051bWVyaWNfUGFyYW1ldGVyX0luZm8SIwoRbV9wYXJhbWV0",
            "ZXJfdW5pdHMYDiABKAsyCC5TdHJpbmc4EiEKGW1fcGFyYW1ldGVyX21pbmlt",
            "dW1fdmFsdWUYASABKA0SIQoZbV9wYXJhbWV0ZXJfbWF4aW11bV92YWx1ZRgC",
            "IAEoDRIdChVtX3BhcmFtZXRlcl9wcmVjaXNpb24YAyABKA0SLQoHbV9yYWRp",
            "eBgXIAEoDjIcLlBhcmFtZXRlcl9JbmZvcm1hdGlvbi5SYWRpeCKyAQomUmVz",
            "cG9uc2VfU2lnbmVkX051bWVyaWNfUGFyYW1ldGVyX0luZm8SIwoRbV9wYXJh",
            "bWV0ZXJfdW5pdHMYDiABKAsyCC5TdHJpbmc4EiEKGW1fcGFyYW1ldGVyX21p",
            "bmltdW1fdmFsdWUYASABKBESIQoZbV9wYXJhbWV0ZXJfbWF4aW11bV92YWx1",
            "ZRgCIAEoERIdChVtX3BhcmFtZXRlcl9wcmVjaXNpb24YAyABKA0iPgohUmVz",
            "cG9uc2VfU2VsZWN0aW9uX1BhcmFtZXRlcl9JbmZvEhkKEW1fc2VsZWN0aW9u",
            "X2NvdW50GAEgASgNIj4KIVJlc3BvbnNlX0RhdGVfVGltZV9QYXJhbWV0ZXJf",
            "SW5mbxIZChFtX2RhdGVfdGltZV92YWx1ZRgBIAEoBCJDCh5SZXNwb25zZV9T",
            "dHJpbmdfUGFyYW1ldGVyX0luZm8SIQoObV9zdHJpbmdfdmFsdWUYASABKAsy",
            "CS5TdHJpbmc2NCpBCgVSYWRpeBILCgdJTlZBTElEEAASCgoGQklOQVJZEAIS",
            "CQoFT0NUQUwQCBILCgdERUNJTUFMEAoSBwoDSEVYEBBCOKoCNWNvbS5jbWNv",
            "LnEzLnNlcmlhbF9jb20uZmVhdHVyZXMucGFyYW1ldGVyX2luZm9ybWF0aW9u",
            "YgZwcm90bzM="));
      // The first argument lists the enum types (only Radix) and the second the nested types
      // (none). Each array entry pairs one message type with its Parser, its property names and,
      // for Response_Parameter_Info only, the oneof name ParameterType. The library matches
      // entries to the descriptor's message types by position and looks up properties by these
      // names, so reordering or renaming breaks reflection. Response_Signed_Numeric_Parameter_Info
      // lists the same properties as Response_Numeric_Parameter_Info except MRadix.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::com.syvetec.q3.serial_com.features.parameter_information.SyvetecTypesReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::com.syvetec.q3.serial_com.features.parameter_information.Radix), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::com.syvetec.q3.serial_com.features.parameter_information.Response_Parameter_Info), global::com.syvetec.q3.serial_com.features.parameter_information.Response_Parameter_Info.Parser, new[]{ "MParameterGuidIdEcho", "MVarWasFound", "MParameterUserId", "MParameterTitle", "MHasUserAccess", "MHasEngineerAccess", "MHasFactoryAccess", "MIsInDc", "MIsInIol", "MIsInIcl", "MIsInPm", "MIsInAf", "MIsReadonly", "MParameterCurrentValue", "MParameterDefaultValue", "MInvalidGuidResponse", "MNumericInfo", "MSignedNumericInfo", "MSelectionInfo", "MDateTimeInfo", "MStringInfo" }, new[]{ "ParameterType" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::com.syvetec.q3.serial_com.features.parameter_information.Response_Numeric_Parameter_Info), global::com.syvetec.q3.serial_com.features.parameter_information.Response_Numeric_Parameter_Info.Parser, new[]{ "MParameterUnits", "MParameterMinimumValue", "MParameterMaximumValue", "MParameterPrecision", "MRadix" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::com.syvetec.q3.serial_com.features.parameter_information.Response_Signed_Numeric_Parameter_Info), global::com.syvetec.q3.serial_com.features.parameter_information.Response_Signed_Numeric_Parameter_Info.Parser, new[]{ "MParameterUnits", "MParameterMinimumValue", "MParameterMaximumValue", "MParameterPrecision" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::com.syvetec.q3.serial_com.features.parameter_information.Response_Selection_Parameter_Info), global::com.syvetec.q3.serial_com.features.parameter_information.Response_Selection_Parameter_Info.Parser, new[]{ "MSelectionCount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::com.syvetec.q3.serial_com.features.parameter_information.Response_Date_Time_Parameter_Info), global::com.syvetec.q3.serial_com.features.parameter_information.Response_Date_Time_Parameter_Info.Parser, new[]{ "MDateTimeValue" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::com.syvetec.q3.serial_com.features.parameter_information.Response_String_Parameter_Info), global::com.syvetec.q3.serial_com.features.parameter_information.Response_String_Parameter_Info.Parser, new[]{ "MStringValue" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
