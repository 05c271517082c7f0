#pragma warning disable CS1591, CS0612, CS3021, IDE1006
#region Designer generated code

using pbr = global::Google.Protobuf.Reflection;
namespace com.syvetec.q3.serial_com.features.parameter_information {

    /// <summary>Holder for reflection information generated from Q3_BinaryCommunications/protostuff/parameter_information_api.proto</summary>
    internal static partial class ParameterInformationApiReflection {

        #region Descriptor
        /// <summary>File descriptor for Q3_BinaryCommunications/protostuff/parameter_information_api.proto</summary>
        public static pbr::FileDescriptor Descriptor {
            get { return descriptor; }
        }
        private static pbr::FileDescriptor descriptor;
        #endregion
    }

    /// <summary>
    /// The Radix that a Parameter uses to represent information.
    /// </summary>
    internal enum Radix {
        /// <summary>
        /// Each value equals its numeric base, so it can be passed straight to a base conversion
        /// once Invalid (0) has been excluded.
        /// </summary>
        [pbr::OriginalName("INVALID")] Invalid = 0,
        [pbr::OriginalName("BINARY")] Binary = 2,
        [pbr::OriginalName("OCTAL")] Octal = 8,
        [pbr::OriginalName("DECIMAL")] Decimal = 10,
        [pbr::OriginalName("HEX")] Hex = 16,
    }

}

#endregion Designer generated code
