using System;
using System.Windows.Forms;

namespace CyraNia
{
    partial class ImportFile
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Label statusLabel;
        private ProgressBar progressBar1;
        private CheckedListBox checklistList;
        private Button ImportButton;
        private Button CancelImport;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.statusLabel = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.checklistList = new System.Windows.Forms.CheckedListBox();
            this.ImportButton = new System.Windows.Forms.Button();
            this.CancelImport = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // statusLabel
            // 
            this.statusLabel.Location = new System.Drawing.Point(12, 9);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(330, 23);
            this.statusLabel.TabIndex = 0;
            this.statusLabel.Text = "Reading the checklists from the CyraNia...";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(15, 35);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(327, 23);
            this.progressBar1.TabIndex = 1;
            // 
            // checklistList
            // 
            this.checklistList.CheckOnClick = true;
            this.checklistList.FormattingEnabled = true;
            this.checklistList.Location = new System.Drawing.Point(15, 35);
            this.checklistList.Name = "checklistList";
            this.checklistList.Size = new System.Drawing.Size(327, 124);
            this.checklistList.TabIndex = 2;
            this.checklistList.Visible = false;
            // 
            // ImportButton
            // 
            this.ImportButton.Enabled = false;
            this.ImportButton.Location = new System.Drawing.Point(186, 169);
            this.ImportButton.Name = "ImportButton";
            this.ImportButton.Size = new System.Drawing.Size(75, 23);
            this.ImportButton.TabIndex = 3;
            this.ImportButton.Text = "Import";
            this.ImportButton.UseVisualStyleBackColor = true;
            this.ImportButton.Click += new System.EventHandler(this.ImportButton_Click);
            // 
            // CancelImport
            // 
            this.CancelImport.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelImport.Location = new System.Drawing.Point(267, 169);
            this.CancelImport.Name = "CancelImport";
            this.CancelImport.Size = new System.Drawing.Size(75, 23);
            this.CancelImport.TabIndex = 4;
            this.CancelImport.Text = "Cancel";
            this.CancelImport.UseVisualStyleBackColor = true;
            // 
            // ImportFile
            // 
            this.AcceptButton = this.ImportButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelImport;
            this.ClientSize = new System.Drawing.Size(354, 204);
            this.Controls.Add(this.CancelImport);
            this.Controls.Add(this.ImportButton);
            this.Controls.Add(this.checklistList);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.statusLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportFile";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Import Checklists from CyraNia";
            this.Shown += new System.EventHandler(this.ImportFile_Shown);
            this.ResumeLayout(false);
        }
        #endregion

    }
}
