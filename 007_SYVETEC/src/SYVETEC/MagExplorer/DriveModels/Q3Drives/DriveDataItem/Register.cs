/*
 * Represents one drive parameter as a table row whose fields live in a list of data points, each
 * reached by casting a ParameterFieldId to an index. FromDrive requests a parameter's info from
 * the drive and picks a concrete subclass from the reported type. PopulateFromProtoSuper then
 * fills attributes, id, subclass data, name, user id and values, in that order. Setting Attributes
 * or ControlMode rebuilds per-user access for the row and every column, so both must be set before
 * access is read. WriteRegister sends a value back and turns the drive's status into an exception,
 * a warning or a result.
 */
using com.syvetec.q3.serial_com.features.parameter_information;
using com.syvetec.q3.serial_com.features.write_parameter;

using SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveComs;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.DriveDataItem;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Resources;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Utilities;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using SYVETEC.MagExplorer.Utilities.Utilities;

using PluginManager.Utilities.TaskTracker;

using System;
using System.Buffers;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

using AccessData = SYVETEC.MagExplorer.Utilities.Services.UserManagement.AccessData;
using ControlMode = Q3.DriveDataItem.ControlMode;
using UriUtils = SYVETEC.MagExplorer.PluginManager.Utilities.UriUtils;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.DriveDataItem
{
    /// <summary>
    /// Subclasses supply type-specific parsing, validation and string writes. Equality, hashing and
    /// printing here add ControlMode and Attributes to what DataRow already compares.
    /// </summary>
    internal abstract record Register : DataRow
    {
        /// <summary>
        /// Separate named logger; FromDrive writes one entry per parameter read, holding the echoed
        /// id, current value and type case.
        /// </summary>
        private static readonly NLog.Logger csvLogger = NLog.LogManager.GetLogger("Register-csv");

        /// <summary>
        /// Starts with no flags, so no visibility, read-only or role flag is set until
        /// PopulateRegisterAttributes runs.
        /// </summary>
        private RegisterAttributes _attributes = RegisterAttributes.None;

        /// <summary>
        /// Starts at DC; AttributeAllowsControl checks this mode against the matching VisibleIn
        /// flag.
        /// </summary>
        private ControlMode _controlMode = ControlMode.DC;

        protected static ArrayPool<DataPoint> InitArrayPool = ArrayPool<DataPoint>.Create();

        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Stores Path into the MenuCode data point, which is ignored if that point is not a
        /// MultiUriDataPoint. It then subscribes to the current and default value points, so a
        /// change to either raises a Modified notification. DataPoints must therefore hold entries
        /// at those field indices.
        /// </summary>
        protected Register(IImmutableList<DataPoint> DataPoints, AccessData Access, HashSet<Uri> Path) :
            base(DataPoints, Access)
        {
            this.MenuId = Path;
            DataPoints[(int)ParameterFieldId.CurrentValue].ChangeNotifier += UpdateModified;
            DataPoints[(int)ParameterFieldId.DefaultValue].ChangeNotifier += UpdateModified;
        }

        /// <summary>
        /// Copy constructor used by record with-expressions; it copies mode and flags into the
        /// fields directly, bypassing the setters, so UpdateAccessData does not run here.
        /// </summary>
        protected Register(Register original) : base(original)
        {
            _controlMode = original._controlMode;
            _attributes = original._attributes;
        }

        /// <summary>
        /// The DisposedValue guard makes repeat calls do nothing. On a real dispose it removes the
        /// two handlers the constructor added, so the data points stop referring to this row.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!DisposedValue)
            {
                base.Dispose(disposing);

                if (disposing)
                {
                    DataPoints[(int)ParameterFieldId.CurrentValue].ChangeNotifier -= UpdateModified;
                    DataPoints[(int)ParameterFieldId.DefaultValue].ChangeNotifier -= UpdateModified;
                }
            }
        }

        /// <summary>
        /// Compares the raw unsigned values, so a notification fires only when the stored number
        /// really changes; 5 replaced by 5 raises nothing.
        /// </summary>
        private void UpdateModified(DataPoint oldV, DataPoint newV)
        {
            if (oldV.UIntValue != newV.UIntValue)
            {
                NotifyChanged(nameof(Modified));
            }
        }

        public override HashSet<Uri> Path => MenuId;

        /// <summary>
        /// Takes the first URI's segments, drops the leading root and the last segment, URL-decodes
        /// each, trims slashes and joins them with '/'. Segments "/", "motor/", "limits/", "42"
        /// give "motor/limits". An empty Path makes First throw.
        /// </summary>
        public override string StaticGrouping
        {
            get
            {
                string[] pathsplit = Path.First().Segments;
                return pathsplit.Skip(1).SkipLast(1).Select(x => HttpUtility.UrlDecode(x).Trim('/').Replace("//", "/"))
                    .JoinToString('/');
            }
        }

        /// <summary>
        /// Reads give a fresh empty set when the MenuCode point is not a MultiUriDataPoint, and
        /// writes are then ignored.
        /// </summary>
        internal HashSet<Uri> MenuId
        {
            get =>
                (DataPoints[(int)ParameterFieldId.MenuCode] as MultiUriDataPoint)?.Value ?? new HashSet<Uri>();
            set
            {
                if (DataPoints[(int)ParameterFieldId.MenuCode] is MultiUriDataPoint data)
                {
                    data.Value = value;
                }
            }
        }

        /// <summary>
        /// Drive-side parameter id; it is also the RowIdentifier and the GUID sent in every write
        /// request.
        /// </summary>
        internal uint RegisterID
        {
            get => DataPoints[(int)ParameterFieldId.RegisterID].UIntValue;
            set => DataPoints[(int)ParameterFieldId.RegisterID].UIntValue = value;
        }

        public override ulong RowIdentifier => RegisterID;

        internal string RegisterName
        {
            get => DataPoints[(int)ParameterFieldId.ParameterName].Text;
            set => DataPoints[(int)ParameterFieldId.ParameterName].Text = value;
        }

        internal string UserID
        {
            get => DataPoints[(int)ParameterFieldId.UserID].Text;
            set => DataPoints[(int)ParameterFieldId.UserID].Text = value;
        }

        /// <summary>
        /// Signed view of the same CurrentValue data point that UIntValue reads unsigned; the
        /// mapping between the two is done by DataPoint.
        /// </summary>
        internal long Value
        {
            get => DataPoints[(int)ParameterFieldId.CurrentValue].LongValue;
            set => DataPoints[(int)ParameterFieldId.CurrentValue].LongValue = value;
        }

        internal uint UIntValue
        {
            get => DataPoints[(int)ParameterFieldId.CurrentValue].UIntValue;
            set => DataPoints[(int)ParameterFieldId.CurrentValue].UIntValue = value;
        }

        /// <summary>
        /// Signed view of the DefaultValue data point, paired with UIntDefault.
        /// </summary>
        internal long Default
        {
            get => DataPoints[(int)ParameterFieldId.DefaultValue].LongValue;
            set => DataPoints[(int)ParameterFieldId.DefaultValue].LongValue = value;
        }

        internal uint UIntDefault
        {
            get => DataPoints[(int)ParameterFieldId.DefaultValue].UIntValue;
            set => DataPoints[(int)ParameterFieldId.DefaultValue].UIntValue = value;
        }

        /// <summary>
        /// Compares the signed views. A read-only row never counts as modified, even when its
        /// current value differs from the default.
        /// </summary>
        public override bool Modified => (Value != Default) && !Attributes.HasFlag(RegisterAttributes.ReadOnly);

        public override string StringValue => DataPoints[(int)ParameterFieldId.CurrentValue].Text;

        /// <summary>
        /// Clears only the Unsaved flag on each data point and leaves their other flags as they
        /// are.
        /// </summary>
        public virtual void OnSave()
        {
            foreach (DataPoint dataPoint in DataPoints)
            {
                dataPoint.Attributes &= ~DataPoint.DataAttributes.Unsaved;
            }
        }

        /// <summary>
        /// Every assignment, even of the same value, rebuilds access data, because visibility
        /// depends on the mode.
        /// </summary>
        public ControlMode ControlMode
        {
            get => _controlMode;
            set
            {
                _controlMode = value;
                UpdateAccessData();
            }
        }

        /// <summary>
        /// Every assignment rebuilds access data, since both read-only state and role grants come
        /// from these flags.
        /// </summary>
        public RegisterAttributes Attributes
        {
            get => _attributes;
            set
            {
                _attributes = value;
                UpdateAccessData();
            }
        }

        internal bool ReadOnly => Attributes.HasFlag(RegisterAttributes.ReadOnly);

        /// <summary>
        /// Builds two access sets. dataAccess, for the CurrentValue cell, always grants the three
        /// Q3 users Read, or Read|Write when the register is not read-only. rowAccess starts empty
        /// and gains an entry only when a role flag is set and the register is visible in the
        /// current mode. For example, UserAccess|VisibleInDC in DC mode gives both defaults
        /// Read|Write, while the same flags in PM mode leave the row with no default access.
        /// </summary>
        private void UpdateAccessData()
        {
            AccessData.Builder rowAccess = new();
            AccessData.Builder dataAccess = new();
            bool isReadOnly = Attributes.HasFlag(RegisterAttributes.ReadOnly);

            AccessFlags accessFlags =
                isReadOnly ? AccessFlags.Read : AccessFlags.Read | AccessFlags.Write;
            dataAccess.Users[Q3Users.Q3User] = accessFlags;
            dataAccess.Users[Q3Users.Q3Engineer] = accessFlags;
            dataAccess.Users[Q3Users.Q3Factory] = accessFlags;

            // UserAccess opens the value cell and the row to every user through the default
            // access.
            if (Attributes.HasFlag(RegisterAttributes.UserAccess) && AttributeAllowsControl)
            {
                dataAccess.DefaultAccess = accessFlags;
                rowAccess.DefaultAccess = accessFlags;
            }
            if (Attributes.HasFlag(RegisterAttributes.EngineerAccess) && AttributeAllowsControl)
            {
                rowAccess.Users[Q3Users.Q3Engineer] = accessFlags;
            }
            // Factory access is granted to both the general factory user and the Q3 factory user.
            if (Attributes.HasFlag(RegisterAttributes.FactoryAccess) && AttributeAllowsControl)
            {
                rowAccess.Users[Users.Factory] = accessFlags;
                rowAccess.Users[Q3Users.Q3Factory] = accessFlags;
            }

            ((AccessItem)DataPoints[(int)ParameterFieldId.CurrentValue]).Access = dataAccess.Build();

            // Row-level access is replaced as a whole, so grants from an earlier mode or flag set
            // do not carry over.
            Access = rowAccess.Build();

            // Every other column takes its access from its column definition, using the read-only
            // variant when the register is read-only.
            foreach (Column column in
                     ParameterFieldIdLists.GetDataColumns().Where(c => c.Id != ParameterFieldId.CurrentValue))
            {
                AccessItem item = (AccessItem)DataPoints[(int)column.Id];
                item.Access = isReadOnly ? column.ReadOnlyAccess : column.Access;
            }
        }

        /// <summary>
        /// Any mode outside the five listed gives false, which withholds every role-based row
        /// grant.
        /// </summary>
        private bool AttributeAllowsControl => ControlMode switch
        {
            ControlMode.DC => Attributes.HasFlag(RegisterAttributes.VisibleInDC),
            ControlMode.IOL => Attributes.HasFlag(RegisterAttributes.VisibleInIOL),
            ControlMode.ICL => Attributes.HasFlag(RegisterAttributes.VisibleInICL),
            ControlMode.PM => Attributes.HasFlag(RegisterAttributes.VisibleInPM),
            ControlMode.AF => Attributes.HasFlag(RegisterAttributes.VisibleInAF),
            _ => false,
        };

        /// <summary>
        /// Sends a parameter-info request for uuid and logs the reply. A register is built only
        /// when the drive reports the parameter as found and echoes the same id; otherwise the
        /// result is null. Only the population step is inside the try, so failures of the initial
        /// request are not wrapped.
        /// </summary>
        internal static async Task<Register?> FromDrive(IQ3Com com, uint uuid, IReadOnlyList<string> Path,
            CancellationToken cancellation)
        {
            Response_Parameter_Info result = await com
                .WriteRead<Request_Parameter_Info, Response_Parameter_Info>(
                    new Request_Parameter_Info { MParameterGuidId = uuid }, cancellation)
                .AllowContextSwitch();
            csvLogger.Info("{$id}{$currentValue}{$parameterType}", result.MParameterGuidIdEcho,
                result.MParameterCurrentValue, result.ParameterTypeCase);


            try
            {
                // A reply echoing a different id is treated as not found and yields null rather
                // than a mismatched register.
                return result.MVarWasFound && (result.MParameterGuidIdEcho == uuid)
                    ? await FromProtoRegister(com, result, Path, cancellation).AllowContextSwitch()
                    : null;
            }
            catch (UnknownRegisterTypeException exception)
            {
                logger.Error(exception, "Unrecognized register type for id {id}: {type}", uuid,
                    result.ParameterTypeCase);
                return null;
            }
            catch (IOException e) when (e is not CommunicationFailureException)
            {
                throw new CommunicationFailureException(SYVETEC.MagExplorer.Resources.Resources.SharedErrors.FailedRequest, e);
            }
        }

        /// <summary>
        /// Overload that roots the menu path at the single segment "id".
        /// </summary>
        internal static Task<Register?> FromDrive(IQ3Com com, uint uuid, CancellationToken cancellation) =>
            FromDrive(com, uuid, new[] { "id" }, cancellation);

        /// <summary>
        /// Appends the echoed id to Path to form the register's single menu URI, so path ["id"]
        /// with id 42 gives id/42. Signed and unsigned numeric infos both become NumericParameter,
        /// and a selection with id 0 becomes PasswordSelectionParameter. Any other type case throws
        /// UnknownRegisterTypeException, which FromDrive turns into null.
        /// </summary>
        private static ValueTask<Register> FromProtoRegister(IQ3Com com,
            Response_Parameter_Info parameterInfo, IReadOnlyList<string> Path,
            CancellationToken token)
        {
            ImmutableList<string>.Builder fullPath =
                ImmutableList.CreateBuilder<string>();
            fullPath.AddRange(Path);
            fullPath.Add(parameterInfo.MParameterGuidIdEcho.ToString());

            var menuID = new HashSet<Uri>();
            menuID.Add(UriUtils.PathToUri(fullPath.ToImmutableList()));
            Register register = parameterInfo.ParameterTypeCase switch
            {
                Response_Parameter_Info.ParameterTypeOneofCase.MNumericInfo => new NumericParameter(menuID),
                Response_Parameter_Info.ParameterTypeOneofCase.MSignedNumericInfo => new NumericParameter(menuID),
                Response_Parameter_Info.ParameterTypeOneofCase.MSelectionInfo => parameterInfo
                    .MParameterGuidIdEcho == 0u
                    ? new PasswordSelectionParameter(menuID)
                    : new SelectionParameter(menuID),
                Response_Parameter_Info.ParameterTypeOneofCase.MStringInfo => new StringParameter(menuID),
                Response_Parameter_Info.ParameterTypeOneofCase.MDateTimeInfo => new DateTimeParameter(menuID),
                _ => throw new UnknownRegisterTypeException()
            };
            return register.PopulateFromProtoSuper(com, parameterInfo, token);
        }

        /// <summary>
        /// Attributes are set first, so access data exists before any value is stored. RegisterID
        /// is set before the subclass hook, so the hook sees the id. Name, user id and raw values
        /// are written only after the hook completes.
        /// </summary>
        protected virtual async ValueTask<Register> PopulateFromProtoSuper(IQ3Com com,
            Response_Parameter_Info register, CancellationToken token)
        {
            PopulateRegisterAttributes(register);
            RegisterID = register.MParameterGuidIdEcho;
            await PopulateFromProto(com, register, token).AllowContextSwitch();
            RegisterName = register.MParameterTitle.Value;
            UserID = register.MParameterUserId.Value;
            UIntValue = register.MParameterCurrentValue;
            UIntDefault = register.MParameterDefaultValue;
            return this;
        }

        internal abstract ValueTask<string?> TryWriteStringValue(IQ3Com com, string value,
            CancellationToken token = default);

        /// <summary>
        /// Checks a raw value against this register type's rules and gives a message through
        /// errorString when it fails.
        /// </summary>
        internal abstract bool IsValueValid(uint value, out string errorString);

        protected abstract ValueTask<Register> PopulateFromProto(IQ3Com com,
            Response_Parameter_Info register, CancellationToken token);

        /// <summary>
        /// Compares only the raw current value, so registers of different subclasses holding the
        /// same number count as equal.
        /// </summary>
        public override bool ValueEquals(DataRow? other) => (other is Register) && (UIntValue == ((Register)other).UIntValue);

        /// <summary>
        /// True only when the string-returning overload reports no error; a GuidNotFound status
        /// still throws.
        /// </summary>
        internal virtual async Task<bool> WriteRegister(IQ3Com com, CancellationToken token)
        {
            return await WriteRegister(com, WriteValue, token) == null;
        }

        /// <summary>
        /// GuidNotFound throws FileDriveMismatch. Out-of-range and failed writes are reported as
        /// warnings through reporter and return false. Every other status returns true.
        /// </summary>
        internal virtual async Task<bool> WriteRegister(IQ3Com com, TaskProgressReporter reporter,
            CancellationToken token)
        {
            Response_Write_Parameter parameter = await com.WriteRead<Request_Write_Parameter, Response_Write_Parameter>(
                new Request_Write_Parameter { MParameterGuid = RegisterID, MWriteParameterValue = WriteValue },
                token);
            switch (parameter.MStatus)
            {
                case Write_Parameter_Status.GuidNotFound:
                    throw new FileDriveMismatch(Resources.Q3Drives.FileDriveMismatchWritingStarted);
                case Write_Parameter_Status.OutOfRange:
                    ReportWarning(SYVETEC.MagExplorer.Resources.Resources.SharedErrors.ParameterValueOutOfRangeTemplate,
                        SYVETEC.MagExplorer.Resources.Resources.SharedErrors.ParameterValueOutOfRange,
                        reporter);
                    return false;
                case Write_Parameter_Status.FailedToWrite:
                    ReportWarning(SYVETEC.MagExplorer.Resources.Resources.SharedErrors.WriteFailedTemplate,
                        SYVETEC.MagExplorer.Resources.Resources.SharedErrors.WriteFailed, reporter);
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Sends the given value rather than WriteValue. Out-of-range or failed writes are logged
        /// and return a message formatted with that value and UserID; null means success.
        /// </summary>
        protected internal async ValueTask<string?> WriteRegister(IQ3Com com, uint WriteValue, CancellationToken token)
        {
            Response_Write_Parameter parameter = await com.WriteRead<Request_Write_Parameter, Response_Write_Parameter>(
                new Request_Write_Parameter { MParameterGuid = RegisterID, MWriteParameterValue = WriteValue },
                token);
            switch (parameter.MStatus)
            {
                case Write_Parameter_Status.GuidNotFound:
                    throw new FileDriveMismatch(Resources.Q3Drives.FileDriveMismatchWritingStarted);
                case Write_Parameter_Status.OutOfRange:
                    ReportWarning(SYVETEC.MagExplorer.Resources.Resources.SharedErrors.ParameterValueOutOfRangeTemplate);
                    return string.Format(
                        SYVETEC.MagExplorer.Resources.Resources.SharedErrors.ParameterValueOutOfRangeTemplate,
                        WriteValue, UserID);
                case Write_Parameter_Status.FailedToWrite:
                    ReportWarning(SYVETEC.MagExplorer.Resources.Resources.SharedErrors.WriteFailedTemplate);
                    return string.Format(
                        SYVETEC.MagExplorer.Resources.Resources.SharedErrors.WriteFailedTemplate,
                        WriteValue, UserID);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Wraps the formatted template, the message, the id and the current text in a
        /// ParameterWriteFailed warning.
        /// </summary>
        private void ReportWarning(string template, string message, TaskProgressReporter reporter)
        {
            reporter.ReportWarning(new ParameterWriteFailed(string.Format(template, StringValue, UserID),
                message,
                RegisterID.ToString(), StringValue));
        }

        /// <summary>
        /// Passes the template to NLog with the current text and user id as its arguments.
        /// </summary>
        private void ReportWarning(string template)
        {
            logger.Warn(template, StringValue, UserID);
        }

        /// <summary>
        /// Value sent by the writes that take no explicit value; subclasses may override it to send
        /// something other than the raw current value.
        /// </summary>
        internal virtual uint WriteValue => UIntValue;

        /// <summary>
        /// Read-only comes from the drive's flag or from DriveReader forcing it for this id.
        /// Visibility and role flags are then ORed in, and the single Attributes assignment at the
        /// end triggers one access rebuild.
        /// </summary>
        protected virtual void PopulateRegisterAttributes(Response_Parameter_Info register)
        {
            RegisterAttributes attributes =
                (register.MIsReadonly || DriveComs.DriveReaders.DriveReader.ForceParameterReadOnly(register.MParameterGuidIdEcho))
                    ? RegisterAttributes.ReadOnly
                    : RegisterAttributes.None;

            PopulateRegisterControlModes(ref attributes, register);
            PopulateRegisterUserAccess(ref attributes, register);

            Attributes = attributes;
        }

        /// <summary>
        /// Each true flag in the reply adds its VisibleIn bit and a false one adds None, so flags
        /// only accumulate.
        /// </summary>
        private static void PopulateRegisterControlModes(ref RegisterAttributes attributes,
            Response_Parameter_Info ctrl)
        {
            attributes |= ctrl.MIsInAf ? RegisterAttributes.VisibleInAF : RegisterAttributes.None;
            attributes |= ctrl.MIsInIol ? RegisterAttributes.VisibleInIOL : RegisterAttributes.None;
            attributes |= ctrl.MIsInIcl ? RegisterAttributes.VisibleInICL : RegisterAttributes.None;
            attributes |= ctrl.MIsInDc ? RegisterAttributes.VisibleInDC : RegisterAttributes.None;
            attributes |= ctrl.MIsInPm ? RegisterAttributes.VisibleInPM : RegisterAttributes.None;
        }

        /// <summary>
        /// Adds one role bit for each true access flag in the reply; false flags leave attributes
        /// unchanged.
        /// </summary>
        private static void PopulateRegisterUserAccess(ref RegisterAttributes attributes,
            Response_Parameter_Info access)
        {
            attributes |= access.MHasUserAccess ? RegisterAttributes.UserAccess : RegisterAttributes.None;
            attributes |= access.MHasEngineerAccess ? RegisterAttributes.EngineerAccess : RegisterAttributes.None;
            attributes |= access.MHasFactoryAccess ? RegisterAttributes.FactoryAccess : RegisterAttributes.None;
        }

        /// <summary>
        /// Prints the name "Register" rather than the subclass name, followed by whatever
        /// PrintMembers writes.
        /// </summary>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("Register");
            stringBuilder.Append(" { ");
            if (this.PrintMembers(stringBuilder))
                stringBuilder.Append(' ');
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Appends ControlMode and Attributes after the base members, with a separator only when
        /// the base wrote something. It returns true so that ToString adds the closing space.
        /// </summary>
        protected override bool PrintMembers(StringBuilder builder)
        {
            if (base.PrintMembers(builder))
                builder.Append(", ");
            builder.Append("ControlMode = ");
            builder.Append(this.ControlMode.ToString());
            builder.Append(", Attributes = ");
            builder.Append(this.Attributes.ToString());
            return true;
        }

        /// <summary>
        /// Folds the control mode and attributes into the base hash, matching the fields that
        /// Equals compares.
        /// </summary>
        public override int GetHashCode() =>
            (base.GetHashCode() * -1521134295 + EqualityComparer<ControlMode>.Default.GetHashCode(this._controlMode)) *
            -1521134295 + EqualityComparer<RegisterAttributes>.Default.GetHashCode(this._attributes);

        /// <summary>
        /// Equal when both are the same reference, or when the base row comparison holds and the
        /// control mode and attributes also match.
        /// </summary>
        public virtual bool Equals(Register? other) =>
            (object)this == other ||
            base.Equals((DataRow)other) && EqualityComparer<ControlMode>.Default.Equals(this._controlMode, other._controlMode)
            && EqualityComparer<RegisterAttributes>.Default.Equals(this._attributes, other._attributes);
    }
}
