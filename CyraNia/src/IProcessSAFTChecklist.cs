/*
 * Describes, as a contract only, a processed checklist: its number and name, counts of valid
 * users, items and corrective actions, where each kind of data sits as a column, the lists behind
 * those counts, and tallies of saved readings.
 */
using System;
using System.Collections.Generic;

namespace CyraNia
{
    /// <summary>
    /// Processed CyraNia checklist with all data and Items.
    /// </summary>
    public interface IProcessSAFTChecklist
    {
        /// <summary>
        /// Checklist number
        /// </summary>
        int ChecklistNumber { get; }
        string ChecklistName { get; set; }
        uint NumberUsersValid { get; set; }
        bool GenerateExceptionReport { get; set; }
        uint NumberItemsValid { get; set; }
        uint NumberTemperatureCorrectiveItemsValid { get; set; }
        uint NumberYesNoCorrectiveItemsValid { get; set; }
        string Company { get; set; }
        string Location { get; set; }

        /// <summary>
        /// Each position is a nullable int, so an implementer can leave a column with no position
        /// at all.
        /// </summary>
        int? ItemColumnPosition { get; set; }
        int? UserColumnPosition { get; set; }
        int? DateTimeColumnPosition { get; set; }
        int? ReadingColumnPosition { get; set; }
        int? HighLimitColumnPosition { get; set; }
        int? LowLimitColumnPosition { get; set; }
        int? NoteColumnPosition { get; set; }
        int? SpareColumnPosition { get; set; }

        /// <summary>
        /// How long to wait between checking each new Item's data.
        /// </summary>
        TimeSpan GlobalItemDelay { get; set; }

        /// <summary>
        /// Items has only a getter, so callers cannot replace that list itself, unlike the four
        /// other lists here.
        /// </summary>
        IList<string> UserNames { get; set; }
        IList<IChecklistItem> Items { get; }
        IList<string> TemperatureCorrectiveActions { get; set; }
        IList<string> YesNoCorrectiveActions { get; set; }
        IList<string> HeaderLines { get; set; }

        /// <summary>
        /// The reading tallies are unsigned, so none of them can go below zero.
        /// </summary>
        uint NumberOfReadingsSavedInChecklist { get; set; }
        uint NumberOfHighAlarmReadingsSavedInChecklist { get; set; }
        uint NumberOfLowAlarmReadingsSavedInChecklist { get; set; }
        uint NumberOfNoReadingsSavedInChecklist { get; set; }
    }
}
