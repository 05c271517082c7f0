using System.Collections.Immutable;
using global::System;
using global::System.Collections;
using global::System.Collections.Generic;
using global::System.IO;
using scg = global::System.Collections.Generic;
using pbr = global::Google.Protobuf.Reflection;

/// <summary>
///  Describes the suggested c-type for integer fields
/// </summary>
internal enum IntSize {

  /// <summary>
  ///  Default
  /// </summary>
  [pbr::OriginalName("IS_DEFAULT")] IsDefault = 0,
  /// <summary>
  /// Each nonzero value equals the bit width in its name, e.g. Is16 = 16. IsDefault = 0 picks no
  /// width.
  /// </summary>
  [pbr::OriginalName("IS_8")] Is8 = 8,
  [pbr::OriginalName("IS_16")] Is16 = 16,
  [pbr::OriginalName("IS_32")] Is32 = 32,
  [pbr::OriginalName("IS_64")] Is64 = 64,
}
