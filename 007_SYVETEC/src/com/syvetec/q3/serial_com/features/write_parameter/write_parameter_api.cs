/*
 * Generated from the write parameter proto file. It holds the file descriptor accessor and two
 * enums: the status of a parameter write and the reason a write transaction ended. The
 * OriginalName attributes keep the proto spellings.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
#region Designer generated code

using pbr = global::Google.Protobuf.Reflection;
namespace com.syvetec.q3.serial_com.features.write_parameter {

    /// <summary>Holder for reflection information generated from Q3_BinaryCommunications/protostuff/write_parameter_api.proto</summary>
    internal static partial class WriteParameterApiReflection {

        #region Descriptor
        /// <summary>File descriptor for Q3_BinaryCommunications/protostuff/write_parameter_api.proto</summary>
        public static pbr::FileDescriptor Descriptor {
            get { return descriptor; }
        }
        private static pbr::FileDescriptor descriptor;
        #endregion
    }

    /// <summary>
    /// GuidNotFound is 0, so a default or unset status reads as GuidNotFound. A write succeeded
    /// only when the status is Accepted (3).
    /// </summary>
    internal enum Write_Parameter_Status {
        [pbr::OriginalName("GUID_not_found")] GuidNotFound = 0,
        [pbr::OriginalName("Out_of_range")] OutOfRange = 1,
        [pbr::OriginalName("Failed_to_write")] FailedToWrite = 2,
        [pbr::OriginalName("Accepted")] Accepted = 3,
    }

    /// <summary>
    /// Completed is 0, so a default value reads as Completed, not Error.
    /// </summary>
    internal enum Transaction_End_Reason {
        [pbr::OriginalName("Completed")] Completed = 0,
        [pbr::OriginalName("Error")] Error = 1,
        [pbr::OriginalName("UserCanceled")] UserCanceled = 2,
    }

}

#endregion Designer generated code
