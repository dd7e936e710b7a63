/*
 * Shows a small, fixed-size warning window saying the instrument's batteries are low. It holds an
 * icon, two labels, a link to battery-changing instructions and an OK button. The constructor
 * builds every control through InitializeComponent. The Load handler raises the window above the
 * others. The link opens the instructions page in the default browser. OK sets DialogResult, which
 * closes the form when it was opened with ShowDialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CyraNia
{
    public class CyraNiaHasAFlatBattery : DevComponents.DotNetBar.Office2007Form
    {
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.ButtonX CloseWarningButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private DevComponents.DotNetBar.StyleManager styleManager1;

        public CyraNiaHasAFlatBattery()
        {
            this.InitializeComponent();
        }

        private void CloseWarningButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void CyraNiaHasAFlatBattery_Load(object sender, EventArgs e)
        {
            this.BringToFront();
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Passing a web address to Process.Start hands it to the shell's default browser.
                // Any failure, such as having no browser registered, is caught, and the message
                // box names the site's front page instead.
                System.Diagnostics.Process.Start("http://www.instrument-support.example/learning/cyrania_changing_the_batteries.html");
            }
            catch
            {
                MessageBox.Show("Unable to launch Web Browser, visit http://www.instrument-support.example/ for more help");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyraNiaHasAFlatBattery));
            this.CloseWarningButton = new DevComponents.DotNetBar.ButtonX();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.styleManager1 = new DevComponents.DotNetBar.StyleManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();

            this.CloseWarningButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.CloseWarningButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.CloseWarningButton.Location = new System.Drawing.Point(108, 101);
            this.CloseWarningButton.Name = "CloseWarningButton";
            this.CloseWarningButton.Size = new System.Drawing.Size(75, 23);
            this.CloseWarningButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.CloseWarningButton.TabIndex = 0;
            this.CloseWarningButton.Text = "OK";
            this.CloseWarningButton.Click += new System.EventHandler(this.CloseWarningButton_Click);

            this.label1.Location = new System.Drawing.Point(82, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(201, 18);
            this.label1.TabIndex = 1;
            this.label1.Text = "Your CyraNia has a low battery. ";

            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(52, 58);
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;

            this.label2.Location = new System.Drawing.Point(85, 31);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(198, 39);
            this.label2.TabIndex = 3;
            this.label2.Text = "We recommend changing the batteries to ensure continued satisfactory operation of the instrument.";

            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(82, 79);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(184, 13);
            this.linkLabel1.TabIndex = 4;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Instructions on changing the batteries";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);

            this.styleManager1.ManagerStyle = DevComponents.DotNetBar.eStyle.Windows7Blue;
            this.styleManager1.MetroColorParameters = new DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters(System.Drawing.Color.White, System.Drawing.Color.FromArgb(43, 87, 154));

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 126);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.CloseWarningButton);
            this.DoubleBuffered = true;
            this.EnableGlass = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CyraNiaHasAFlatBattery";
            this.Text = "Battery Warning";
            this.Load += new System.EventHandler(this.CyraNiaHasAFlatBattery_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
