using System.Windows.Forms;
using CyraNia.Synchronisation;

namespace CyraNia.Editor
{
    partial class NotesUserControl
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.readingsGrid = new System.Windows.Forms.DataGridView();
            this.takenAtColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.itemColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.userColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.limitsColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.readingColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.notesColumn = new System.Windows.Forms.DataGridViewColumn(new DataGridViewTextBoxWithReadOnlySection());
            ((System.ComponentModel.ISupportInitialize)(this.readingsGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // readingsGrid
            // 
            this.readingsGrid.AllowUserToAddRows = false;
            this.readingsGrid.AllowUserToDeleteRows = false;
            this.readingsGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.readingsGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.readingsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.takenAtColumn,
            this.itemColumn,
            this.userColumn,
            this.limitsColumn,
            this.readingColumn,
            this.notesColumn});
            this.readingsGrid.DefaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.readingsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.readingsGrid.Location = new System.Drawing.Point(0, 0);
            this.readingsGrid.Name = "readingsGrid";
            this.readingsGrid.RowHeadersVisible = false;
            this.readingsGrid.RowTemplate.Height = 40;
            this.readingsGrid.Size = new System.Drawing.Size(800, 400);
            this.readingsGrid.TabIndex = 0;
            this.readingsGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.readingsGrid_CellValueChanged);
            // 
            // takenAtColumn
            // 
            this.takenAtColumn.FillWeight = 15F;
            this.takenAtColumn.HeaderText = "Date/Time";
            this.takenAtColumn.Name = "takenAtColumn";
            this.takenAtColumn.ReadOnly = true;
            // 
            // itemColumn
            // 
            this.itemColumn.FillWeight = 20F;
            this.itemColumn.HeaderText = "Item";
            this.itemColumn.Name = "itemColumn";
            this.itemColumn.ReadOnly = true;
            // 
            // userColumn
            // 
            this.userColumn.FillWeight = 12F;
            this.userColumn.HeaderText = "User";
            this.userColumn.Name = "userColumn";
            this.userColumn.ReadOnly = true;
            // 
            // limitsColumn
            // 
            this.limitsColumn.FillWeight = 10F;
            this.limitsColumn.HeaderText = "Limits";
            this.limitsColumn.Name = "limitsColumn";
            this.limitsColumn.ReadOnly = true;
            // 
            // readingColumn
            // 
            this.readingColumn.FillWeight = 10F;
            this.readingColumn.HeaderText = "Reading";
            this.readingColumn.Name = "readingColumn";
            this.readingColumn.ReadOnly = true;
            // 
            // notesColumn
            // 
            this.notesColumn.FillWeight = 33F;
            this.notesColumn.HeaderText = "Remedial Action / Notes";
            this.notesColumn.Name = "notesColumn";
            this.notesColumn.ValueType = typeof(string);
            // 
            // NotesUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.readingsGrid);
            this.Name = "NotesUserControl";
            this.Size = new System.Drawing.Size(800, 400);
            ((System.ComponentModel.ISupportInitialize)(this.readingsGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView readingsGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn takenAtColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn itemColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn userColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn limitsColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn readingColumn;
        private System.Windows.Forms.DataGridViewColumn notesColumn;
    }
}
