#pragma warning disable CS1591, CS0612, CS3021, IDE1006
#region Designer generated code

using pbr = global::Google.Protobuf.Reflection;
namespace SupervisorFirmwareUpdate {

    /// <summary>Holder for reflection information generated from BQ3_BIN_COMMUNICATIONS/protostuff/supervisor_firmware_update_api.proto</summary>
    internal static partial class SupervisorFirmwareUpdateReflection {

        #region Descriptor
        /// <summary>File descriptor for BQ3_BIN_COMMUNICATIONS/protostuff/supervisor_firmware_update_api.proto</summary>
        public static pbr::FileDescriptor Descriptor {
            get { return descriptor; }
        }
        private static pbr::FileDescriptor descriptor;
        #endregion
    }

    /// <summary>
    /// Supervisor Firmware Update Command Must Reboot After Command
    /// </summary>
    internal enum Supervisor_Firmware_Update_Command {
        /// <summary>
        /// A proto3 enum needs a zero member, so the default value of an unset field is also a
        /// start command.
        /// </summary>
        [pbr::OriginalName("SFUC_START")] SfucStart = 0,
    }

    /// <summary>
    /// Supervisor Firmware Update
    /// </summary>
    internal enum Supervisor_Firmware_Update_Status {
        /// <summary>
        /// The only status is zero, the proto3 default, so an empty reply also reads as started.
        /// </summary>
        [pbr::OriginalName("SFUS_STARTED")] SfusStarted = 0,
    }

}

#endregion Designer generated code
