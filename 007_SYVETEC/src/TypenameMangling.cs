using System.Collections.Immutable;
using global::System;
using global::System.Collections;
using global::System.Collections.Generic;
using global::System.IO;
using scg = global::System.Collections.Generic;
using pbr = global::Google.Protobuf.Reflection;

/// <summary>
///  Describes how the enum and message type names are generated
/// </summary>
internal enum TypenameMangling {

  /// <summary>
  ///  Default, underscores only = leave underscores
  /// </summary>
  [pbr::OriginalName("M_NONE")] MNone = 0,
  /// <summary>
  ///  Strip package name
  /// </summary>
  [pbr::OriginalName("M_STRIP_PACKAGE")] MStripPackage = 1,
  /// <summary>
  ///  Use message names as is, flatten only
  /// </summary>
  [pbr::OriginalName("M_FLATTEN")] MFlatten = 2,
  /// <summary>
  ///  Package to initials (French_cheese -> FC)
  /// </summary>
  [pbr::OriginalName("M_PACKAGE_INITIALS")] MPackageInitials = 3,
}
