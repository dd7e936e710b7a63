using System;
using System.Windows.Forms;

namespace CyraNia.Synchronisation
{
    partial class ConfigureDevice
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private TableLayoutPanel tableLayoutPanel1;
        private Label label1;
        private Label CurrentDeviceName;
        private Label label2;
        private Label DeviceSerialNumber;
        private Label label3;
        private Label FirmwareVersion;
        private Label label4;
        private Label ProtocolVersion;
        private Label label5;
        private Label Units;
        private Label SensorTrimLabel;
        private Label SensorTrim;
        private Label label7;
        private Label Clock;
        private Label label8;
        private Label Battery;
        private Button ChangeNameButton;
        private Button CloseButton;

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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.CurrentDeviceName = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.DeviceSerialNumber = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.FirmwareVersion = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.ProtocolVersion = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.Units = new System.Windows.Forms.Label();
            this.SensorTrimLabel = new System.Windows.Forms.Label();
            this.SensorTrim = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.Clock = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.Battery = new System.Windows.Forms.Label();
            this.ChangeNameButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "Name:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // CurrentDeviceName
            // 
            this.CurrentDeviceName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CurrentDeviceName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.CurrentDeviceName.Name = "CurrentDeviceName";
            this.CurrentDeviceName.TabIndex = 1;
            this.CurrentDeviceName.Text = "pending";
            this.CurrentDeviceName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "Serial Number:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // DeviceSerialNumber
            // 
            this.DeviceSerialNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DeviceSerialNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.DeviceSerialNumber.Name = "DeviceSerialNumber";
            this.DeviceSerialNumber.TabIndex = 3;
            this.DeviceSerialNumber.Text = "pending";
            this.DeviceSerialNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label3.Name = "label3";
            this.label3.TabIndex = 4;
            this.label3.Text = "Firmware Version:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // FirmwareVersion
            // 
            this.FirmwareVersion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FirmwareVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.FirmwareVersion.Name = "FirmwareVersion";
            this.FirmwareVersion.TabIndex = 5;
            this.FirmwareVersion.Text = "pending";
            this.FirmwareVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label4.Name = "label4";
            this.label4.TabIndex = 6;
            this.label4.Text = "Protocol Version:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ProtocolVersion
            // 
            this.ProtocolVersion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ProtocolVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.ProtocolVersion.Name = "ProtocolVersion";
            this.ProtocolVersion.TabIndex = 7;
            this.ProtocolVersion.Text = "pending";
            this.ProtocolVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label5.Name = "label5";
            this.label5.TabIndex = 8;
            this.label5.Text = "Units:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Units
            // 
            this.Units.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Units.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.Units.Name = "Units";
            this.Units.TabIndex = 9;
            this.Units.Text = "pending";
            this.Units.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SensorTrimLabel
            // 
            this.SensorTrimLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SensorTrimLabel.Name = "SensorTrimLabel";
            this.SensorTrimLabel.TabIndex = 10;
            this.SensorTrimLabel.Text = "Sensor Trim:";
            this.SensorTrimLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // SensorTrim
            // 
            this.SensorTrim.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SensorTrim.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.SensorTrim.Name = "SensorTrim";
            this.SensorTrim.TabIndex = 11;
            this.SensorTrim.Text = "pending";
            this.SensorTrim.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label7
            // 
            this.label7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label7.Name = "label7";
            this.label7.TabIndex = 12;
            this.label7.Text = "Clock:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Clock
            // 
            this.Clock.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Clock.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.Clock.Name = "Clock";
            this.Clock.TabIndex = 13;
            this.Clock.Text = "pending";
            this.Clock.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label8
            // 
            this.label8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label8.Name = "label8";
            this.label8.TabIndex = 14;
            this.label8.Text = "Battery:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Battery
            // 
            this.Battery.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Battery.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.Battery.Name = "Battery";
            this.Battery.TabIndex = 15;
            this.Battery.Text = "pending";
            this.Battery.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ChangeNameButton
            // 
            this.ChangeNameButton.Enabled = false;
            this.ChangeNameButton.Location = new System.Drawing.Point(140, 207);
            this.ChangeNameButton.Name = "ChangeNameButton";
            this.ChangeNameButton.Size = new System.Drawing.Size(95, 23);
            this.ChangeNameButton.TabIndex = 16;
            this.ChangeNameButton.Text = "Change Name...";
            this.ChangeNameButton.UseVisualStyleBackColor = true;
            this.ChangeNameButton.Click += new System.EventHandler(this.ChangeNameButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(241, 207);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(75, 23);
            this.CloseButton.TabIndex = 17;
            this.CloseButton.Text = "Close";
            this.CloseButton.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.CurrentDeviceName, 1, 0);
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.DeviceSerialNumber, 1, 1);
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.FirmwareVersion, 1, 2);
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.ProtocolVersion, 1, 3);
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.Controls.Add(this.label5, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.Units, 1, 4);
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.Controls.Add(this.SensorTrimLabel, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.SensorTrim, 1, 5);
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.Controls.Add(this.label7, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.Clock, 1, 6);
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.Controls.Add(this.label8, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.Battery, 1, 7);
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 8;
            this.tableLayoutPanel1.Size = new System.Drawing.Size(328, 192);
            this.tableLayoutPanel1.TabIndex = 18;
            // 
            // ConfigureDevice
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(328, 240);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.ChangeNameButton);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigureDevice";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configure CyraNia";
            this.Shown += new System.EventHandler(this.ConfigureDevice_Shown);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

    }
}
