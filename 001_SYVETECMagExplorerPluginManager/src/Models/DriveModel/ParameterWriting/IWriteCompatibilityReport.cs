using System.ComponentModel;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.ParameterWriting
{
	/// <summary>
	/// Represents the result of comparison between parameters to write and the ones
	/// accepted by the drive.
	/// </summary>
	public interface IWriteCompatibilityReport : INotifyPropertyChanged, IDisposable
	{
		/// <summary>
		/// Returns true if the user can e.g. close an open report dialog or similar.
		/// </summary>
		public bool AllowCancel { get; }

		/// <summary>
		/// Gets the table that is being written to the drive.
		/// </summary>
		public Table FileParameters { get; }

		/// <summary>
		/// Gets the table that is currently in the drive.
		/// </summary>
		public Table DriveParameters { get; }

		/// <summary>
		/// Gets the firmware version of the file to flash.
		/// </summary>
		public string FileFirmwareVersion { get; }

		/// <summary>
		/// Gets the current firmware version in the drive.
		/// </summary>
		public string DriveFirmwareVersion { get; }

		/// <summary>
		/// Gets the IDs of the parameters that are different in the file and drive parameters.
		/// </summary>
		public IEnumerable<ulong> ParameterDiffIDs { get; }

		/// <summary>
		/// Gets the number of parameters that are different in the file and drive parameters.
		/// </summary>
		public uint ParameterDifferencesCount { get; }

		/// <summary>
		/// Gets whether there are any parameters to be written.
		/// </summary>
		public bool HasParametersToWrite { get; }

		/// <summary>
		/// Gets the number of parameters that would fail the value check when writing.
		/// </summary>
		public uint ParametersInvalidValueCount { get; }

		/// <summary>
		/// Gets whether the report should be shown to the user before writing to the drive.
		/// </summary>
		public bool ShouldDisplayBeforeWrite { get; }

		/// <summary>
		/// Gets whether the user is able to write the parameters.
		/// </summary>
		public bool CanWrite { get; }

		/// <summary>
		/// Gets whether the user is able to at least partially write the parameters.
		/// </summary>
		public bool CanBypass { get; }

		/// <summary>
		/// Gets whether the user is able to fix value issues and write the parameters if
		/// <see cref="CanBypass"/> is <see langword="true"/>.
		/// </summary>
		public bool CanFix { get; }

		/// <summary>
		/// Gets the reason why the parameters cannot be written if <see cref="CanBypass"/>
		/// is <see langword="false"/>.
		/// </summary>
		public string ReasonForIncompatibility { get; }

		/// <summary>
		/// Verifies that the drive is still connected and the contents of its parameter
		/// table is still the same as what is expected.
		/// </summary>
		/// <returns>
		/// <see langword="true"/> if the check passes; otherwise, <see langword="false"/>.
		/// </returns>
		public ValueTask<bool> VerifyChanges();

		/// <summary>
		/// Writes the changed parameters with compatible values only.
		/// </summary>
		/// <param name="reporter">The reporter to be used.</param>
		/// <returns>The task to write the parameters.</returns>
		public Task Write(TaskProgressReporterBuilder reporter);

		/// <summary>
		/// Writes all the changed parameters.
		/// </summary>
		/// <param name="reporter">The reporter to be used.</param>
		/// <returns>The task to write the parameters.</returns>
		public Task WriteAll(TaskProgressReporterBuilder reporter);

		/// <summary>
		/// Writes all the changed parameters including the ones with invalid value,
		/// i.e. marginal out of range issues.
		/// </summary>
		/// <param name="reporter">The reporter to be used.</param>
		/// <returns>The task to write the parameters.</returns>
		public Task WriteAllWithInvalids(TaskProgressReporterBuilder reporter);

		/// <summary>
		/// Gets the <see cref="IWriteCompatibilityOverviewGrid"/> for this report.
		/// <see langword="null"/> if not available.
		/// </summary>
		public IWriteCompatibilityOverviewGrid? WriteCompatibilityOverviewGrid
		{
			// A default interface implementation: reports that do not provide a grid view inherit
			// null, so callers must check for null.
			get => null;
		}

		/// <summary>
		/// Gets the <see cref="IWriteCompatibilityOverviewList"/> for this report.
		/// <see langword="null"/> if not available.
		/// </summary>
		public IWriteCompatibilityOverviewList? WriteCompatibilityOverviewList
		{
			// Also null by default; an implementer overrides this member only when it provides a
			// list view.
			get => null;
		}
	}
}
