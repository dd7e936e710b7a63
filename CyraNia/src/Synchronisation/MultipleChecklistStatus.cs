/*
 * Shows a modal progress window while ProcessSAFT sends several checklists to a device. Loading
 * the form starts the send on a worker task. The form subscribes to the process's Progress event
 * and maps each report onto one bar, giving each checklist a 100-unit slice. The window closes
 * itself with Cancel when the overall value reaches the end, or when the task finishes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace CyraNia.Synchronisation
{
    public class MultipleChecklistStatus : Office2007Form
    {
        private readonly ProcessSAFT _process;
        private readonly List<SendMultipleCheckLists.DisplayPathItem> _filenames;
        private System.ComponentModel.IContainer components;
        private ProgressBar progressBar1;
        private Label label1;

        internal MultipleChecklistStatus(ProcessSAFT process, List<SendMultipleCheckLists.DisplayPathItem> filenames)
        {
            _process = process;
            _filenames = filenames;
            InitializeComponent();
            // Subscribed after InitializeComponent so the label and bar exist before the first
            // report. Dispose removes the subscription.
            _process.Progress += Progress;
            // Each checklist owns 100 units; three checklists give a maximum of 300.
            this.progressBar1.Maximum = _filenames.Count*100;
        }

        void Progress(object sender, ProgressEventArgs progressEventArgs)
        {
            // MultipleChecklistProgress is read as a zero-based index into _filenames. Index 1 of
            // 3 shows "(2/3)".
            UpdateText(label1,
                       "Sending " +
                       Path.GetFileNameWithoutExtension(_filenames[_process.MultipleChecklistProgress].ToString()) +
                       " (" + (_process.MultipleChecklistProgress+1) + "/" + _filenames.Count + ")");
            // Overall value = per-checklist value + index × 100. For example, 40 % through the
            // second of three files gives 40 + 100 = 140 of 300.
            UpdateProgressValue(progressBar1,progressEventArgs.Value+ (_process.MultipleChecklistProgress*100));
            if (progressEventArgs.Value + (_process.MultipleChecklistProgress*100) >= _filenames.Count*100)
            {
                DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Progress may be raised from the send task, so the label is updated through BeginInvoke
        /// when called off its UI thread.
        /// </summary>
        private void UpdateText(Label label, string text)
        {
            if(label.InvokeRequired)
            {
// ReSharper disable RedundantTypeArgumentsOfMethod - it's all to do with the ambiguous invocation of a method with a delegate function.
                label.BeginInvoke(new Action<Label, string>(UpdateText), label, text);
// ReSharper restore RedundantTypeArgumentsOfMethod
            }
            else
            {
                label.Text = text;
            }
        }
        private void UpdateProgressValue(ProgressBar progressBar, int value)
        {
            if (progressBar.InvokeRequired)
            {
// ReSharper disable RedundantTypeArgumentsOfMethod - it's all to do with the ambiguous invocation of a method with a delegate function.
                progressBar.BeginInvoke(new Action<ProgressBar, int>(UpdateProgressValue), progressBar, value);
// ReSharper restore RedundantTypeArgumentsOfMethod
            }
            else
            {
                // Out-of-range values are clamped because ProgressBar.Value throws outside
                // Minimum..Maximum.
                if(value > progressBar.Maximum)
                {
                    progressBar.Value = progressBar.Maximum;
                }
                else if (value < progressBar.Minimum)
                {
                    progressBar.Value = progressBar.Minimum;
                }
                else
                {
                    progressBar.Value = value;
                }
            }
        }
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources;
        /// false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            // Unsubscribing stops later progress reports from reaching this disposed form.
            _process.Progress -= Progress;
        }

        private void MultipleChecklistStatus_Load(object sender, EventArgs e)
        {
            // The window closes when the send ends, also when it fails before its last progress.
            Task.Factory.StartNew(() => _process.SendMultipleChecklists(_filenames))
                .ContinueWith(t => DialogResult = DialogResult.Cancel, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void InitializeComponent()
        {
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(15, 34);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(451, 25);
            this.progressBar1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Preparing...";
            // 
            // MultipleChecklistStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(497, 78);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.progressBar1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MultipleChecklistStatus";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "CyraNia Send Checklists to Device";
            this.Load += new System.EventHandler(this.MultipleChecklistStatus_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
