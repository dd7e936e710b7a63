using System.ComponentModel;
using DevComponents.DotNetBar.Controls;
using System.Windows.Forms;
using System.Drawing;

namespace CyraNia.Editor
{
    public partial class ShowText : Form
    {
        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private IContainer components;
        private TextBoxX textBoxX1;

        public ShowText(string value)
        {
            InitializeComponent();
            textBoxX1.Text = value;
        }

        /// <summary>
        ///     Clean up any resources being used.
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
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            textBoxX1 = new TextBoxX();
            SuspendLayout();
            // textBoxX1
            textBoxX1.Border.Class = "TextBoxBorder";
            textBoxX1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxX1.Dock = DockStyle.Fill;
            textBoxX1.Location = new Point(0, 0);
            textBoxX1.Multiline = true;
            textBoxX1.Name = "textBoxX1";
            textBoxX1.ReadOnly = true;
            textBoxX1.Size = new Size(548, 265);
            textBoxX1.TabIndex = 0;
            // ShowText
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(548, 265);
            Controls.Add(textBoxX1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ShowText";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "More Information";
            ResumeLayout(false);
        }

        #endregion
    }
}
