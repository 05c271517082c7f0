/*
 * Builds the protobuf file descriptor for the Request message once, when the type is first used,
 * from serialized descriptor bytes held in this class. It links that descriptor to fifteen other
 * descriptors for the data log, drive, menu, submenu, parameter, selection, write-parameter and
 * firmware-update requests, each read through its reflection class's Descriptor property. It also
 * binds the Request CLR type to its parser, to sixteen field property names and to one oneof named
 * Subtype, so that reflection can reach the generated properties by descriptor field.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace com.syvetec.q3.serial_com.features {

  /// <summary>Holder for reflection information generated from Features/Request.proto</summary>
  internal static class RequestReflection {

    #region Descriptor
    /// <summary>
    /// Assigned only by the static constructor below; no shown code writes it anywhere else, so one
    /// descriptor instance serves every caller.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Other reflection classes can list this value among their own dependencies. The CLR runs the
    /// static constructor before any static member is first read, so callers never see the field
    /// before it is built.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// The runtime runs this once per application domain. A thrown exception surfaces as a
    /// TypeInitializationException, and the class cannot be used after that. Reading each
    /// dependency's Descriptor property here first runs that class's own static constructor, so
    /// every imported descriptor exists before this one is built.
    /// </summary>
    static RequestReflection() {
      // FromGeneratedCode parses the decoded bytes into a FileDescriptorProto and resolves its
      // imported files against the array that follows. That array has to list the dependencies in
      // the same order and with the same names as the imports recorded in the bytes, or building
      // fails. The outer GeneratedClrTypeInfo passes null for file-level enums and extensions, and
      // its one entry describes Request. In that entry the property-name array is paired with the
      // descriptor's fields by position, so the sixteen names must follow the field declaration
      // order. The single oneof name maps to the Subtype case property, and the three trailing
      // nulls mean Request declares no nested enums, extensions or nested messages.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(
          global::System.Convert.FromBase64String(
              string.Concat(
                  "ChZGZWF0dXJlcy9SZXF1ZXN0LnByb3RvEghGZWF0dXJlcxo5RmVhdHVyZXMv",
                  "RGF0YSBMb2dzL1JlcXVlc3RfRGF0YV9Mb2dfRGF0YV9BdHRyaWJ1dGVzLnBy",
                  "b3RvGi5GZWF0dXJlcy9EYXRhIExvZ3MvUmVxdWVzdF9EYXRhX0xvZ19EYXRh",
                  "LnByb3RvGi5GZWF0dXJlcy9EYXRhIExvZ3MvUmVxdWVzdF9EYXRhX0xvZ19J",
                  "bmZvLnByb3RvGjNGZWF0dXJlcy9Ecml2ZSBJbmZvcm1hdGlvbi9SZXF1ZXN0",
                  "X0RyaXZlX0luZm8ucHJvdG8aN0ZlYXR1cmVzL1N1Ym1lbnUgSW5mb3JtYXRp",
                  "b24vUmVxdWVzdF9TdWJtZW51X0luZm8ucHJvdG8aMkZlYXR1cmVzL01lbnUg",
                  "SW5mb3JtYXRpb24vUmVxdWVzdF9NZW51X0NvdW50LnByb3RvGjFGZWF0dXJl",
                  "cy9NZW51IEluZm9ybWF0aW9uL1JlcXVlc3RfTWVudV9JbmZvLnByb3RvGjZG",
                  "ZWF0dXJlcy9NZW51IEluZm9ybWF0aW9uL1JlcXVlc3RfRGFzaGJvYXJkX0lu",
                  "Zm8ucHJvdG8aO0ZlYXR1cmVzL1BhcmFtZXRlciBJbmZvcm1hdGlvbi9SZXF1",
                  "ZXN0X1BhcmFtZXRlcl9JbmZvLnByb3RvGjtGZWF0dXJlcy9QYXJhbWV0ZXIg",
                  "SW5mb3JtYXRpb24vUmVxdWVzdF9TZWxlY3Rpb25fSW5mby5wcm90bxo2RmVh",
                  "dHVyZXMvV3JpdGUgUGFyYW1ldGVyL1JlcXVlc3RfV3JpdGVfUGFyYW1ldGVy",
                  "LnByb3RvGjhGZWF0dXJlcy9Xcml0ZSBQYXJhbWV0ZXIvUmVxdWVzdF9Xcml0",
                  "ZV9UcmFuc2FjdGlvbi5wcm90bxpDRmVhdHVyZXMvU3VwZXJ2aXNvciBGaXJt",
                  "d2FyZSBVcGRhdGUvUmVxdWVzdF9TdXBlcnZpc29yX1VwZGF0ZS5wcm90bxo6",
                  "RmVhdHVyZXMvRFNQIEZpcm13YXJlIFVwZGF0ZS9SZXF1ZXN0X0RTUF9VcGRh",
                  "dGVfRGF0YS5wcm90bxo8RmVhdHVyZXMvRFNQIEZpcm13YXJlIFVwZGF0ZS9S",
                  "ZXF1ZXN0X0RTUF9VcGRhdGVfU3RhdHVzLnByb3RvIvwJCgdSZXF1ZXN0EkMK",
                  "ElJlcXVlc3RfRHJpdmVfSW5mbxgBIAEoCzIlLkRyaXZlX0luZm9ybWF0aW9u",
                  "LlJlcXVlc3RfRHJpdmVfSW5mb0gAEkIKElJlcXVlc3RfTWVudV9Db3VudBgC",
                  "IAEoCzIkLk1lbnVfSW5mb3JtYXRpb24uUmVxdWVzdF9NZW51X0NvdW50SAAS",
                  "QAoRUmVxdWVzdF9NZW51X0luZm8YAyABKAsyIy5NZW51X0luZm9ybWF0aW9u",
                  "LlJlcXVlc3RfTWVudV9JbmZvSAASSQoUUmVxdWVzdF9TdWJtZW51X0luZm8Y",
                  "BCABKAsyKS5TdWJtZW51X0luZm9ybWF0aW9uLlJlcXVlc3RfU3VibWVudV9J",
                  "bmZvSAASTwoWUmVxdWVzdF9QYXJhbWV0ZXJfSW5mbxgFIAEoCzItLlBhcmFt",
                  "ZXRlcl9JbmZvcm1hdGlvbi5SZXF1ZXN0X1BhcmFtZXRlcl9JbmZvSAASSwoX",
                  "UmVxdWVzdF9Xcml0ZV9QYXJhbWV0ZXIYBiABKAsyKC5Xcml0ZV9QYXJhbWV0",
                  "ZXIuUmVxdWVzdF9Xcml0ZV9QYXJhbWV0ZXJIABJPChZSZXF1ZXN0X1NlbGVj",
                  "dGlvbl9JbmZvGAcgASgLMi0uU2VsZWN0aW9uX0luZm9ybWF0aW9uLlJlcXVl",
                  "c3RfU2VsZWN0aW9uX0luZm9IABJaChlSZXF1ZXN0X1N1cGVydmlzb3JfVXBk",
                  "YXRlGAggASgLMjUuU3VwZXJ2aXNvcl9GaXJtd2FyZV9VcGRhdGUuUmVxdWVz",
                  "dF9TdXBlcnZpc29yX1VwZGF0ZUgAEk8KF1JlcXVlc3RfRFNQX1VwZGF0ZV9E",
                  "YXRhGAkgASgLMiwuRFNQX0Zpcm13YXJlX1VwZGF0ZS5SZXF1ZXN0X0RTUF9V",
                  "cGRhdGVfRGF0YUgAElMKGVJlcXVlc3RfRFNQX1VwZGF0ZV9TdGF0dXMYCiAB",
                  "KAsyLi5EU1BfRmlybXdhcmVfVXBkYXRlLlJlcXVlc3RfRFNQX1VwZGF0ZV9T",
                  "dGF0dXNIABJWCiBSZXF1ZXN0X0RhdGFfTG9nX0RhdGFfQXR0cmlidXRlcxhk",
                  "IAEoCzIqLkRhdGFfTG9nLlJlcXVlc3RfRGF0YV9Mb2dfRGF0YV9BdHRyaWJ1",
                  "dGVzSAASQAoVUmVxdWVzdF9EYXRhX0xvZ19EYXRhGG4gASgLMh8uRGF0YV9M",
                  "b2cuUmVxdWVzdF9EYXRhX0xvZ19EYXRhSAASQAoVUmVxdWVzdF9EYXRhX0xv",
                  "Z19JbmZvGHggASgLMh8uRGF0YV9Mb2cuUmVxdWVzdF9EYXRhX0xvZ19JbmZv",
                  "SAASSwoWUmVxdWVzdF9EYXNoYm9hcmRfSW5mbxiCASABKAsyKC5NZW51X0lu",
                  "Zm9ybWF0aW9uLlJlcXVlc3RfRGFzaGJvYXJkX0luZm9IABJcCh9SZXF1ZXN0",
                  "X1dyaXRlX1RyYW5zYWN0aW9uX1N0YXJ0GIwBIAEoCzIwLldyaXRlX1BhcmFt",
                  "ZXRlci5SZXF1ZXN0X1dyaXRlX1RyYW5zYWN0aW9uX1N0YXJ0SAASWAodUmVx",
                  "dWVzdF9Xcml0ZV9UcmFuc2FjdGlvbl9FbmQYjQEgASgLMi4uV3JpdGVfUGFy",
                  "YW1ldGVyLlJlcXVlc3RfV3JpdGVfVHJhbnNhY3Rpb25fRW5kSABCCQoHc3Vi",
                  "dHlwZUIiqgIfY29tLmNtY28ucTMuc2VyaWFsX2NvbS5mZWF0dXJlc2IGcHJv",
                  "dG8z"))
          , new pbr::FileDescriptor[] { global::com.syvetec.q3.serial_com.features.data_log.RequestDataLogDataAttributesReflection.Descriptor, global::com.syvetec.q3.serial_com.features.data_log.RequestDataLogDataReflection.Descriptor, global::com.syvetec.q3.serial_com.features.data_log.RequestDataLogInfoReflection.Descriptor, global::com.syvetec.q3.serial_com.features.drive_information.RequestDriveInfoReflection.Descriptor, global::com.syvetec.q3.serial_com.features.submenu_information.RequestSubmenuInfoReflection.Descriptor, global::com.syvetec.q3.serial_com.features.menu_information.RequestMenuCountReflection.Descriptor, global::com.syvetec.q3.serial_com.features.menu_information.RequestMenuInfoReflection.Descriptor, global::com.syvetec.q3.serial_com.features.menu_information.RequestDashboardInfoReflection.Descriptor, global::com.syvetec.q3.serial_com.features.parameter_information.RequestParameterInfoReflection.Descriptor, global::com.syvetec.q3.serial_com.features.parameter_information.RequestSelectionInfoReflection.Descriptor, global::com.syvetec.q3.serial_com.features.write_parameter.RequestWriteParameterReflection.Descriptor, global::com.syvetec.q3.serial_com.features.write_parameter.RequestWriteTransactionReflection.Descriptor, global::SupervisorFirmwareUpdate.RequestSupervisorUpdateReflection.Descriptor, global::DSPFirmwareUpdate.RequestDSPUpdateDataReflection.Descriptor, global::DSPFirmwareUpdate.RequestDSPUpdateStatusReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::com.syvetec.q3.serial_com.features.Request), global::com.syvetec.q3.serial_com.features.Request.Parser, new[]{ "RequestDriveInfo", "RequestMenuCount", "RequestMenuInfo", "RequestSubmenuInfo", "RequestParameterInfo", "RequestWriteParameter", "RequestSelectionInfo", "RequestSupervisorUpdate", "RequestDSPUpdateData", "RequestDSPUpdateStatus", "RequestDataLogDataAttributes", "RequestDataLogData", "RequestDataLogInfo", "RequestDashboardInfo", "RequestWriteTransactionStart", "RequestWriteTransactionEnd" }, new[]{ "Subtype" }, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
