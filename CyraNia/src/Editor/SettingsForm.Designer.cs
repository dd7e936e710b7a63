namespace CyraNia.Editor
{
    partial class SettingsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.settingsUserControl = new CyraNia.Editor.SettingsUserControl();
            this.SuspendLayout();
            // 
            // settingsUserControl
            // 
            this.settingsUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.settingsUserControl.Location = new System.Drawing.Point(0, 0);
            this.settingsUserControl.Name = "settingsUserControl";
            this.settingsUserControl.Size = new System.Drawing.Size(619, 410);
            this.settingsUserControl.TabIndex = 0;
            // 
            // SettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(619, 410);
            this.Controls.Add(this.settingsUserControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.ResumeLayout(false);
        }

        #endregion

        private CyraNia.Editor.SettingsUserControl settingsUserControl;
    }
}
