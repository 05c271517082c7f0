namespace com.syvetec.q3.serial_com.features.parameter_information {

  /// <summary>
  /// The validation written by hand into response_parameter_info.proto.cs, whose message class
  /// protoc now emits from Response_Parameter_Info.proto.
  /// </summary>
  internal sealed partial class Response_Parameter_Info : global::SYVETEC.MagExplorer.DriveModels.Q3Drives.protoExtensions.IValidatableResponse
  {
	/// <summary>
	/// Decides whether this reply can be used. Only a numeric reply is checked; every other
	/// parameter kind, and a reply with no kind set, passes. A numeric reply whose radix is Invalid
	/// is accepted only when the drive info is known and its version is at least 3.2.2.0. In that
	/// case the radix is rewritten to Decimal in place, so calling this method changes the message.
	/// A Decimal radix always passes. Any other radix passes only when the precision is zero.
	/// </summary>
	public bool GetIsValid(global::SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.Q3DriveInfo? info) {
	  if (ParameterTypeCase != ParameterTypeOneofCase.MNumericInfo) {
		return true;
	  }
	  switch (MNumericInfo.MRadix) {
		case Radix.Invalid:
		  if (info.HasValue && info.Value.Version >= new global::SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.Q3DriveVersion(3u, 2u, 2u, 0u)) {
			// This correction is written into the message itself. Later readers see Decimal, and a
			// second call takes the Decimal branch and passes without looking at the version
			// again.
			MNumericInfo.MRadix = Radix.Decimal;
			return true;
		  }
		  return false;
		case Radix.Decimal:
		  return true;
		default:
		  // A radix other than Decimal can show no fractional digits. A precision of 0 passes; a
		  // precision of 1 or more fails the reply.
		  return MNumericInfo.MParameterPrecision == 0u;
	  }
	}

	/// <summary>
	/// This is always false, so callers of the interface are told not to ask again when the reply
	/// is invalid.
	/// </summary>
	public bool AllowRetry {
	  get { return false; }
	}

	/// <summary>
	/// Throws a ValidationException naming MNumericInfo when GetIsValid fails. Because validation
	/// runs through GetIsValid, it can also rewrite an Invalid radix to Decimal as a side effect.
	/// </summary>
	void global::SYVETEC.MagExplorer.DriveModels.Q3Drives.protoExtensions.IValidatableResponse.ThrowIfInvalid(global::SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.Q3DriveInfo? driveInfo) {
	  if (!GetIsValid(driveInfo)) {
		throw new global::System.ComponentModel.DataAnnotations.ValidationException(
			new global::System.ComponentModel.DataAnnotations.ValidationResult("Invalid Numeric Information", new[] { "MNumericInfo" }),
			null,
			this);
	  }
	}
  }
}
