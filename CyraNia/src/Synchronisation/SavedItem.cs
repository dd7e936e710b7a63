/*
 * Holds one saved checklist reading for the synchronisation screens, either filled from an export
 * row or left at defaults by the parameterless constructor. The row constructor copies the
 * reading, its limits, user, notes and remedial action, fixes ChecklistNumber to One and
 * ChecklistName to empty, and formats TakenAt into TakenAtString through
 * ProcessSAFT.MakeDateString. NotesDetails, ReadingDetails and DisplayLimitsValue are rebuilt from
 * these properties on every read for display.
 */
using System;


using System.ComponentModel;
using System.Text;
using CyraNia.Export;
using TORLANOR.CyraNia.Packets;
using CyraNia.Properties;

namespace CyraNia.Synchronisation
{
    /// <summary>
    /// ExpandableObjectConverter lets a property grid expand the item into its properties.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class SavedItem : ISavedItem
    {
        public SavedItem(ExportForm.ReadInRow rir, IProcessSAFT pst)
        {
            this.ChecklistNumber = ChecklistPosition.One;
            this.HighLimit = rir.HighLimit;
            this.Item = rir.Item;
            this.ChecklistName = string.Empty;
            this.LowLimit = rir.LowLimit;
            this.Notes = rir.Note;
            this.RemedialChosen = rir.RemedialActionChosen;
            this.NotesDetails.Notes = Notes;
            this.NotesDetails.RemedialChosen = RemedialChosen;
            this.TakenAt = rir.TakenAt;
            this.User = rir.User;
            this.Reading = rir.Reading;
            this.TakenAtString = ProcessSAFT.MakeDateString(pst, this.TakenAt, false);
        }

        public SavedItem()
        {
        }

        public SavedItemNotesDetails NotesDetails
        {
            get
            {
                // Each read returns a new snapshot, so changing the returned object does not
                // change this item; the setter copies back Notes only, not RemedialChosen.
                return new
                    SavedItemNotesDetails(this.Notes, this.RemedialChosen);
            }
            set
            {
                this.Notes = value.Notes;
            }

        }

        /// <summary>
        /// Used by the datagrid in the synchronisation form.
        /// </summary>
        public SavedItemReadingDetails ReadingDetails
        {
            get
            {
                // A new holder is built on every read, copying the three temperatures.
                var x = new SavedItemReadingDetails();
                x.HighLimit = HighLimit;
                x.LowLimit = LowLimit;
                x.Reading = Reading;
                return x;
            }
        }


        public string RemedialChosen
        {
            get;
            set;
        }

        public ChecklistPosition ChecklistNumber
        {
            get;
            set;
        }

        public int ReadingNo
        {
            get;
            set;
        }

        public string User
        {
            get;
            set;
        }

        public string Item
        {
            get;
            set;
        }

        public string ChecklistName
        {
            get;
            set;
        }

        public SAFTTemperature HighLimit
        {
            get;
            set;
        }

        public SAFTTemperature LowLimit
        {
            get;
            set;
        }

        public SAFTTemperature Reading
        {
            get;
            set;
        }

        public DateTime TakenAt
        {
            get;
            set;
        }

        public string TakenAtString
        {
            get;
            set;
        }

        public string Notes
        {
            get;
            set;
        }

        public class SavedItemNotesDetails
        {
            public SavedItemNotesDetails(string notes, string remedial)
            {
                Notes = notes;
                RemedialChosen = remedial;
            }

            public string Notes
            {
                get;
                set;
            }

            public string RemedialChosen
            {
                get;
                set;
            }

            public override string ToString()
            {
                // Cells bound to this object show the note text.
                return this.Notes;
            }
        }

        public string DisplayLimitsValue
        {
            get
            {
                // Empty text when either limit is missing; the yes/no check looks only at
                // HighLimit.
                if (this.HighLimit == null || this.LowLimit == null)
                {
                    return string.Empty;
                }
                if (HighLimit.IsYesNo)
                {
                    return Resources.YES_NO;
                }

                try
                {
                    // Each limit becomes a resource label and one line ending in a line break,
                    // holding the value with one decimal or the Error resource: limits 8 and 3
                    // give HI_COLON_SPACE then 8.0, a new line, LO_COLON_SPACE then 3.0, and a
                    // final new line.
                    var x = new StringBuilder();
                    x.Append(Resources.HI_COLON_SPACE);
                    x.AppendLine(HighLimit.IsError ? Resources.Error : HighLimit.ToDecimal().ToString("0.0"));
                    x.Append(Resources.LO_COLON_SPACE);
                    x.AppendLine(LowLimit.IsError ? Resources.Error : LowLimit.ToDecimal().ToString("0.0"));
                    return x.ToString();
                }
                catch (Exception)
                {
                }
                // Reached only when formatting throws, which also yields empty text.
                return String.Empty;
            }
        }


        /// <summary>
        /// Plain holder filled by ReadingDetails.
        /// </summary>
        public class SavedItemReadingDetails
        {
            public SAFTTemperature HighLimit
            {
                get;
                set;
            }

            public SAFTTemperature LowLimit
            {
                get;
                set;
            }

            public SAFTTemperature Reading
            {
                get;
                set;
            }


        }
    }
}
