namespace CyraNia
{
    partial class StandaloneHelpWindow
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
            this.productNameLabel = new System.Windows.Forms.Label();
            this.versionLabel = new System.Windows.Forms.Label();
            this.copyrightLabel = new System.Windows.Forms.Label();
            this.contactGroup = new System.Windows.Forms.GroupBox();
            this.addressPicture = new System.Windows.Forms.PictureBox();
            this.addressLabel = new System.Windows.Forms.Label();
            this.phonePicture = new System.Windows.Forms.PictureBox();
            this.phoneLabel = new System.Windows.Forms.Label();
            this.faxPicture = new System.Windows.Forms.PictureBox();
            this.faxLabel = new System.Windows.Forms.Label();
            this.emailPicture = new System.Windows.Forms.PictureBox();
            this.emailLink = new System.Windows.Forms.LinkLabel();
            this.websitePicture = new System.Windows.Forms.PictureBox();
            this.websiteLink = new System.Windows.Forms.LinkLabel();
            this.OKButton = new System.Windows.Forms.Button();
            this.contactGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.addressPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.phonePicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.faxPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emailPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.websitePicture)).BeginInit();
            this.SuspendLayout();
            // 
            // productNameLabel
            // 
            this.productNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.productNameLabel.Location = new System.Drawing.Point(12, 9);
            this.productNameLabel.Name = "productNameLabel";
            this.productNameLabel.Size = new System.Drawing.Size(400, 26);
            this.productNameLabel.TabIndex = 0;
            // 
            // versionLabel
            // 
            this.versionLabel.Location = new System.Drawing.Point(12, 37);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Size = new System.Drawing.Size(400, 17);
            this.versionLabel.TabIndex = 1;
            // 
            // copyrightLabel
            // 
            this.copyrightLabel.Location = new System.Drawing.Point(12, 56);
            this.copyrightLabel.Name = "copyrightLabel";
            this.copyrightLabel.Size = new System.Drawing.Size(400, 17);
            this.copyrightLabel.TabIndex = 2;
            // 
            // contactGroup
            // 
            this.contactGroup.Controls.Add(this.addressPicture);
            this.contactGroup.Controls.Add(this.addressLabel);
            this.contactGroup.Controls.Add(this.phonePicture);
            this.contactGroup.Controls.Add(this.phoneLabel);
            this.contactGroup.Controls.Add(this.faxPicture);
            this.contactGroup.Controls.Add(this.faxLabel);
            this.contactGroup.Controls.Add(this.emailPicture);
            this.contactGroup.Controls.Add(this.emailLink);
            this.contactGroup.Controls.Add(this.websitePicture);
            this.contactGroup.Controls.Add(this.websiteLink);
            this.contactGroup.Location = new System.Drawing.Point(12, 80);
            this.contactGroup.Name = "contactGroup";
            this.contactGroup.Size = new System.Drawing.Size(400, 146);
            this.contactGroup.TabIndex = 3;
            this.contactGroup.TabStop = false;
            // 
            // addressPicture
            // 
            this.addressPicture.Image = global::CyraNia.Properties.Resources.round_address;
            this.addressPicture.Location = new System.Drawing.Point(10, 20);
            this.addressPicture.Name = "addressPicture";
            this.addressPicture.Size = new System.Drawing.Size(16, 16);
            this.addressPicture.TabIndex = 0;
            this.addressPicture.TabStop = false;
            // 
            // addressLabel
            // 
            this.addressLabel.Location = new System.Drawing.Point(34, 20);
            this.addressLabel.Name = "addressLabel";
            this.addressLabel.Size = new System.Drawing.Size(356, 30);
            this.addressLabel.TabIndex = 1;
            // 
            // phonePicture
            // 
            this.phonePicture.Image = global::CyraNia.Properties.Resources.round_phone;
            this.phonePicture.Location = new System.Drawing.Point(10, 54);
            this.phonePicture.Name = "phonePicture";
            this.phonePicture.Size = new System.Drawing.Size(16, 16);
            this.phonePicture.TabIndex = 2;
            this.phonePicture.TabStop = false;
            // 
            // phoneLabel
            // 
            this.phoneLabel.Location = new System.Drawing.Point(34, 54);
            this.phoneLabel.Name = "phoneLabel";
            this.phoneLabel.Size = new System.Drawing.Size(356, 17);
            this.phoneLabel.TabIndex = 3;
            // 
            // faxPicture
            // 
            this.faxPicture.Image = global::CyraNia.Properties.Resources.round_fax;
            this.faxPicture.Location = new System.Drawing.Point(10, 76);
            this.faxPicture.Name = "faxPicture";
            this.faxPicture.Size = new System.Drawing.Size(16, 16);
            this.faxPicture.TabIndex = 4;
            this.faxPicture.TabStop = false;
            // 
            // faxLabel
            // 
            this.faxLabel.Location = new System.Drawing.Point(34, 76);
            this.faxLabel.Name = "faxLabel";
            this.faxLabel.Size = new System.Drawing.Size(356, 17);
            this.faxLabel.TabIndex = 5;
            // 
            // emailPicture
            // 
            this.emailPicture.Image = global::CyraNia.Properties.Resources.round_email;
            this.emailPicture.Location = new System.Drawing.Point(10, 98);
            this.emailPicture.Name = "emailPicture";
            this.emailPicture.Size = new System.Drawing.Size(16, 16);
            this.emailPicture.TabIndex = 6;
            this.emailPicture.TabStop = false;
            // 
            // emailLink
            // 
            this.emailLink.Location = new System.Drawing.Point(34, 98);
            this.emailLink.Name = "emailLink";
            this.emailLink.Size = new System.Drawing.Size(356, 17);
            this.emailLink.TabIndex = 7;
            this.emailLink.TabStop = true;
            this.emailLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ContactLinkClicked);
            // 
            // websitePicture
            // 
            this.websitePicture.Image = global::CyraNia.Properties.Resources.round_web;
            this.websitePicture.Location = new System.Drawing.Point(10, 120);
            this.websitePicture.Name = "websitePicture";
            this.websitePicture.Size = new System.Drawing.Size(16, 16);
            this.websitePicture.TabIndex = 8;
            this.websitePicture.TabStop = false;
            // 
            // websiteLink
            // 
            this.websiteLink.Location = new System.Drawing.Point(34, 120);
            this.websiteLink.Name = "websiteLink";
            this.websiteLink.Size = new System.Drawing.Size(356, 17);
            this.websiteLink.TabIndex = 9;
            this.websiteLink.TabStop = true;
            this.websiteLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ContactLinkClicked);
            // 
            // OKButton
            // 
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.Location = new System.Drawing.Point(337, 234);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 5;
            this.OKButton.Text = "OK";
            this.OKButton.UseVisualStyleBackColor = true;
            // 
            // StandaloneHelpWindow
            // 
            this.AcceptButton = this.OKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.OKButton;
            this.ClientSize = new System.Drawing.Size(424, 269);
            this.Controls.Add(this.productNameLabel);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.copyrightLabel);
            this.Controls.Add(this.contactGroup);
            this.Controls.Add(this.OKButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StandaloneHelpWindow";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About CyraNia";
            this.contactGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.addressPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.phonePicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.faxPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emailPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.websitePicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label productNameLabel;
        private System.Windows.Forms.Label versionLabel;
        private System.Windows.Forms.Label copyrightLabel;
        private System.Windows.Forms.GroupBox contactGroup;
        private System.Windows.Forms.PictureBox addressPicture;
        private System.Windows.Forms.Label addressLabel;
        private System.Windows.Forms.PictureBox phonePicture;
        private System.Windows.Forms.Label phoneLabel;
        private System.Windows.Forms.PictureBox faxPicture;
        private System.Windows.Forms.Label faxLabel;
        private System.Windows.Forms.PictureBox emailPicture;
        private System.Windows.Forms.LinkLabel emailLink;
        private System.Windows.Forms.PictureBox websitePicture;
        private System.Windows.Forms.LinkLabel websiteLink;
        private System.Windows.Forms.Button OKButton;
    }
}
