using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using TORLANOR.CyraNia.Packets;

namespace CyraNia.Synchronisation
{
    /// <summary>
    /// Shows which checklist is about to go to which CyraNia and, once confirmed, sends the .saft
    /// file to the first attached device. With AutoSend the send starts as soon as the form shows.
    /// </summary>
    public partial class ConfirmSendChecklist : Form
    {
        private readonly string filename;
        private readonly string checklistName;
        private UpdateStatisticsEventArgs statistics;
        private CyraNiaPort thePort;
        private ProcessSAFT process;

        /// <summary>
        /// The checklist is named after name, or after filename when name is empty. Without
        /// statistics the device is asked for them when the form shows.
        /// </summary>
        internal ConfirmSendChecklist(UpdateStatisticsEventArgs stats, string filename, string name)
        {
            InitializeComponent();
            statistics = stats;
            this.filename = filename;
            checklistName = Path.GetFileNameWithoutExtension(string.IsNullOrEmpty(name) ? filename : name);
            ChecklistName.Text = checklistName;
        }

        /// <summary>
        /// Sends without waiting for the user (production use).
        /// </summary>
        public bool AutoSend { get; set; }

        private void ConfirmSendChecklist_Shown(object sender, EventArgs e)
        {
            IList<HIDPortInfo> devices = HIDPort.GetActiveDevices(0x0483u, 0xA07Au);
            if (devices.Count < 1)
            {
                DeviceName.Text = "No CyraNia is connected";
                return;
            }
            Refresh();
            thePort = new CyraNiaPort(new HIDPort(devices[0]));
            process = new ProcessSAFT(thePort, false);
            process.Progress += Progress;
            if (statistics == null)
            {
                statistics = process.GetUpdateStatisticsEventArgs();
            }
            if (statistics == null)
            {
                DeviceName.Text = "Unable to communicate with the CyraNia";
                return;
            }
            DeviceName.Text = statistics.InstrumentName.Trim('\0', ' ') + " (" + thePort.SerialNumber.Trim('\0', ' ') + ")";
            SendButton.Enabled = true;
            if (AutoSend)
            {
                SendButton_Click(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The send runs on the UI thread so that its questions (characters the device can't
        /// show) are asked over this form; the bar follows its progress.
        /// </summary>
        private void SendButton_Click(object sender, EventArgs e)
        {
            SendButton.Enabled = false;
            CancelSending.Enabled = false;
            UseWaitCursor = true;
            process.SendNewConfigurationToCyraNia(false, filename, checklistName, statistics);
            UseWaitCursor = false;
            DialogResult = DialogResult.OK;
        }

        private void Progress(object sender, ProgressEventArgs e)
        {
            progressBar1.Value = Math.Min(Math.Max(e.Value, progressBar1.Minimum), progressBar1.Maximum);
            progressBar1.Update();
        }

        /// <summary>
        /// The port opened for the send is closed with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && (thePort != null))
            {
                process.Progress -= Progress;
                thePort.Dispose();
                thePort = null;
            }
            base.Dispose(disposing);
        }
    }
}
