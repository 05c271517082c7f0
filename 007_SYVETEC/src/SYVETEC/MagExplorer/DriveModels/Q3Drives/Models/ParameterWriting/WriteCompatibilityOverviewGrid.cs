/*
 * Keeps a fixed set of rows that compare a file with a drive: drive type, version and units, plus
 * a firmware vendor row when the vendors differ. Each row holds a file value, a drive value and an
 * assessment text. Rows start with placeholder text. Each property setter replaces its row with a
 * copy that holds the new value and an assessment recomputed against the other side's current
 * value. Callers see the rows only through a read-only observable wrapper.
 */
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.ParameterWriting;
using SYVETEC.MagExplorer.Resources;
using SYVETEC.MagExplorer.Utilities.Utilities;
using Resources = SYVETEC.MagExplorer.Resources.Resources;
using System.Collections.ObjectModel;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.ParameterWriting
{
    /// <summary>
    /// A overview of key parameters to compare to verify a compatible write
    /// </summary>
    internal class WriteCompatibilityOverviewGrid : IWriteCompatibilityOverviewGrid
    {
        /// <summary>
        /// Generate a <see cref="WriteCompatibilityOverviewGrid"/>
        /// </summary>
        internal WriteCompatibilityOverviewGrid()
        {
            // Builds three rows with placeholder assessments, which stay that way until a file or
            // drive setter runs for that row.
            _overviewItems = GetOverviewItems();
            _overviewItemsReadOnly = new(_overviewItems);
        }

        public WriteCompatibilityOverviewGrid(int firmwareVendorId1, int firmwareVendorId2)
        {
            // Builds four rows; the vendor row at index 3 shows both ids as decimal text. It is
            // always marked not equivalent, and no setter touches it.
            _overviewItems = GetOverviewItemsOEMMismatch(firmwareVendorId1, firmwareVendorId2);
            _overviewItemsReadOnly = new(_overviewItems);
        }

        /// <summary>
        /// Uses ordinal, case-sensitive string equality, so "1.2" against "1.20", or "V" against
        /// "v", gives NotEquivalent.
        /// </summary>
        private static string GetDiffString(string a, string b) => a == b ? MagExplorer.Resources.Resources.Shared.EquivalentString : MagExplorer.Resources.Resources.Shared.NotEquivalent;

        /// <inheritdoc/>
        public string FileDriveType
        {
            get => _overviewItems[0].FileValue;
            set
            {
                // Replacing the element, rather than changing it in place, makes the collection
                // raise a replace notification that bound views can see. The assessment uses the
                // drive value current at this moment. If the drive value is still placeholder
                // text, the result is NotEquivalent until DriveDriveType is set, which recomputes
                // it.
                _overviewItems[0] = _overviewItems[0] with
                {
                    FileValue = value,
                    CompatibilityAssesment = GetDiffString(value, DriveDriveType)
                };
            }
        }

        /// <inheritdoc/>
        public string DriveDriveType
        {
            get => _overviewItems[0].DriveValue;
            set
            {
                // Mirrors the file-side setter, so whichever of the pair is set last decides the
                // row's final assessment.
                _overviewItems[0] = _overviewItems[0] with { DriveValue = value, CompatibilityAssesment = GetDiffString(value, FileDriveType) };
            }
        }

        /// <inheritdoc/>
        public string FileDriveVersion
        {
            get => _overviewItems[1].FileValue;
            set
            {
                // Index 1 is the version row, fixed by the order of items in both builders.
                _overviewItems[1] = _overviewItems[1] with { FileValue = value, CompatibilityAssesment = GetDiffString(value, DriveDriveVersion) };
            }
        }

        /// <inheritdoc/>
        public string DriveDriveVersion
        {
            get => _overviewItems[1].DriveValue;
            set
            {
                _overviewItems[1] = _overviewItems[1] with { DriveValue = value, CompatibilityAssesment = GetDiffString(value, FileDriveVersion) };
            }
        }

        /// <inheritdoc/>
        public string FileUnits
        {
            get => _overviewItems[2].FileValue;
            set
            {
                // Index 2 is the units row, also fixed by the builders, which both put units
                // third.
                _overviewItems[2] = _overviewItems[2] with { FileValue = value, CompatibilityAssesment = GetDiffString(value, DriveUnits) };
            }
        }

        /// <inheritdoc/>
        public string DriveUnits
        {
            get => _overviewItems[2].DriveValue;
            set
            {
                _overviewItems[2] = _overviewItems[2] with { DriveValue = value, CompatibilityAssesment = GetDiffString(value, FileUnits) };
            }
        }

        private static ObservableCollection<WriteCompatibilityOverviewItem> GetOverviewItems()
        {
            return
            [
                new(MagExplorer.Resources.Resources.Shared.DriveTypeString, MagExplorer.Resources.Resources.Shared.PlaceholderText, MagExplorer.Resources.Resources.Shared.PlaceholderText, MagExplorer.Resources.Resources.Shared.PlaceholderText),
                new (MagExplorer.Resources.Resources.Shared.Version, MagExplorer.Resources.Resources.Shared.PlaceholderText, MagExplorer.Resources.Resources.Shared.PlaceholderText, MagExplorer.Resources.Resources.Shared.PlaceholderText),
                new(MagExplorer.Resources.Resources.Shared.HeaderUnits, MagExplorer.Resources.Resources.Shared.PlaceholderText, MagExplorer.Resources.Resources.Shared.PlaceholderText, MagExplorer.Resources.Resources.Shared.PlaceholderText)
            ];
        }

        private static ObservableCollection<WriteCompatibilityOverviewItem> GetOverviewItemsOEMMismatch(int fileVendorId, int driveVendorId)
        {
            return
             [
                new WriteCompatibilityOverviewItem(MagExplorer.Resources.Resources.Shared.DriveTypeString, MagExplorer.Resources.Resources.Shared.PlaceholderText, MagExplorer.Resources.Resources.Shared.PlaceholderText, MagExplorer.Resources.Resources.Shared.PlaceholderText),
                new (MagExplorer.Resources.Resources.Shared.Version, MagExplorer.Resources.Resources.Shared.PlaceholderText, MagExplorer.Resources.Resources.Shared.PlaceholderText, MagExplorer.Resources.Resources.Shared.PlaceholderText),
                new (MagExplorer.Resources.Resources.Shared.HeaderUnits, MagExplorer.Resources.Resources.Shared.PlaceholderText, MagExplorer.Resources.Resources.Shared.PlaceholderText, MagExplorer.Resources.Resources.Shared.PlaceholderText),
                new (MagExplorer.Resources.Resources.Shared.FirmwareOEMBranchLabel, $"{fileVendorId}", $"{driveVendorId}" , MagExplorer.Resources.Resources.Shared.NotEquivalent)
             ];
        }

        /// <summary>
        /// Explicit interface implementation, so the rows are reachable only through the interface
        /// and only in read-only form.
        /// </summary>
        ReadOnlyObservableList<WriteCompatibilityOverviewItem> IWriteCompatibilityOverviewGrid.OverviewItems => _overviewItemsReadOnly;
        private readonly ReadOnlyObservableList<WriteCompatibilityOverviewItem> _overviewItemsReadOnly;
        /// <summary>
        /// Setters index this list directly, so adding or reordering rows in either builder moves
        /// every property's target.
        /// </summary>
        private readonly ObservableCollection<WriteCompatibilityOverviewItem> _overviewItems;
    }
}
