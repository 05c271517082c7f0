using System.Collections.Immutable;
using global::System;
using global::System.Collections;
using global::System.Collections.Generic;
using global::System.IO;
using scg = global::System.Collections.Generic;
using pbr = global::Google.Protobuf.Reflection;

/// <summary>
///  Describes the type of C struct field that should be generated
/// </summary>
internal enum FieldType {

  /// <summary>
  ///  Choose automatically
  /// </summary>
  [pbr::OriginalName("FT_DEFAULT")] FtDefault = 0,
  /// <summary>
  ///  Callback field
  /// </summary>
  [pbr::OriginalName("FT_CALLBACK")] FtCallback = 1,
  /// <summary>
  ///  Allocated field
  /// </summary>
  [pbr::OriginalName("FT_POINTER")] FtPointer = 4,
  /// <summary>
  ///  Static field
  /// </summary>
  [pbr::OriginalName("FT_STATIC")] FtStatic = 2,
  /// <summary>
  ///  Ignore the field completely
  /// </summary>
  [pbr::OriginalName("FT_IGNORE")] FtIgnore = 3,
  /// <summary>
  /// The numbers are protobuf wire values and do not follow declaration order, so keep each value
  /// when reordering or adding members.
  /// </summary>
  [pbr::OriginalName("FT_INLINE")] FtInline = 5,
}
