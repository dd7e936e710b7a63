using System;
using System.Windows.Forms;

namespace CyraNia
{
    partial class SendMultipleCheckLists
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendMultipleCheckLists));
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.listBox2 = new System.Windows.Forms.ListBox();
            this.addItem = new System.Windows.Forms.Button();
            this.removeItem = new System.Windows.Forms.Button();
            this.SendButton = new System.Windows.Forms.Button();
            this.CancelSending = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.MoveChecklistUp = new System.Windows.Forms.Button();
            this.MoveChecklistDown = new System.Windows.Forms.Button();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.RemoveAllButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(13, 37);
            this.listBox1.Name = "listBox1";
            this.listBox1.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBox1.Size = new System.Drawing.Size(224, 238);
            this.listBox1.TabIndex = 0;
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            this.listBox1.MouseDoubleClick += new MouseEventHandler(this.listBox1_MouseDoubleClick);
            // 
            // listBox2
            // 
            this.listBox2.FormattingEnabled = true;
            this.listBox2.Location = new System.Drawing.Point(324, 37);
            this.listBox2.Name = "listBox2";
            this.listBox2.Size = new System.Drawing.Size(245, 238);
            this.listBox2.TabIndex = 1;
            this.listBox2.SelectedIndexChanged += new System.EventHandler(this.listBox2_SelectedIndexChanged);
            this.listBox2.MouseDoubleClick += new MouseEventHandler(this.listBox2_MouseDoubleClick);
            // 
            // addItem
            // 
            this.addItem.Enabled = false;
            this.addItem.Location = new System.Drawing.Point(243, 111);
            this.addItem.Name = "addItem";
            this.addItem.Size = new System.Drawing.Size(75, 23);
            this.addItem.TabIndex = 2;
            this.addItem.Text = "Add >>";
            this.addItem.UseVisualStyleBackColor = true;
            this.addItem.Click += new System.EventHandler(this.addItem_Click);
            // 
            // removeItem
            // 
            this.removeItem.Enabled = false;
            this.removeItem.Location = new System.Drawing.Point(243, 164);
            this.removeItem.Name = "removeItem";
            this.removeItem.Size = new System.Drawing.Size(75, 23);
            this.removeItem.TabIndex = 3;
            this.removeItem.Text = "Remove";
            this.removeItem.UseVisualStyleBackColor = true;
            this.removeItem.Click += new System.EventHandler(this.removeItem_Click);
            // 
            // SendButton
            // 
            this.SendButton.Enabled = false;
            this.SendButton.Location = new System.Drawing.Point(413, 281);
            this.SendButton.Name = "SendButton";
            this.SendButton.Size = new System.Drawing.Size(75, 23);
            this.SendButton.TabIndex = 4;
            this.SendButton.Text = "OK";
            this.SendButton.UseVisualStyleBackColor = true;
            this.SendButton.Click += new System.EventHandler(this.SendButton_Click);
            // 
            // CancelSending
            // 
            this.CancelSending.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelSending.Location = new System.Drawing.Point(494, 281);
            this.CancelSending.Name = "CancelSending";
            this.CancelSending.Size = new System.Drawing.Size(75, 23);
            this.CancelSending.TabIndex = 5;
            this.CancelSending.Text = "Cancel";
            this.CancelSending.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(324, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(182, 23);
            this.label1.TabIndex = 6;
            this.label1.Text = "Checklists going on CyraNia";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // MoveChecklistUp
            // 
            this.MoveChecklistUp.Enabled = false;
            this.MoveChecklistUp.Image = ((System.Drawing.Image)(resources.GetObject("MoveChecklistUp.Image")));
            this.MoveChecklistUp.Location = new System.Drawing.Point(512, 12);
            this.MoveChecklistUp.Name = "MoveChecklistUp";
            this.MoveChecklistUp.Size = new System.Drawing.Size(26, 23);
            this.MoveChecklistUp.TabIndex = 7;
            this.MoveChecklistUp.UseVisualStyleBackColor = true;
            this.MoveChecklistUp.Click += new System.EventHandler(this.MoveChecklistUp_Click);
            // 
            // MoveChecklistDown
            // 
            this.MoveChecklistDown.Enabled = false;
            this.MoveChecklistDown.Image = ((System.Drawing.Image)(resources.GetObject("MoveChecklistDown.Image")));
            this.MoveChecklistDown.Location = new System.Drawing.Point(539, 12);
            this.MoveChecklistDown.Name = "MoveChecklistDown";
            this.MoveChecklistDown.Size = new System.Drawing.Size(26, 23);
            this.MoveChecklistDown.TabIndex = 8;
            this.MoveChecklistDown.UseVisualStyleBackColor = true;
            this.MoveChecklistDown.Click += new System.EventHandler(this.MoveChecklistDown_Click);
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.DropDownWidth = 225;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Items.AddRange(new object[] {
            "Checklists on instrument",
            "Desktop",
            "My Documents",
            "Browse..."});
            this.comboBox1.Location = new System.Drawing.Point(13, 12);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(224, 21);
            this.comboBox1.TabIndex = 9;
            this.comboBox1.DropDown += new System.EventHandler(this.comboBox1_DropDown);
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // RemoveAllButton
            // 
            this.RemoveAllButton.Enabled = false;
            this.RemoveAllButton.Location = new System.Drawing.Point(243, 193);
            this.RemoveAllButton.Name = "RemoveAllButton";
            this.RemoveAllButton.Size = new System.Drawing.Size(75, 23);
            this.RemoveAllButton.TabIndex = 10;
            this.RemoveAllButton.Text = "Remove All";
            this.RemoveAllButton.UseVisualStyleBackColor = true;
            this.RemoveAllButton.Click += new System.EventHandler(this.RemoveAllButtonClicked);
            // 
            // SendMultipleCheckLists
            // 
            this.AcceptButton = this.SendButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelSending;
            this.ClientSize = new System.Drawing.Size(577, 312);
            this.Controls.Add(this.RemoveAllButton);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.MoveChecklistDown);
            this.Controls.Add(this.MoveChecklistUp);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.CancelSending);
            this.Controls.Add(this.SendButton);
            this.Controls.Add(this.removeItem);
            this.Controls.Add(this.addItem);
            this.Controls.Add(this.listBox2);
            this.Controls.Add(this.listBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SendMultipleCheckLists";
            this.ShowIcon = false;
            this.Text = "Choose Checklists to use";
            this.ResumeLayout(false);
        }
        #endregion

    }
}
