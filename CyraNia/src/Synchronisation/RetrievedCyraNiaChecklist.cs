/*
 * Holds one checklist's settings: its name, company, location, optional column positions, a global
 * item delay, and counts of valid users, items and readings. The lists it holds are header lines,
 * user names, corrective actions and items. The first constructor presizes most lists as fixed
 * arrays, and the import constructor swaps the user list for a growable one. The nested
 * ChecklistItem gives items an order by name and high limit, which also defines their equality and
 * display text.
 */
using System;
using System.Collections.Generic;

namespace CyraNia.Synchronisation
{
    internal class RetrievedCyraNiaChecklist : IProcessSAFTChecklist
    {
        public RetrievedCyraNiaChecklist(int checklistNumber)
        {
            ChecklistNumber = checklistNumber;
            // Fixed-size arrays start with every slot null, and calling Add on them throws
            // NotSupportedException.
            HeaderLines = new string[4];
            TemperatureCorrectiveActions = new string[10];
            YesNoCorrectiveActions = new string[10];
            UserNames = new string[100];
            // Unlike the arrays, Items starts empty: capacity 300, count 0.
            Items = new List<IChecklistItem>(300);
        }

        /// <summary>
        /// Runs the first constructor, then replaces the 100-slot user array with an empty List so
        /// imported names can be appended.
        /// </summary>
        public RetrievedCyraNiaChecklist(int checklistNumber, bool comingFromImport)
            : this(checklistNumber)
        {
            UserNames = new List<string>();
        }

        public int ChecklistNumber { get; set; }

        public string ChecklistName { get; set; }

        public uint NumberUsersValid { get; set; }

        public bool GenerateExceptionReport { get; set; }

        public uint NumberItemsValid { get; set; }

        public uint NumberTemperatureCorrectiveItemsValid { get; set; }

        public uint NumberYesNoCorrectiveItemsValid { get; set; }

        public string Company { get; set; }

        public string Location { get; set; }

        public int? ItemColumnPosition { get; set; }

        public int? UserColumnPosition { get; set; }

        public int? DateTimeColumnPosition { get; set; }

        public int? ReadingColumnPosition { get; set; }

        public int? HighLimitColumnPosition { get; set; }

        public int? LowLimitColumnPosition { get; set; }

        public int? NoteColumnPosition { get; set; }

        public int? SpareColumnPosition { get; set; }

        public TimeSpan GlobalItemDelay { get; set; }

        public IList<string> UserNames { get; set; }

        public IList<IChecklistItem> Items { get; set; }

        public IList<string> TemperatureCorrectiveActions { get; set; }

        public IList<string> YesNoCorrectiveActions { get; set; }

        public IList<string> HeaderLines { get; set; }
        public uint NumberOfReadingsSavedInChecklist { get; set; }
        public uint NumberOfHighAlarmReadingsSavedInChecklist { get; set; }
        public uint NumberOfLowAlarmReadingsSavedInChecklist { get; set; }
        public uint NumberOfNoReadingsSavedInChecklist { get; set; }

        /// <summary>
        /// Ordering uses the ordinal name first, then HighLimit; LowLimit and DelayApplied take no
        /// part, so items that differ only there are Equal.
        /// </summary>
        public class ChecklistItem : IChecklistItem, IComparable, IComparable<IChecklistItem>, IComparable<ChecklistItem>
        {
            public TORLANOR.CyraNia.Packets.SAFTTemperature HighLimit { get; set; }
            public TORLANOR.CyraNia.Packets.SAFTTemperature LowLimit { get; set; }
            public string Name { get; set; }
            public bool DelayApplied { get; set; }
            /// <summary>
            /// Equal exactly when CompareTo returns 0; Equals(null) gets 1 from the null rule, so
            /// it is false.
            /// </summary>
            public override bool Equals(object obj)
            {
                return CompareTo(obj) == 0;
            }

            /// <summary>
            /// Hashing by Name alone agrees with Equals, since equal items always have
            /// ordinal-equal names; a null Name throws here.
            /// </summary>
            public override int GetHashCode()
            {
                return Name.GetHashCode();
            }

            public int CompareTo(ChecklistItem other)
            {
                return CompareTo((IChecklistItem) other);
            }

            public int CompareTo(IChecklistItem other)
            {
                // Any item sorts after null, so it never equals null.
                if (other == null) return 1;
                // Ordinal comparison uses character codes: "Banana" (B = 66) sorts before "apple"
                // (a = 97).
                var nameValue = String.CompareOrdinal(Name, other.Name);
                if (nameValue == 0)
                {
                    return HighLimit.CompareTo(other.HighLimit);
                }
                return nameValue;
            }

            public int CompareTo(object obj)
            {
                var otherItem = obj as IChecklistItem;
                // Objects that aren't checklist items get an arbitrary order by hash code; null
                // falls through to the null rule.
                if (otherItem == null && obj != null)
                {
                    return GetHashCode().CompareTo(obj.GetHashCode());
                }
                return CompareTo(otherItem);
            }

            public override string ToString()
            {
                // Yes/no items show as Name[YES/NO]; the others list the high limit before the low
                // one, as Name[high - low].
                if (HighLimit.IsYesNo)
                {
                    return Name + "[YES/NO]";
                }
                else
                {
                    return Name + "[" + HighLimit.ToPrettyString() + " - " + LowLimit.ToPrettyString() + "]";
                }
            }
        }
    }
}
