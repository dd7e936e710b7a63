using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using CyraNia.Synchronisation;
using TORLANOR.CyraNia.Packets;

namespace CyraNia
{
    /// <summary>
    /// Reads the checklists held on the first attached CyraNia and hands each one back, as a
    /// Document with its name, through openDocument. With several checklists the user picks which
    /// to import, unless DoNotAskWhichToImport is set.
    /// </summary>
    public partial class ImportFile : Form
    {
        private readonly List<OpenDocumentEventArgs> imported = new List<OpenDocumentEventArgs>();

        public ImportFile()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every checklist read is raised without asking, in the device's order.
        /// </summary>
        public bool DoNotAskWhichToImport { get; set; }

        /// <summary>
        /// Raised on the UI thread, once for each checklist chosen.
        /// </summary>
        public event EventHandler<OpenDocumentEventArgs> openDocument;

        /// <summary>
        /// The read runs off the UI thread; the form only shows its progress.
        /// </summary>
        private void ImportFile_Shown(object sender, EventArgs e)
        {
            IList<HIDPortInfo> devices = HIDPort.GetActiveDevices(0x0483u, 0xA07Au);
            if (devices.Count < 1)
            {
                statusLabel.Text = "No CyraNia is connected.";
                return;
            }
            Task.Factory.StartNew(() => ReadDocuments(devices[0])).ContinueWith(t => BeginInvoke(new Action<IList<OpenDocumentEventArgs>>(ShowDocuments), t.Exception == null ? t.Result : null));
        }

        /// <summary>
        /// A device that holds no readings is still read in full, because DoingImport keeps the
        /// sync going past the empty reading count. Returns null when the read did not finish.
        /// </summary>
        private IList<OpenDocumentEventArgs> ReadDocuments(HIDPortInfo device)
        {
            using (var port = new CyraNiaPort(new HIDPort(device)))
            using (var process = new ProcessSAFT(port, false))
            {
                process.DoingImport = true;
                process.Progress += (s, e) => BeginInvoke(new Action(() => progressBar1.Value = Math.Min(Math.Max(e.Value, 0), 100)));
                process.Process();
                if (!process.GotAllData)
                {
                    return null;
                }
                RetrievedCyraNiaInformation info = process.RetrievedInfo;
                return info.CheckLists.OrderBy(c => c.Key).Take(info.NumberOfConfigurationsValid)
                    .Select(c => new OpenDocumentEventArgs(MakeDocument(info, c.Value), c.Value.ChecklistName.Trim('\0', ' ')))
                    .ToList();
            }
        }

        /// <summary>
        /// Builds the editor's Document from one checklist as the device holds it. Limits come back
        /// in Celsius, as a Document keeps them, and yes/no items take the MaxValue/MinValue pair.
        /// </summary>
        internal static Document MakeDocument(RetrievedCyraNiaInformation info, IProcessSAFTChecklist checklist)
        {
            char[] trimChars = { '\0', ' ' };
            var d = new Document
            {
                CompanyName = (checklist.Company ?? string.Empty).Trim(trimChars),
                Location = (checklist.Location ?? string.Empty).Trim(trimChars),
                DateFormatIsUS = info.DateFormat == SAFTconfigPacket.DateFormat.US,
                TimeFormatIs24 = info.TimeFormat == SAFTconfigPacket.TimeFormat.Mode24,
                UnitsInF = info.MeasurementUnits == SAFTconfigPacket.UnitsType.Fahrenheit,
                GenerateExceptionReport = checklist.GenerateExceptionReport,
                GlobalItemDelay = checklist.GlobalItemDelay,
                // A device with no image of its own gives a document with none.
                HeaderImage = info.ReportedImageSize > 0 && info.HeaderImage != null ? info.HeaderImage : new byte[0],
                DateTimeColumnNo = checklist.DateTimeColumnPosition,
                ItemColumnNo = checklist.ItemColumnPosition,
                UserColumnNo = checklist.UserColumnPosition,
                ReadingColumnNo = checklist.ReadingColumnPosition,
                HighLimitColumnNo = checklist.HighLimitColumnPosition,
                LowLimitColumnNo = checklist.LowLimitColumnPosition,
                NotesColumnNo = checklist.NoteColumnPosition
            };
            if (checklist.HeaderLines != null)
            {
                d.HeaderLine1 = checklist.HeaderLines.ElementAtOrDefault(0);
                d.HeaderLine2 = checklist.HeaderLines.ElementAtOrDefault(1);
                d.HeaderLine3 = checklist.HeaderLines.ElementAtOrDefault(2);
                d.HeaderLine4 = checklist.HeaderLines.ElementAtOrDefault(3);
            }
            d.Users.AddRange(checklist.UserNames.Take((int)checklist.NumberUsersValid).Where(u => u != null).Select(u => u.Trim(trimChars)));
            d.RemedialActions.AddRange(checklist.TemperatureCorrectiveActions.Take((int)checklist.NumberTemperatureCorrectiveItemsValid).Where(a => a != null).Select(a => a.Trim(trimChars)));
            if (checklist.YesNoCorrectiveActions != null)
            {
                d.YesNoRemedialActions.AddRange(checklist.YesNoCorrectiveActions.Take((int)checklist.NumberYesNoCorrectiveItemsValid).Where(a => a != null).Select(a => a.Trim(trimChars)));
            }
            foreach (IChecklistItem item in checklist.Items.Where(i => i != null))
            {
                bool yesNo = item.HighLimit.IsYesNo && item.LowLimit.IsYesNo;
                d.Items.Add(new DocumentItem
                {
                    Name = item.Name.Trim(trimChars),
                    HighLimit = yesNo ? decimal.MaxValue : ToCelsius(item.HighLimit),
                    LowLimit = yesNo ? decimal.MinValue : ToCelsius(item.LowLimit),
                    ApplyGlobalDelayFlag = item.DelayApplied
                });
            }
            return d;
        }

        /// <summary>
        /// A Fahrenheit limit is not rounded in Celsius, so it shows again as the device's own
        /// value: 41 °F gives 5 and 38.5 °F gives 3.6111…, shown as 38.5.
        /// </summary>
        private static decimal ToCelsius(SAFTTemperature value)
        {
            if (value.Units == SAFTconfigPacket.UnitsType.Fahrenheit)
            {
                return (value.ToDecimal() - 32.0m) / 1.8m;
            }
            return value.ToDecimal();
        }

        /// <summary>
        /// One checklist, or DoNotAskWhichToImport, raises them all at once. Otherwise the list is
        /// shown with every checklist ticked and Import raises the ticked ones.
        /// </summary>
        private void ShowDocuments(IList<OpenDocumentEventArgs> documents)
        {
            if (documents == null)
            {
                statusLabel.Text = "Unable to read the checklists from the CyraNia.";
                return;
            }
            imported.AddRange(documents);
            if (DoNotAskWhichToImport || imported.Count == 1)
            {
                RaiseOpenDocuments(imported);
                return;
            }
            statusLabel.Text = "Choose the checklists to import:";
            progressBar1.Visible = false;
            foreach (OpenDocumentEventArgs document in imported)
            {
                checklistList.Items.Add(document.checklistName, true);
            }
            checklistList.Visible = true;
            ImportButton.Enabled = imported.Count > 0;
        }

        private void ImportButton_Click(object sender, EventArgs e)
        {
            RaiseOpenDocuments(checklistList.CheckedIndices.Cast<int>().Select(i => imported[i]).ToList());
        }

        private void RaiseOpenDocuments(IList<OpenDocumentEventArgs> documents)
        {
            var handler = openDocument;
            if (handler != null)
            {
                foreach (OpenDocumentEventArgs document in documents)
                {
                    handler(this, document);
                }
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// One checklist read from the device: the document and the name it has there.
        /// </summary>
        public class OpenDocumentEventArgs : EventArgs
        {
            public OpenDocumentEventArgs(Document document, string name)
            {
                theDocument = document;
                checklistName = name;
            }

            public Document theDocument;
            public string checklistName;
        }
    }
}
