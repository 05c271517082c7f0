#pragma warning disable CS1591, CS0612, CS3021, IDE1006
#region Designer generated code

using pbr = global::Google.Protobuf.Reflection;
namespace com.syvetec.q3.serial_com.features.drive_information {

    /// <summary>Holder for reflection information generated from Q3_BinaryCommunications/protostuff/drive_information_api.proto</summary>
    internal static partial class DriveInformationApiReflection {

        #region Descriptor
        /// <summary>File descriptor for Q3_BinaryCommunications/protostuff/drive_information_api.proto</summary>
        public static pbr::FileDescriptor Descriptor {
            get { return descriptor; }
        }
        private static pbr::FileDescriptor descriptor;
        #endregion
    }

    /// <summary>
    /// The ID for the Vendor Category that the Drive is in
    /// </summary>
    internal enum VendorId {
        /// <summary>
        /// Zero marks a vendor the drive did not report. Telmerio has its own units register in
        /// SpecialRegisters.
        /// </summary>
        [pbr::OriginalName("UNKNOWN_VENDOR")] UnknownVendor = 0,
        [pbr::OriginalName("TELMERIO")] Telmerio = 1,
        [pbr::OriginalName("STANDARD")] Standard = 2,
        [pbr::OriginalName("JALVARO")] Jalvaro = 3,
        [pbr::OriginalName("VELDADEX")] Veldadex = 4,
    }

    /// <summary>
    /// The numbers 1 to 5 follow the same order as the VisibleIn flags in RegisterAttributes, taken
    /// bit by bit from lowest to highest. Zero means the mode is invalid, which is also what an
    /// unset field reads as.
    /// </summary>
    internal enum DriveMode {
        /// <summary>
        /// Error: Invalid
        /// </summary>
        [pbr::OriginalName("ERROR")] Error = 0,
        /// <summary>
        /// DC Control Mode
        /// </summary>
        [pbr::OriginalName("DC")] Dc = 1,
        /// <summary>
        /// Induction Open Loop
        /// </summary>
        [pbr::OriginalName("IOL")] Iol = 2,
        /// <summary>
        /// Induction Closed Loop
        /// </summary>
        [pbr::OriginalName("ICL")] Icl = 3,
        /// <summary>
        /// Permanent Magnet
        /// </summary>
        [pbr::OriginalName("PM")] Pm = 4,
        /// <summary>
        /// Auto Tune
        /// </summary>
        [pbr::OriginalName("AF")] Af = 5,
    }

}

#endregion Designer generated code
