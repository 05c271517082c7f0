/*
 * Holds write-compatibility counts as two sections of display items: invalid parameters, with
 * three items (below minimum, above maximum, incompatible option), and missing parameters, with
 * two items. Each uint property maps to a fixed section and item position. A property reads back
 * the item's text with uint.Parse and writes by replacing the whole section in the backing
 * observable collection. Callers get the read-only wrapper built once in the constructor, so these
 * replacements reach them as collection changes.
 */
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.ParameterWriting;
using SYVETEC.MagExplorer.Utilities.Utilities;
using static SYVETEC.MagExplorer.Resources.Resources.Shared;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models.ParameterWriting
{
    /// <summary>
    /// A list containing the overview items, grouped into sections.
    ///
    /// The [ReadOnlyObservableList] reflects the changes of the wrapped
    /// collection.
    /// </summary>
    internal class WriteCompatibilityOverviewList : IWriteCompatibilityOverviewList
    {

        private readonly ObservableCollection<WriteCompatibilityListItemSection>
            _overviewItems;

        private readonly ReadOnlyObservableList<WriteCompatibilityListItemSection>
            _overviewItemsReadOnly;

        internal WriteCompatibilityOverviewList()
        {
            // The order of sections and items here sets the positions the properties use: section
            // 0 holds the three invalid-parameter items and section 1 the two missing-parameter
            // items.
            _overviewItems = [
                new WriteCompatibilityListItemSection(
                    InvalidParameters,
                    [
                        new WriteCompatibilityListItem(
                            BelowMinVsDriveDescription, value: 0),
                        new WriteCompatibilityListItem(
                            AboveMaxVsDriveDescription, value: 0),
                        new WriteCompatibilityListItem(
                            IncompatibleOptionVsDrive, value: 0),
                    ]),
                new WriteCompatibilityListItemSection(
                    MissingParameters,
                    [
                        new WriteCompatibilityListItem(
                            MissingDriveParameters,
                            value: 0),
                        new WriteCompatibilityListItem(
                            MissingFileParameters,
                            value: 0),
                    ])
            ];


            _overviewItemsReadOnly = new ReadOnlyObservableList<WriteCompatibilityListItemSection>(_overviewItems);
        }

        internal uint UnderMinimum
        {
            // Parses the stored text, so setting 5 stores "5" and reads back 5; text that is not
            // an unsigned number makes uint.Parse throw.
            get => uint.Parse(_overviewItems[0].OverviewItems[0].Value);

            // The section is not changed in place; its modified copy is assigned through the
            // collection indexer, which raises a replace notification for index 0.
            set => _overviewItems[0] = _overviewItems[0]
                .CopyModifyingList(
                    0, old =>
                    {
                        return old with { Value = value.ToString() };
                    });
        }
        internal uint OverMaximum
        {
            get => uint.Parse(_overviewItems[0].OverviewItems[1].Value);

            set => _overviewItems[0] = _overviewItems[0]
                .CopyModifyingList(
                    1, old =>
                    {
                        return old with { Value = value.ToString() };
                    });
        }

        /// <summary>
        /// Third item of section 0; the getter and setter use the same parse and replace steps as
        /// UnderMinimum.
        /// </summary>
        internal uint InvalidSelection
        {
            get => uint.Parse(_overviewItems[0].OverviewItems[2].Value);

            set => _overviewItems[0] = _overviewItems[0]
                .CopyModifyingList(
                    2, old =>
                    {
                        return old with { Value = value.ToString() };
                    });
        }


        /// <summary>
        /// Reads and replaces item 0 of section 1, the first item listed under missing parameters.
        /// </summary>
        internal uint NotInFile
        {
            get => uint.Parse(_overviewItems[1].OverviewItems[0].Value);

            set => _overviewItems[1] = _overviewItems[1]
                .CopyModifyingList(
                    0, old =>
                    {
                        return old with { Value = value.ToString() };
                    });
        }
        /// <summary>
        /// Item 1 of section 1.
        /// </summary>
        internal uint NotOnDrive
        {
            get => uint.Parse(_overviewItems[1].OverviewItems[1].Value);

            set => _overviewItems[1] = _overviewItems[1]
                .CopyModifyingList(
                    1, old =>
                    {
                        return old with { Value = value.ToString() };
                    });
        }

        public ReadOnlyObservableList<WriteCompatibilityListItemSection> OverviewItems
        {
            get => _overviewItemsReadOnly;
        }
    }
}
