#pragma warning disable CS1591, CS0612, CS3021, IDE1006
#region Designer generated code

using pbr = global::Google.Protobuf.Reflection;
namespace Q3.DriveDataItem {

    /// <summary>Holder for reflection information generated from BQ3_BIN_COMMUNICATIONS/protostuff/drive_model_cm_information.proto</summary>
    internal static partial class DriveModelCmInformationReflection {

        #region Descriptor
        /// <summary>File descriptor for BQ3_BIN_COMMUNICATIONS/protostuff/drive_model_cm_information.proto</summary>
        public static pbr::FileDescriptor Descriptor {
            get { return descriptor; }
        }
        private static pbr::FileDescriptor descriptor;
        #endregion
    }

    /// <summary>
    /// Recorded ControlMode at the time of Capture. Available in versions 1.3.4 and above.
    /// </summary>
    [global::System.Text.Json.Serialization.JsonConverterAttribute(typeof(global::System.Text.Json.Serialization.JsonStringEnumConverter<ControlMode>))]
    internal enum ControlMode {
        /// <summary>
        /// The numbers match DriveMode one for one, and None takes the place of Error at zero. It
        /// is stored as a name string in JSON, so renaming a member breaks files already saved.
        /// </summary>
        None = 0,
        DC = 1,
        IOL = 2,
        ICL = 3,
        PM = 4,
        AF = 5,
    }

}

#endregion Designer generated code
