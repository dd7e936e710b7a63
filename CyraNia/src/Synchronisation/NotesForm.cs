using System;
using System.Windows.Forms;
using CyraNia.Editor;
using CyraNia.Properties;

namespace CyraNia.Synchronisation
{
    /// <summary>
    /// Shows the readings of one or more report PDFs so a note can be typed against each reading;
    /// saving writes the reports again, notes included.
    /// </summary>
    public partial class NotesForm : Form
    {
        private readonly string[] files;
        private readonly Func<IProcessSAFT, string, ChecklistPosition, int> save;

        /// <summary>
        /// files[i] is the report of checklist i, in the order the sync writes them; save writes
        /// one report and returns 0 when it could not.
        /// </summary>
        public NotesForm(IProcessSAFT info, string[] files, Func<IProcessSAFT, string, ChecklistPosition, int> save)
        {
            InitializeComponent();
            this.files = files;
            this.save = save;
            notesView.FileName = files;
            notesView.TheRawData = info;
            Text = "Notes - " + info.InstrumentName;
        }

        /// <summary>
        /// Writes every report with the notes as they stand. A report that can't be written is
        /// reported, and the notes then count as unsaved.
        /// </summary>
        internal bool SaveNotes()
        {
            var saved = true;
            for (var i = 0; i < files.Length; i++)
            {
                if (save(notesView.TheRawData, files[i], (ChecklistPosition)i) == 0)
                {
                    saved = false;
                    MessageBox.Show(this, Resources.ProcessSAFT_Save_CyraNia_encountered_an_error_saving_your_document__please_retry,
                        Resources.ProcessSAFT_Save_CyraNia_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            notesView.IsDirty = !saved;
            return saved;
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            if (SaveNotes())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void printButton_Click(object sender, EventArgs e)
        {
            NotesUserControl.DoPrint(notesView, this);
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
