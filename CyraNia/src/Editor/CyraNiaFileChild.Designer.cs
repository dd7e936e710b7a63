using System;
using System.Windows.Forms;

namespace CyraNia.Editor
{
    partial class CyraNiaFileChild
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private TabControl tabControl;
        private TabPage usersPage;
        private TabPage itemsPage;
        private TabPage remedialPage;
        private TabPage reportPage;
        private TabPage settingsPage;
        private Label usersLabel;
        internal DataGridView userList;
        private DataGridViewTextBoxColumn userNameColumn;
        private Button addUser;
        private Button removeUser;
        private Label userCount;
        private Label itemsLabel;
        internal DataGridView ItemsTable;
        private DataGridViewTextBoxColumn itemNameColumn;
        private DataGridViewCheckBoxColumn yesNoColumn;
        private DataGridViewTextBoxColumn highLimitColumn;
        private DataGridViewTextBoxColumn lowLimitColumn;
        private DataGridViewCheckBoxColumn delayColumn;
        private Button addItem;
        private Button removeItem;
        private Label itemCount;
        private Label temperatureRemedialsLabel;
        private DataGridView temperatureRemedials;
        private DataGridViewTextBoxColumn temperatureRemedialColumn;
        private Button addTemperatureRemedial;
        private Button removeTemperatureRemedial;
        private Label yesNoRemedialsLabel;
        private DataGridView yesNoRemedials;
        private DataGridViewTextBoxColumn yesNoRemedialColumn;
        private Button addYesNoRemedial;
        private Button removeYesNoRemedial;
        private Label companyLabel;
        private TextBox companyName;
        private Label locationLabel;
        private TextBox locationName;
        private Label headerLine1Label;
        private TextBox headerLine1;
        private Label headerLine2Label;
        private TextBox headerLine2;
        private Label headerLine3Label;
        private TextBox headerLine3;
        private Label headerLine4Label;
        private TextBox headerLine4;
        private CheckBox generateExceptionReport;
        private GroupBox imageGroup;
        private PictureBox headerImageBox;
        private Button chooseImage;
        private Button removeImage;
        private GroupBox columnGroup;
        private ListBox columnOrder;
        private Button moveColumnUp;
        private Button moveColumnDown;
        private GroupBox unitsGroup;
        private RadioButton unitsC;
        private RadioButton unitsF;
        private GroupBox dateGroup;
        private RadioButton dateUK;
        private RadioButton dateUS;
        private GroupBox timeGroup;
        private RadioButton time12;
        private RadioButton time24;
        private Label delayLabel;
        private NumericUpDown globalItemDelay;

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
            this.tabControl = new System.Windows.Forms.TabControl();
            this.usersPage = new System.Windows.Forms.TabPage();
            this.itemsPage = new System.Windows.Forms.TabPage();
            this.remedialPage = new System.Windows.Forms.TabPage();
            this.reportPage = new System.Windows.Forms.TabPage();
            this.settingsPage = new System.Windows.Forms.TabPage();
            this.usersLabel = new System.Windows.Forms.Label();
            this.userList = new System.Windows.Forms.DataGridView();
            this.userNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.addUser = new System.Windows.Forms.Button();
            this.removeUser = new System.Windows.Forms.Button();
            this.userCount = new System.Windows.Forms.Label();
            this.itemsLabel = new System.Windows.Forms.Label();
            this.ItemsTable = new System.Windows.Forms.DataGridView();
            this.itemNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.yesNoColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.highLimitColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lowLimitColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.delayColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.addItem = new System.Windows.Forms.Button();
            this.removeItem = new System.Windows.Forms.Button();
            this.itemCount = new System.Windows.Forms.Label();
            this.temperatureRemedialsLabel = new System.Windows.Forms.Label();
            this.temperatureRemedials = new System.Windows.Forms.DataGridView();
            this.temperatureRemedialColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.addTemperatureRemedial = new System.Windows.Forms.Button();
            this.removeTemperatureRemedial = new System.Windows.Forms.Button();
            this.yesNoRemedialsLabel = new System.Windows.Forms.Label();
            this.yesNoRemedials = new System.Windows.Forms.DataGridView();
            this.yesNoRemedialColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.addYesNoRemedial = new System.Windows.Forms.Button();
            this.removeYesNoRemedial = new System.Windows.Forms.Button();
            this.companyLabel = new System.Windows.Forms.Label();
            this.companyName = new System.Windows.Forms.TextBox();
            this.locationLabel = new System.Windows.Forms.Label();
            this.locationName = new System.Windows.Forms.TextBox();
            this.headerLine1Label = new System.Windows.Forms.Label();
            this.headerLine1 = new System.Windows.Forms.TextBox();
            this.headerLine2Label = new System.Windows.Forms.Label();
            this.headerLine2 = new System.Windows.Forms.TextBox();
            this.headerLine3Label = new System.Windows.Forms.Label();
            this.headerLine3 = new System.Windows.Forms.TextBox();
            this.headerLine4Label = new System.Windows.Forms.Label();
            this.headerLine4 = new System.Windows.Forms.TextBox();
            this.generateExceptionReport = new System.Windows.Forms.CheckBox();
            this.imageGroup = new System.Windows.Forms.GroupBox();
            this.headerImageBox = new System.Windows.Forms.PictureBox();
            this.chooseImage = new System.Windows.Forms.Button();
            this.removeImage = new System.Windows.Forms.Button();
            this.columnGroup = new System.Windows.Forms.GroupBox();
            this.columnOrder = new System.Windows.Forms.ListBox();
            this.moveColumnUp = new System.Windows.Forms.Button();
            this.moveColumnDown = new System.Windows.Forms.Button();
            this.unitsGroup = new System.Windows.Forms.GroupBox();
            this.unitsC = new System.Windows.Forms.RadioButton();
            this.unitsF = new System.Windows.Forms.RadioButton();
            this.dateGroup = new System.Windows.Forms.GroupBox();
            this.dateUK = new System.Windows.Forms.RadioButton();
            this.dateUS = new System.Windows.Forms.RadioButton();
            this.timeGroup = new System.Windows.Forms.GroupBox();
            this.time12 = new System.Windows.Forms.RadioButton();
            this.time24 = new System.Windows.Forms.RadioButton();
            this.delayLabel = new System.Windows.Forms.Label();
            this.globalItemDelay = new System.Windows.Forms.NumericUpDown();
            this.tabControl.SuspendLayout();
            this.usersPage.SuspendLayout();
            this.itemsPage.SuspendLayout();
            this.remedialPage.SuspendLayout();
            this.reportPage.SuspendLayout();
            this.settingsPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.userList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ItemsTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.temperatureRemedials)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.yesNoRemedials)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.globalItemDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.headerImageBox)).BeginInit();
            this.imageGroup.SuspendLayout();
            this.columnGroup.SuspendLayout();
            this.unitsGroup.SuspendLayout();
            this.dateGroup.SuspendLayout();
            this.timeGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.usersPage);
            this.tabControl.Controls.Add(this.itemsPage);
            this.tabControl.Controls.Add(this.remedialPage);
            this.tabControl.Controls.Add(this.reportPage);
            this.tabControl.Controls.Add(this.settingsPage);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(760, 480);
            this.tabControl.TabIndex = 0;
            // 
            // usersPage
            // 
            this.usersPage.Controls.Add(this.usersLabel);
            this.usersPage.Controls.Add(this.userList);
            this.usersPage.Controls.Add(this.addUser);
            this.usersPage.Controls.Add(this.removeUser);
            this.usersPage.Controls.Add(this.userCount);
            this.usersPage.Location = new System.Drawing.Point(4, 22);
            this.usersPage.Name = "usersPage";
            this.usersPage.Padding = new System.Windows.Forms.Padding(3);
            this.usersPage.Size = new System.Drawing.Size(752, 454);
            this.usersPage.TabIndex = 0;
            this.usersPage.Text = "Users";
            this.usersPage.UseVisualStyleBackColor = true;
            // 
            // usersLabel
            // 
            this.usersLabel.Location = new System.Drawing.Point(8, 8);
            this.usersLabel.Name = "usersLabel";
            this.usersLabel.Size = new System.Drawing.Size(400, 16);
            this.usersLabel.TabIndex = 0;
            this.usersLabel.Text = "The people who take readings (up to 25):";
            // 
            // userList
            // 
            this.userList.AllowUserToAddRows = false;
            this.userList.AllowUserToResizeRows = false;
            this.userList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.userList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.userList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.userNameColumn});
            this.userList.Location = new System.Drawing.Point(8, 28);
            this.userList.Name = "userList";
            this.userList.RowHeadersWidth = 24;
            this.userList.Size = new System.Drawing.Size(300, 360);
            this.userList.TabIndex = 1;
            this.userList.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.Edited);
            this.userList.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.Edited);
            // 
            // userNameColumn
            // 
            this.userNameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.userNameColumn.HeaderText = "User name";
            this.userNameColumn.MaxInputLength = 16;
            this.userNameColumn.Name = "userNameColumn";
            // 
            // addUser
            // 
            this.addUser.Location = new System.Drawing.Point(316, 28);
            this.addUser.Name = "addUser";
            this.addUser.Size = new System.Drawing.Size(100, 23);
            this.addUser.TabIndex = 2;
            this.addUser.Text = "Add user";
            this.addUser.UseVisualStyleBackColor = true;
            this.addUser.Click += new System.EventHandler(this.addUser_Click);
            // 
            // removeUser
            // 
            this.removeUser.Location = new System.Drawing.Point(316, 57);
            this.removeUser.Name = "removeUser";
            this.removeUser.Size = new System.Drawing.Size(100, 23);
            this.removeUser.TabIndex = 3;
            this.removeUser.Text = "Remove user";
            this.removeUser.UseVisualStyleBackColor = true;
            this.removeUser.Click += new System.EventHandler(this.removeUser_Click);
            // 
            // userCount
            // 
            this.userCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.userCount.Location = new System.Drawing.Point(8, 396);
            this.userCount.Name = "userCount";
            this.userCount.Size = new System.Drawing.Size(300, 16);
            this.userCount.TabIndex = 4;
            // 
            // itemsPage
            // 
            this.itemsPage.Controls.Add(this.itemsLabel);
            this.itemsPage.Controls.Add(this.ItemsTable);
            this.itemsPage.Controls.Add(this.addItem);
            this.itemsPage.Controls.Add(this.removeItem);
            this.itemsPage.Controls.Add(this.itemCount);
            this.itemsPage.Location = new System.Drawing.Point(4, 22);
            this.itemsPage.Name = "itemsPage";
            this.itemsPage.Padding = new System.Windows.Forms.Padding(3);
            this.itemsPage.Size = new System.Drawing.Size(752, 454);
            this.itemsPage.TabIndex = 1;
            this.itemsPage.Text = "Items";
            this.itemsPage.UseVisualStyleBackColor = true;
            // 
            // itemsLabel
            // 
            this.itemsLabel.Location = new System.Drawing.Point(8, 8);
            this.itemsLabel.Name = "itemsLabel";
            this.itemsLabel.Size = new System.Drawing.Size(600, 16);
            this.itemsLabel.TabIndex = 0;
            this.itemsLabel.Text = "The items to check, in order. A yes/no item has no limits; an empty limit is not checked.";
            // 
            // ItemsTable
            // 
            this.ItemsTable.AllowUserToAddRows = false;
            this.ItemsTable.AllowUserToResizeRows = false;
            this.ItemsTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ItemsTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.ItemsTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.itemNameColumn,
            this.yesNoColumn,
            this.highLimitColumn,
            this.lowLimitColumn,
            this.delayColumn});
            this.ItemsTable.Location = new System.Drawing.Point(8, 28);
            this.ItemsTable.Name = "ItemsTable";
            this.ItemsTable.RowHeadersWidth = 24;
            this.ItemsTable.Size = new System.Drawing.Size(620, 360);
            this.ItemsTable.TabIndex = 1;
            this.ItemsTable.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.ItemsTable_CellValueChanged);
            this.ItemsTable.CurrentCellDirtyStateChanged += new System.EventHandler(this.Grid_CurrentCellDirtyStateChanged);
            this.ItemsTable.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.ItemsTable_DataError);
            this.ItemsTable.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.Edited);
            // 
            // itemNameColumn
            // 
            this.itemNameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.itemNameColumn.HeaderText = "Item";
            this.itemNameColumn.MaxInputLength = 32;
            this.itemNameColumn.Name = "itemNameColumn";
            // 
            // yesNoColumn
            // 
            this.yesNoColumn.HeaderText = "Yes/No";
            this.yesNoColumn.Name = "yesNoColumn";
            this.yesNoColumn.Width = 55;
            // 
            // highLimitColumn
            // 
            this.highLimitColumn.DefaultCellStyle.Format = "0.##";
            this.highLimitColumn.HeaderText = "High limit";
            this.highLimitColumn.Name = "highLimitColumn";
            this.highLimitColumn.ValueType = typeof(decimal);
            this.highLimitColumn.Width = 100;
            // 
            // lowLimitColumn
            // 
            this.lowLimitColumn.DefaultCellStyle.Format = "0.##";
            this.lowLimitColumn.HeaderText = "Low limit";
            this.lowLimitColumn.Name = "lowLimitColumn";
            this.lowLimitColumn.ValueType = typeof(decimal);
            this.lowLimitColumn.Width = 100;
            // 
            // delayColumn
            // 
            this.delayColumn.HeaderText = "Global delay";
            this.delayColumn.Name = "delayColumn";
            this.delayColumn.Width = 85;
            // 
            // addItem
            // 
            this.addItem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.addItem.Location = new System.Drawing.Point(636, 28);
            this.addItem.Name = "addItem";
            this.addItem.Size = new System.Drawing.Size(100, 23);
            this.addItem.TabIndex = 2;
            this.addItem.Text = "Add item";
            this.addItem.UseVisualStyleBackColor = true;
            this.addItem.Click += new System.EventHandler(this.addItem_Click);
            // 
            // removeItem
            // 
            this.removeItem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.removeItem.Location = new System.Drawing.Point(636, 57);
            this.removeItem.Name = "removeItem";
            this.removeItem.Size = new System.Drawing.Size(100, 23);
            this.removeItem.TabIndex = 3;
            this.removeItem.Text = "Remove item";
            this.removeItem.UseVisualStyleBackColor = true;
            this.removeItem.Click += new System.EventHandler(this.removeItem_Click);
            // 
            // itemCount
            // 
            this.itemCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.itemCount.Location = new System.Drawing.Point(8, 396);
            this.itemCount.Name = "itemCount";
            this.itemCount.Size = new System.Drawing.Size(300, 16);
            this.itemCount.TabIndex = 4;
            // 
            // remedialPage
            // 
            this.remedialPage.Controls.Add(this.temperatureRemedialsLabel);
            this.remedialPage.Controls.Add(this.temperatureRemedials);
            this.remedialPage.Controls.Add(this.addTemperatureRemedial);
            this.remedialPage.Controls.Add(this.removeTemperatureRemedial);
            this.remedialPage.Controls.Add(this.yesNoRemedialsLabel);
            this.remedialPage.Controls.Add(this.yesNoRemedials);
            this.remedialPage.Controls.Add(this.addYesNoRemedial);
            this.remedialPage.Controls.Add(this.removeYesNoRemedial);
            this.remedialPage.Location = new System.Drawing.Point(4, 22);
            this.remedialPage.Name = "remedialPage";
            this.remedialPage.Padding = new System.Windows.Forms.Padding(3);
            this.remedialPage.Size = new System.Drawing.Size(752, 454);
            this.remedialPage.TabIndex = 2;
            this.remedialPage.Text = "Remedial actions";
            this.remedialPage.UseVisualStyleBackColor = true;
            // 
            // temperatureRemedialsLabel
            // 
            this.temperatureRemedialsLabel.Location = new System.Drawing.Point(8, 8);
            this.temperatureRemedialsLabel.Name = "temperatureRemedialsLabel";
            this.temperatureRemedialsLabel.Size = new System.Drawing.Size(300, 16);
            this.temperatureRemedialsLabel.TabIndex = 0;
            this.temperatureRemedialsLabel.Text = "For a reading out of its limits (up to 10):";
            // 
            // temperatureRemedials
            // 
            this.temperatureRemedials.AllowUserToAddRows = false;
            this.temperatureRemedials.AllowUserToResizeRows = false;
            this.temperatureRemedials.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.temperatureRemedials.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.temperatureRemedialColumn});
            this.temperatureRemedials.Location = new System.Drawing.Point(8, 28);
            this.temperatureRemedials.Name = "temperatureRemedials";
            this.temperatureRemedials.RowHeadersWidth = 24;
            this.temperatureRemedials.Size = new System.Drawing.Size(300, 300);
            this.temperatureRemedials.TabIndex = 1;
            this.temperatureRemedials.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.Edited);
            this.temperatureRemedials.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.Edited);
            // 
            // temperatureRemedialColumn
            // 
            this.temperatureRemedialColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.temperatureRemedialColumn.HeaderText = "Temperature remedial action";
            this.temperatureRemedialColumn.MaxInputLength = 30;
            this.temperatureRemedialColumn.Name = "temperatureRemedialColumn";
            // 
            // addTemperatureRemedial
            // 
            this.addTemperatureRemedial.Location = new System.Drawing.Point(8, 336);
            this.addTemperatureRemedial.Name = "addTemperatureRemedial";
            this.addTemperatureRemedial.Size = new System.Drawing.Size(100, 23);
            this.addTemperatureRemedial.TabIndex = 2;
            this.addTemperatureRemedial.Text = "Add action";
            this.addTemperatureRemedial.UseVisualStyleBackColor = true;
            this.addTemperatureRemedial.Click += new System.EventHandler(this.addTemperatureRemedial_Click);
            // 
            // removeTemperatureRemedial
            // 
            this.removeTemperatureRemedial.Location = new System.Drawing.Point(114, 336);
            this.removeTemperatureRemedial.Name = "removeTemperatureRemedial";
            this.removeTemperatureRemedial.Size = new System.Drawing.Size(100, 23);
            this.removeTemperatureRemedial.TabIndex = 3;
            this.removeTemperatureRemedial.Text = "Remove action";
            this.removeTemperatureRemedial.UseVisualStyleBackColor = true;
            this.removeTemperatureRemedial.Click += new System.EventHandler(this.removeTemperatureRemedial_Click);
            // 
            // yesNoRemedialsLabel
            // 
            this.yesNoRemedialsLabel.Location = new System.Drawing.Point(330, 8);
            this.yesNoRemedialsLabel.Name = "yesNoRemedialsLabel";
            this.yesNoRemedialsLabel.Size = new System.Drawing.Size(300, 16);
            this.yesNoRemedialsLabel.TabIndex = 4;
            this.yesNoRemedialsLabel.Text = "For a \"No\" to a yes/no item (up to 10):";
            // 
            // yesNoRemedials
            // 
            this.yesNoRemedials.AllowUserToAddRows = false;
            this.yesNoRemedials.AllowUserToResizeRows = false;
            this.yesNoRemedials.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.yesNoRemedials.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.yesNoRemedialColumn});
            this.yesNoRemedials.Location = new System.Drawing.Point(330, 28);
            this.yesNoRemedials.Name = "yesNoRemedials";
            this.yesNoRemedials.RowHeadersWidth = 24;
            this.yesNoRemedials.Size = new System.Drawing.Size(300, 300);
            this.yesNoRemedials.TabIndex = 5;
            this.yesNoRemedials.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.Edited);
            this.yesNoRemedials.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.Edited);
            // 
            // yesNoRemedialColumn
            // 
            this.yesNoRemedialColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.yesNoRemedialColumn.HeaderText = "Yes/No remedial action";
            this.yesNoRemedialColumn.MaxInputLength = 30;
            this.yesNoRemedialColumn.Name = "yesNoRemedialColumn";
            // 
            // addYesNoRemedial
            // 
            this.addYesNoRemedial.Location = new System.Drawing.Point(330, 336);
            this.addYesNoRemedial.Name = "addYesNoRemedial";
            this.addYesNoRemedial.Size = new System.Drawing.Size(100, 23);
            this.addYesNoRemedial.TabIndex = 6;
            this.addYesNoRemedial.Text = "Add action";
            this.addYesNoRemedial.UseVisualStyleBackColor = true;
            this.addYesNoRemedial.Click += new System.EventHandler(this.addYesNoRemedial_Click);
            // 
            // removeYesNoRemedial
            // 
            this.removeYesNoRemedial.Location = new System.Drawing.Point(436, 336);
            this.removeYesNoRemedial.Name = "removeYesNoRemedial";
            this.removeYesNoRemedial.Size = new System.Drawing.Size(100, 23);
            this.removeYesNoRemedial.TabIndex = 7;
            this.removeYesNoRemedial.Text = "Remove action";
            this.removeYesNoRemedial.UseVisualStyleBackColor = true;
            this.removeYesNoRemedial.Click += new System.EventHandler(this.removeYesNoRemedial_Click);
            // 
            // reportPage
            // 
            this.reportPage.Controls.Add(this.companyLabel);
            this.reportPage.Controls.Add(this.companyName);
            this.reportPage.Controls.Add(this.locationLabel);
            this.reportPage.Controls.Add(this.locationName);
            this.reportPage.Controls.Add(this.headerLine1Label);
            this.reportPage.Controls.Add(this.headerLine1);
            this.reportPage.Controls.Add(this.headerLine2Label);
            this.reportPage.Controls.Add(this.headerLine2);
            this.reportPage.Controls.Add(this.headerLine3Label);
            this.reportPage.Controls.Add(this.headerLine3);
            this.reportPage.Controls.Add(this.headerLine4Label);
            this.reportPage.Controls.Add(this.headerLine4);
            this.reportPage.Controls.Add(this.generateExceptionReport);
            this.reportPage.Controls.Add(this.imageGroup);
            this.reportPage.Controls.Add(this.columnGroup);
            this.reportPage.Location = new System.Drawing.Point(4, 22);
            this.reportPage.Name = "reportPage";
            this.reportPage.Padding = new System.Windows.Forms.Padding(3);
            this.reportPage.Size = new System.Drawing.Size(752, 454);
            this.reportPage.TabIndex = 3;
            this.reportPage.Text = "Report";
            this.reportPage.UseVisualStyleBackColor = true;
            // 
            // companyLabel
            // 
            this.companyLabel.Location = new System.Drawing.Point(8, 12);
            this.companyLabel.Name = "companyLabel";
            this.companyLabel.Size = new System.Drawing.Size(100, 16);
            this.companyLabel.TabIndex = 0;
            this.companyLabel.Text = "Company name:";
            // 
            // companyName
            // 
            this.companyName.Location = new System.Drawing.Point(110, 8);
            this.companyName.MaxLength = 20;
            this.companyName.Name = "companyName";
            this.companyName.Size = new System.Drawing.Size(260, 20);
            this.companyName.TabIndex = 1;
            this.companyName.TextChanged += new System.EventHandler(this.Edited);
            // 
            // locationLabel
            // 
            this.locationLabel.Location = new System.Drawing.Point(8, 42);
            this.locationLabel.Name = "locationLabel";
            this.locationLabel.Size = new System.Drawing.Size(100, 16);
            this.locationLabel.TabIndex = 2;
            this.locationLabel.Text = "Location:";
            // 
            // locationName
            // 
            this.locationName.Location = new System.Drawing.Point(110, 38);
            this.locationName.MaxLength = 20;
            this.locationName.Name = "locationName";
            this.locationName.Size = new System.Drawing.Size(260, 20);
            this.locationName.TabIndex = 3;
            this.locationName.TextChanged += new System.EventHandler(this.Edited);
            // 
            // headerLine1Label
            // 
            this.headerLine1Label.Location = new System.Drawing.Point(8, 72);
            this.headerLine1Label.Name = "headerLine1Label";
            this.headerLine1Label.Size = new System.Drawing.Size(100, 16);
            this.headerLine1Label.TabIndex = 4;
            this.headerLine1Label.Text = "Header line 1:";
            // 
            // headerLine1
            // 
            this.headerLine1.Location = new System.Drawing.Point(110, 68);
            this.headerLine1.MaxLength = 30;
            this.headerLine1.Name = "headerLine1";
            this.headerLine1.Size = new System.Drawing.Size(260, 20);
            this.headerLine1.TabIndex = 5;
            this.headerLine1.TextChanged += new System.EventHandler(this.Edited);
            // 
            // headerLine2Label
            // 
            this.headerLine2Label.Location = new System.Drawing.Point(8, 102);
            this.headerLine2Label.Name = "headerLine2Label";
            this.headerLine2Label.Size = new System.Drawing.Size(100, 16);
            this.headerLine2Label.TabIndex = 6;
            this.headerLine2Label.Text = "Header line 2:";
            // 
            // headerLine2
            // 
            this.headerLine2.Location = new System.Drawing.Point(110, 98);
            this.headerLine2.MaxLength = 30;
            this.headerLine2.Name = "headerLine2";
            this.headerLine2.Size = new System.Drawing.Size(260, 20);
            this.headerLine2.TabIndex = 7;
            this.headerLine2.TextChanged += new System.EventHandler(this.Edited);
            // 
            // headerLine3Label
            // 
            this.headerLine3Label.Location = new System.Drawing.Point(8, 132);
            this.headerLine3Label.Name = "headerLine3Label";
            this.headerLine3Label.Size = new System.Drawing.Size(100, 16);
            this.headerLine3Label.TabIndex = 8;
            this.headerLine3Label.Text = "Header line 3:";
            // 
            // headerLine3
            // 
            this.headerLine3.Location = new System.Drawing.Point(110, 128);
            this.headerLine3.MaxLength = 30;
            this.headerLine3.Name = "headerLine3";
            this.headerLine3.Size = new System.Drawing.Size(260, 20);
            this.headerLine3.TabIndex = 9;
            this.headerLine3.TextChanged += new System.EventHandler(this.Edited);
            // 
            // headerLine4Label
            // 
            this.headerLine4Label.Location = new System.Drawing.Point(8, 162);
            this.headerLine4Label.Name = "headerLine4Label";
            this.headerLine4Label.Size = new System.Drawing.Size(100, 16);
            this.headerLine4Label.TabIndex = 10;
            this.headerLine4Label.Text = "Header line 4:";
            // 
            // headerLine4
            // 
            this.headerLine4.Location = new System.Drawing.Point(110, 158);
            this.headerLine4.MaxLength = 30;
            this.headerLine4.Name = "headerLine4";
            this.headerLine4.Size = new System.Drawing.Size(260, 20);
            this.headerLine4.TabIndex = 11;
            this.headerLine4.TextChanged += new System.EventHandler(this.Edited);
            // 
            // generateExceptionReport
            // 
            this.generateExceptionReport.Location = new System.Drawing.Point(110, 192);
            this.generateExceptionReport.Name = "generateExceptionReport";
            this.generateExceptionReport.Size = new System.Drawing.Size(260, 20);
            this.generateExceptionReport.TabIndex = 12;
            this.generateExceptionReport.Text = "Generate an exception report";
            this.generateExceptionReport.UseVisualStyleBackColor = true;
            this.generateExceptionReport.CheckedChanged += new System.EventHandler(this.Edited);
            // 
            // imageGroup
            // 
            this.imageGroup.Controls.Add(this.headerImageBox);
            this.imageGroup.Controls.Add(this.chooseImage);
            this.imageGroup.Controls.Add(this.removeImage);
            this.imageGroup.Location = new System.Drawing.Point(390, 4);
            this.imageGroup.Name = "imageGroup";
            this.imageGroup.Size = new System.Drawing.Size(310, 170);
            this.imageGroup.TabIndex = 13;
            this.imageGroup.TabStop = false;
            this.imageGroup.Text = "Header image";
            // 
            // headerImageBox
            // 
            this.headerImageBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.headerImageBox.Location = new System.Drawing.Point(10, 20);
            this.headerImageBox.Name = "headerImageBox";
            this.headerImageBox.Size = new System.Drawing.Size(180, 140);
            this.headerImageBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.headerImageBox.TabIndex = 0;
            // 
            // chooseImage
            // 
            this.chooseImage.Location = new System.Drawing.Point(200, 20);
            this.chooseImage.Name = "chooseImage";
            this.chooseImage.Size = new System.Drawing.Size(100, 23);
            this.chooseImage.TabIndex = 1;
            this.chooseImage.Text = "Choose...";
            this.chooseImage.UseVisualStyleBackColor = true;
            this.chooseImage.Click += new System.EventHandler(this.chooseImage_Click);
            // 
            // removeImage
            // 
            this.removeImage.Location = new System.Drawing.Point(200, 49);
            this.removeImage.Name = "removeImage";
            this.removeImage.Size = new System.Drawing.Size(100, 23);
            this.removeImage.TabIndex = 2;
            this.removeImage.Text = "Remove";
            this.removeImage.UseVisualStyleBackColor = true;
            this.removeImage.Click += new System.EventHandler(this.removeImage_Click);
            // 
            // columnGroup
            // 
            this.columnGroup.Controls.Add(this.columnOrder);
            this.columnGroup.Controls.Add(this.moveColumnUp);
            this.columnGroup.Controls.Add(this.moveColumnDown);
            this.columnGroup.Location = new System.Drawing.Point(390, 180);
            this.columnGroup.Name = "columnGroup";
            this.columnGroup.Size = new System.Drawing.Size(310, 140);
            this.columnGroup.TabIndex = 14;
            this.columnGroup.TabStop = false;
            this.columnGroup.Text = "Report columns, left to right";
            // 
            // columnOrder
            // 
            this.columnOrder.Location = new System.Drawing.Point(10, 20);
            this.columnOrder.Name = "columnOrder";
            this.columnOrder.Size = new System.Drawing.Size(180, 110);
            this.columnOrder.TabIndex = 0;
            // 
            // moveColumnUp
            // 
            this.moveColumnUp.Location = new System.Drawing.Point(200, 20);
            this.moveColumnUp.Name = "moveColumnUp";
            this.moveColumnUp.Size = new System.Drawing.Size(100, 23);
            this.moveColumnUp.TabIndex = 1;
            this.moveColumnUp.Text = "Move left";
            this.moveColumnUp.UseVisualStyleBackColor = true;
            this.moveColumnUp.Click += new System.EventHandler(this.moveColumnUp_Click);
            // 
            // moveColumnDown
            // 
            this.moveColumnDown.Location = new System.Drawing.Point(200, 49);
            this.moveColumnDown.Name = "moveColumnDown";
            this.moveColumnDown.Size = new System.Drawing.Size(100, 23);
            this.moveColumnDown.TabIndex = 2;
            this.moveColumnDown.Text = "Move right";
            this.moveColumnDown.UseVisualStyleBackColor = true;
            this.moveColumnDown.Click += new System.EventHandler(this.moveColumnDown_Click);
            // 
            // settingsPage
            // 
            this.settingsPage.Controls.Add(this.unitsGroup);
            this.settingsPage.Controls.Add(this.dateGroup);
            this.settingsPage.Controls.Add(this.timeGroup);
            this.settingsPage.Controls.Add(this.delayLabel);
            this.settingsPage.Controls.Add(this.globalItemDelay);
            this.settingsPage.Location = new System.Drawing.Point(4, 22);
            this.settingsPage.Name = "settingsPage";
            this.settingsPage.Padding = new System.Windows.Forms.Padding(3);
            this.settingsPage.Size = new System.Drawing.Size(752, 454);
            this.settingsPage.TabIndex = 4;
            this.settingsPage.Text = "Settings";
            this.settingsPage.UseVisualStyleBackColor = true;
            // 
            // unitsGroup
            // 
            this.unitsGroup.Controls.Add(this.unitsC);
            this.unitsGroup.Controls.Add(this.unitsF);
            this.unitsGroup.Location = new System.Drawing.Point(8, 8);
            this.unitsGroup.Name = "unitsGroup";
            this.unitsGroup.Size = new System.Drawing.Size(250, 70);
            this.unitsGroup.TabIndex = 0;
            this.unitsGroup.TabStop = false;
            this.unitsGroup.Text = "Temperature units";
            // 
            // unitsC
            // 
            this.unitsC.Location = new System.Drawing.Point(10, 20);
            this.unitsC.Name = "unitsC";
            this.unitsC.Size = new System.Drawing.Size(230, 20);
            this.unitsC.TabIndex = 0;
            this.unitsC.Text = "Celsius (°C)";
            this.unitsC.UseVisualStyleBackColor = true;
            this.unitsC.CheckedChanged += new System.EventHandler(this.Units_CheckedChanged);
            // 
            // unitsF
            // 
            this.unitsF.Location = new System.Drawing.Point(10, 43);
            this.unitsF.Name = "unitsF";
            this.unitsF.Size = new System.Drawing.Size(230, 20);
            this.unitsF.TabIndex = 1;
            this.unitsF.Text = "Fahrenheit (°F)";
            this.unitsF.UseVisualStyleBackColor = true;
            this.unitsF.CheckedChanged += new System.EventHandler(this.Units_CheckedChanged);
            // 
            // dateGroup
            // 
            this.dateGroup.Controls.Add(this.dateUK);
            this.dateGroup.Controls.Add(this.dateUS);
            this.dateGroup.Location = new System.Drawing.Point(8, 84);
            this.dateGroup.Name = "dateGroup";
            this.dateGroup.Size = new System.Drawing.Size(250, 70);
            this.dateGroup.TabIndex = 1;
            this.dateGroup.TabStop = false;
            this.dateGroup.Text = "Date format";
            // 
            // dateUK
            // 
            this.dateUK.Location = new System.Drawing.Point(10, 20);
            this.dateUK.Name = "dateUK";
            this.dateUK.Size = new System.Drawing.Size(230, 20);
            this.dateUK.TabIndex = 0;
            this.dateUK.Text = "Day/Month/Year (UK)";
            this.dateUK.UseVisualStyleBackColor = true;
            this.dateUK.CheckedChanged += new System.EventHandler(this.Edited);
            // 
            // dateUS
            // 
            this.dateUS.Location = new System.Drawing.Point(10, 43);
            this.dateUS.Name = "dateUS";
            this.dateUS.Size = new System.Drawing.Size(230, 20);
            this.dateUS.TabIndex = 1;
            this.dateUS.Text = "Month/Day/Year (US)";
            this.dateUS.UseVisualStyleBackColor = true;
            this.dateUS.CheckedChanged += new System.EventHandler(this.Edited);
            // 
            // timeGroup
            // 
            this.timeGroup.Controls.Add(this.time12);
            this.timeGroup.Controls.Add(this.time24);
            this.timeGroup.Location = new System.Drawing.Point(8, 160);
            this.timeGroup.Name = "timeGroup";
            this.timeGroup.Size = new System.Drawing.Size(250, 70);
            this.timeGroup.TabIndex = 2;
            this.timeGroup.TabStop = false;
            this.timeGroup.Text = "Time format";
            // 
            // time12
            // 
            this.time12.Location = new System.Drawing.Point(10, 20);
            this.time12.Name = "time12";
            this.time12.Size = new System.Drawing.Size(230, 20);
            this.time12.TabIndex = 0;
            this.time12.Text = "12-hour clock";
            this.time12.UseVisualStyleBackColor = true;
            this.time12.CheckedChanged += new System.EventHandler(this.Edited);
            // 
            // time24
            // 
            this.time24.Location = new System.Drawing.Point(10, 43);
            this.time24.Name = "time24";
            this.time24.Size = new System.Drawing.Size(230, 20);
            this.time24.TabIndex = 1;
            this.time24.Text = "24-hour clock";
            this.time24.UseVisualStyleBackColor = true;
            this.time24.CheckedChanged += new System.EventHandler(this.Edited);
            // 
            // delayLabel
            // 
            this.delayLabel.Location = new System.Drawing.Point(8, 244);
            this.delayLabel.Name = "delayLabel";
            this.delayLabel.Size = new System.Drawing.Size(170, 16);
            this.delayLabel.TabIndex = 3;
            this.delayLabel.Text = "Global item delay (seconds):";
            // 
            // globalItemDelay
            // 
            this.globalItemDelay.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.globalItemDelay.Location = new System.Drawing.Point(180, 240);
            this.globalItemDelay.Maximum = new decimal(new int[] {
            2550,
            0,
            0,
            0});
            this.globalItemDelay.Name = "globalItemDelay";
            this.globalItemDelay.Size = new System.Drawing.Size(78, 20);
            this.globalItemDelay.TabIndex = 4;
            this.globalItemDelay.ValueChanged += new System.EventHandler(this.Edited);
            // 
            // CyraNiaFileChild
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "CyraNiaFileChild";
            this.Size = new System.Drawing.Size(760, 480);
            this.tabControl.ResumeLayout(false);
            this.usersPage.ResumeLayout(false);
            this.itemsPage.ResumeLayout(false);
            this.remedialPage.ResumeLayout(false);
            this.reportPage.ResumeLayout(false);
            this.settingsPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.userList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ItemsTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.temperatureRemedials)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.yesNoRemedials)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.globalItemDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.headerImageBox)).EndInit();
            this.imageGroup.ResumeLayout(false);
            this.columnGroup.ResumeLayout(false);
            this.unitsGroup.ResumeLayout(false);
            this.dateGroup.ResumeLayout(false);
            this.timeGroup.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
