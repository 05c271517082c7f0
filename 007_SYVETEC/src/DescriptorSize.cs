using System.Collections.Immutable;
using global::System;
using global::System.Collections;
using global::System.Collections.Generic;
using global::System.IO;
using scg = global::System.Collections.Generic;
using pbr = global::Google.Protobuf.Reflection;

/// <summary>
///  Describes the size of a protocol buffer type of a string
/// </summary>
internal enum DescriptorSize {

  /// <summary>
  /// Each nonzero value equals the byte count in its name, e.g. Ds4 = 4. DsAuto = 0 leaves the size
  /// to be chosen.
  /// </summary>
  [pbr::OriginalName("DS_AUTO")] DsAuto = 0,
  [pbr::OriginalName("DS_1")] Ds1 = 1,
  [pbr::OriginalName("DS_2")] Ds2 = 2,
  [pbr::OriginalName("DS_4")] Ds4 = 4,
  [pbr::OriginalName("DS_8")] Ds8 = 8,
}
