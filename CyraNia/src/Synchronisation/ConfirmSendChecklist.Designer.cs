using System;
using System.Windows.Forms;

namespace CyraNia.Synchronisation
{
    partial class ConfirmSendChecklist
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Label label1;
        private Label label2;
        private Label ChecklistName;
        private Label DeviceName;
        private ProgressBar progressBar1;
        private Button SendButton;
        private Button CancelSending;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.ChecklistName = new System.Windows.Forms.Label();
            this.DeviceName = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SendButton = new System.Windows.Forms.Button();
            this.CancelSending = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(90, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Send checklist:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 38);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 20);
            this.label2.TabIndex = 1;
            this.label2.Text = "To CyraNia:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ChecklistName
            // 
            this.ChecklistName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.ChecklistName.Location = new System.Drawing.Point(108, 12);
            this.ChecklistName.Name = "ChecklistName";
            this.ChecklistName.Size = new System.Drawing.Size(250, 20);
            this.ChecklistName.TabIndex = 2;
            this.ChecklistName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DeviceName
            // 
            this.DeviceName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.DeviceName.Location = new System.Drawing.Point(108, 38);
            this.DeviceName.Name = "DeviceName";
            this.DeviceName.Size = new System.Drawing.Size(250, 20);
            this.DeviceName.TabIndex = 3;
            this.DeviceName.Text = "pending";
            this.DeviceName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(15, 68);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(343, 20);
            this.progressBar1.TabIndex = 4;
            // 
            // SendButton
            // 
            this.SendButton.Enabled = false;
            this.SendButton.Location = new System.Drawing.Point(202, 98);
            this.SendButton.Name = "SendButton";
            this.SendButton.Size = new System.Drawing.Size(75, 23);
            this.SendButton.TabIndex = 5;
            this.SendButton.Text = "Send";
            this.SendButton.UseVisualStyleBackColor = true;
            this.SendButton.Click += new System.EventHandler(this.SendButton_Click);
            // 
            // CancelSending
            // 
            this.CancelSending.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelSending.Location = new System.Drawing.Point(283, 98);
            this.CancelSending.Name = "CancelSending";
            this.CancelSending.Size = new System.Drawing.Size(75, 23);
            this.CancelSending.TabIndex = 6;
            this.CancelSending.Text = "Cancel";
            this.CancelSending.UseVisualStyleBackColor = true;
            // 
            // ConfirmSendChecklist
            // 
            this.AcceptButton = this.SendButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelSending;
            this.ClientSize = new System.Drawing.Size(370, 133);
            this.Controls.Add(this.CancelSending);
            this.Controls.Add(this.SendButton);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.DeviceName);
            this.Controls.Add(this.ChecklistName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfirmSendChecklist";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Send Checklist to CyraNia";
            this.Shown += new System.EventHandler(this.ConfirmSendChecklist_Shown);
            this.ResumeLayout(false);
        }
        #endregion

    }
}
