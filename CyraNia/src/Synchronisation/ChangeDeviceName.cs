/*
 * Shows a device's serial number and name, and lets the user rename the device through the port
 * the dialog receives. The constructor subscribes to configuration replies and requests one; the
 * first replies, while setDeviceName is empty, fill the form and enable editing. Change writes the
 * typed name into the stored packet, sends it and requests the configuration again. From then on,
 * replies only close the dialog with OK once the reported name matches the requested one.
 * Disposing the form also disposes the port.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using TORLANOR.CyraNia.Packets;

namespace CyraNia.Synchronisation
{
    public class ChangeDeviceName : Form
    {
        /// <summary>
        /// Last configuration reply, kept so Change can send it back with only the name altered;
        /// Change clears it after sending.
        /// </summary>
        private SAFTconfigPacket packet;
        private string setDeviceName;
        private bool settingDeviceName;
        private CyraNiaPort thePort;

        private IContainer components;
        private Button ChangeButton;
        private Button ButtonForCancel;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label DeviceSerialNumber;
        private TableLayoutPanel tableLayoutPanel1;
        private TextBox NewDeviceName;
        private Label CurrentDeviceName;

        /// <summary>
        /// Stripped from both ends of the serial number and names before display and comparison.
        /// </summary>
        private readonly char[] trimChars = new[] { '\0', '\t' };


        internal ChangeDeviceName(CyraNiaPort value)
        {
            InitializeComponent();

            thePort = value;
            // The reply is shown through BeginInvoke, which needs the window handle first.
            CreateHandle();
            // Subscribe before requesting so the reply cannot arrive unhandled.
            thePort.ConfigurationPacketReceived += thePort_ConfigurationPacketReceived;
            thePort.RequestPacket(CyraNiaPacketTypes.SAFTconfigType, 0, 0, 0, 0);
        }


        /// <summary>
        /// Runs for every configuration reply, with setDeviceName choosing the mode. After a
        /// rename, a reply whose name does not match is ignored and the dialog stays open.
        /// </summary>
        private void thePort_ConfigurationPacketReceived(object sender, DataEventArgs<SAFTconfigPacket> e)
        {
            // An empty setDeviceName means no rename has been requested yet, so the reply fills
            // the form.
            if (String.IsNullOrEmpty(setDeviceName))
            {
                packet = e.Value;
                // BeginInvoke moves the control updates onto the UI thread.
                BeginInvoke(new Action(() =>
                {
                    DeviceSerialNumber.Text = thePort.SerialNumber.Trim(trimChars);
                    CurrentDeviceName.Text = packet.DeviceName.Trim(trimChars);

                    // Suppresses NewDeviceNameTextChanged so filling in the current name does not
                    // enable Change.
                    settingDeviceName = true;
                    NewDeviceName.Text = packet.DeviceName.Trim(trimChars);
                    Thread.Sleep(10);
                    settingDeviceName = false;
                    NewDeviceName.Enabled = true;
                    // The box now holds the unchanged name, so Change stays off until the user
                    // edits it.
                    ChangeButton.Enabled = false;

                    // Switches the italic "pending" placeholders to regular once real values are
                    // shown.
                    CurrentDeviceName.Font = new Font(CurrentDeviceName.Font, FontStyle.Regular);
                    DeviceSerialNumber.Font = new Font(CurrentDeviceName.Font, FontStyle.Regular);
                }));
            }
            else if (String.CompareOrdinal(e.Value.DeviceName.Trim(trimChars), setDeviceName.Trim(trimChars)) == 0)
            {
                // Closes only when the reported name equals the requested one ordinally after
                // trimming.
                BeginInvoke(new Action(() =>
                {
                    // When the form is shown with ShowDialog, assigning DialogResult ends the
                    // dialog and returns OK to the caller.
                    DialogResult = DialogResult.OK;
                }));
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (disposing && (thePort != null))
            {
                // The dialog owns the port and disposes it.
                thePort.Dispose();
                thePort = null;
            }

            base.Dispose(disposing);
        }

        private void NewDeviceNameTextChanged(object sender, EventArgs e)
        {
            // Length counts the raw text, so leading or trailing spaces count toward the four
            // characters.
            if (!settingDeviceName)
            {
                // Needs more than three characters: "Lab1" enables Change, "Lab" does not.
                ChangeButton.Enabled = NewDeviceName.Text.Length > 3;
            }
        }

        private void ButtonForCancel_Click(object sender, EventArgs e)
        {
            // CancelButton is this button, so Escape also ends the dialog with Cancel.
            DialogResult = DialogResult.Cancel;
        }

        private void ChangeButton_Click(object sender, EventArgs e)
        {
            if (packet != null)
            {
                // The name is sent exactly as typed; only '\0' and '\t' are trimmed when the reply
                // is compared.
                packet.DeviceName = NewDeviceName.Text;
                // A non-empty setDeviceName switches the handler to confirming the rename.
                setDeviceName = packet.DeviceName;
                // The configuration goes back with the new name, then is read back to confirm it.
                thePort.UpdateDeviceWith(packet);
                // The constructor's subscription is still active, so this reply reaches the
                // handler in confirming mode.
                thePort.RequestPacket(CyraNiaPacketTypes.SAFTconfigType, 0, 0, 0, 0);
                // Clearing packet makes further clicks do nothing.
                packet = null;
            }
        }

        /// <summary>
        /// Builds a three-column, four-row table: labels sit on the left, values span two columns,
        /// and the buttons fill the fixed 40-pixel bottom row. Enter activates Change through
        /// AcceptButton.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChangeDeviceName));
            ChangeButton = new Button();
            ButtonForCancel = new Button();
            label1 = new Label();
            label2 = new Label();
            label3 = new Label();
            DeviceSerialNumber = new Label();
            CurrentDeviceName = new Label();
            NewDeviceName = new TextBox();
            tableLayoutPanel1 = new TableLayoutPanel();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            //
            // ChangeButton
            //
            ChangeButton.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            ChangeButton.Enabled = false;
            ChangeButton.Location = new Point(104, 87);
            ChangeButton.Name = "ChangeButton";
            ChangeButton.Size = new Size(95, 34);
            ChangeButton.TabIndex = 0;
            ChangeButton.Text = "Change";
            ChangeButton.UseVisualStyleBackColor = true;
            ChangeButton.Click += ChangeButton_Click;
            //
            // ButtonForCancel
            //
            ButtonForCancel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            ButtonForCancel.DialogResult = DialogResult.Cancel;
            ButtonForCancel.Location = new Point(205, 87);
            ButtonForCancel.Name = "ButtonForCancel";
            ButtonForCancel.Size = new Size(97, 34);
            ButtonForCancel.TabIndex = 1;
            ButtonForCancel.Text = "Cancel";
            ButtonForCancel.UseVisualStyleBackColor = true;
            ButtonForCancel.Click += ButtonForCancel_Click;
            //
            // label1
            //
            label1.Dock = DockStyle.Fill;
            label1.Location = new Point(3, 0);
            label1.Name = "label1";
            label1.Size = new Size(95, 28);
            label1.TabIndex = 2;
            label1.Text = "Serial Number:";
            label1.TextAlign = ContentAlignment.MiddleRight;
            //
            // label2
            //
            label2.Dock = DockStyle.Fill;
            label2.Location = new Point(3, 28);
            label2.Name = "label2";
            label2.Size = new Size(95, 28);
            label2.TabIndex = 3;
            label2.Text = "Current Name:";
            label2.TextAlign = ContentAlignment.MiddleRight;
            //
            // label3
            //
            label3.Dock = DockStyle.Fill;
            label3.Location = new Point(3, 56);
            label3.Name = "label3";
            label3.Size = new Size(95, 28);
            label3.TabIndex = 4;
            label3.Text = "New Name:";
            label3.TextAlign = ContentAlignment.MiddleRight;
            //
            // DeviceSerialNumber
            //
            tableLayoutPanel1.SetColumnSpan(DeviceSerialNumber, 2);
            DeviceSerialNumber.Dock = DockStyle.Fill;
            DeviceSerialNumber.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Italic, GraphicsUnit.Point, 0);
            DeviceSerialNumber.Location = new Point(104, 0);
            DeviceSerialNumber.Name = "DeviceSerialNumber";
            DeviceSerialNumber.Size = new Size(198, 28);
            DeviceSerialNumber.TabIndex = 5;
            DeviceSerialNumber.Text = "pending";
            DeviceSerialNumber.TextAlign = ContentAlignment.MiddleLeft;
            //
            // CurrentDeviceName
            //
            tableLayoutPanel1.SetColumnSpan(CurrentDeviceName, 2);
            CurrentDeviceName.Dock = DockStyle.Fill;
            CurrentDeviceName.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Italic, GraphicsUnit.Point, 0);
            CurrentDeviceName.Location = new Point(104, 28);
            CurrentDeviceName.Name = "CurrentDeviceName";
            CurrentDeviceName.Size = new Size(198, 28);
            CurrentDeviceName.TabIndex = 6;
            CurrentDeviceName.Text = "pending";
            CurrentDeviceName.TextAlign = ContentAlignment.MiddleLeft;
            //
            // NewDeviceName
            //
            NewDeviceName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            tableLayoutPanel1.SetColumnSpan(NewDeviceName, 2);
            NewDeviceName.Enabled = false;
            NewDeviceName.Location = new Point(104, 60);
            // The device keeps 16 characters of its name; a longer one would never read back.
            NewDeviceName.MaxLength = 16;
            NewDeviceName.Name = "NewDeviceName";
            NewDeviceName.Size = new Size(198, 20);
            NewDeviceName.TabIndex = 7;
            NewDeviceName.TextChanged += NewDeviceNameTextChanged;
            //
            // tableLayoutPanel1
            //
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
            tableLayoutPanel1.Controls.Add(label1, 0, 0);
            tableLayoutPanel1.Controls.Add(ButtonForCancel, 2, 3);
            tableLayoutPanel1.Controls.Add(NewDeviceName, 1, 2);
            tableLayoutPanel1.Controls.Add(ChangeButton, 1, 3);
            tableLayoutPanel1.Controls.Add(label2, 0, 1);
            tableLayoutPanel1.Controls.Add(DeviceSerialNumber, 1, 0);
            tableLayoutPanel1.Controls.Add(CurrentDeviceName, 1, 1);
            tableLayoutPanel1.Controls.Add(label3, 0, 2);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 4;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333f));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333f));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333f));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40f));
            tableLayoutPanel1.Size = new Size(305, 124);
            tableLayoutPanel1.TabIndex = 8;
            //
            // ChangeDeviceName
            //
            AcceptButton = ChangeButton;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = ButtonForCancel;
            ClientSize = new Size(305, 124);
            Controls.Add(tableLayoutPanel1);
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ChangeDeviceName";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Change Device Name";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
