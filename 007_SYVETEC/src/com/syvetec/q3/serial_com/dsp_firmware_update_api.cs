#pragma warning disable CS1591, CS0612, CS3021, IDE1006
#region Designer generated code

using pbr = global::Google.Protobuf.Reflection;
namespace com.syvetec.q3.serial_com {

    /// <summary>Holder for reflection information generated from Q3_BinaryCommunications/protostuff/dsp_firmware_update_api.proto</summary>
    internal static partial class DspFirmwareUpdateApiReflection {

        #region Descriptor
        /// <summary>File descriptor for Q3_BinaryCommunications/protostuff/dsp_firmware_update_api.proto</summary>
        public static pbr::FileDescriptor Descriptor {
            get { return descriptor; }
        }
        private static pbr::FileDescriptor descriptor;
        #endregion
    }

    /// <summary>
    /// DSP Firmware Update ID
    /// </summary>
    internal enum DSP_Firmware_Update_ID {
        /// <summary>
        /// Zero is the proto3 default, so an unset target field selects the motor DSP.
        /// </summary>
        [pbr::OriginalName("DSPFUID_MOTOR_DSP")] DspfuidMotorDsp = 0,
        [pbr::OriginalName("DSPFUID_LINE_DSP")] DspfuidLineDsp = 1,
    }

    /// <summary>
    /// Used for Q3 ALC Firmware Update
    /// </summary>
    internal enum DSP_CPU_ID {
        /// <summary>
        /// An unset field reads as Cpu1, because Cpu1 is the zero value.
        /// </summary>
        [pbr::OriginalName("DSPCPUID_CPU1")] Cpu1 = 0,
        [pbr::OriginalName("DSPCPUID_CPU2")] Cpu2 = 1,
    }

}

#endregion Designer generated code
