// Stand-in for CheckComboBoxTest.CheckedComboBox (an outside control no registry serves): a combo box whose
// drop-down is a list of items with check boxes, and whose text is the checked items joined by
// ValueSeparator. It raises the ComboBox DropDown event before its list opens, so a handler can fill Items,
// and DropDownClosed once the list has closed, so a handler can read CheckedItems.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CheckComboBoxTest
{
    /// <summary>
    /// A combo box of checkable items.
    /// </summary>
    public class CheckedComboBox : ComboBox
    {
        /// <summary>
        /// The most items the open list shows without scrolling.
        /// </summary>
        private const int VisibleItems = 10;

        private readonly CheckedListBox list;
        private readonly Form popup;
        private readonly ClickOutsideFilter clickOutside;

        /// <summary>
        /// True from DropDown until the checkable list closes. The combo box's own drop-down is closed in
        /// that time, and its DropDownClosed is held back until the list's.
        /// </summary>
        private bool listOpen;

        public CheckedComboBox()
        {
            ValueSeparator = ", ";
            list = new CheckedListBox { BorderStyle = BorderStyle.FixedSingle, Dock = DockStyle.Fill, IntegralHeight = false };
            list.ItemCheck += ListItemCheck;
            list.KeyDown += ListKeyDown;
            popup = new Form
                        {
                            FormBorderStyle = FormBorderStyle.None,
                            ShowInTaskbar = false,
                            StartPosition = FormStartPosition.Manual
                        };
            popup.Controls.Add(list);
            popup.Deactivate += (sender, e) => CloseList();
            clickOutside = new ClickOutsideFilter(this);
        }

        /// <summary>
        /// The items of the list; Add(item, isChecked) adds one checked or not.
        /// </summary>
        public new CheckedListBox.ObjectCollection Items
        {
            get { return list.Items; }
        }

        /// <summary>
        /// The checked items, in list order.
        /// </summary>
        public CheckedListBox.CheckedItemCollection CheckedItems
        {
            get { return list.CheckedItems; }
        }

        /// <summary>
        /// Whether one click on an item checks or unchecks it (otherwise the first click selects it).
        /// </summary>
        public bool CheckOnClick
        {
            get { return list.CheckOnClick; }
            set { list.CheckOnClick = value; }
        }

        /// <summary>
        /// Put between the checked items in the text.
        /// </summary>
        public string ValueSeparator { get; set; }

        protected override void OnDropDown(EventArgs e)
        {
            listOpen = true;
            base.OnDropDown(e);
            // The combo box's own drop-down is still opening: it is swapped for the list once it has.
            BeginInvoke((MethodInvoker) ShowList);
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            if (!listOpen)
                base.OnDropDownClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Application.RemoveMessageFilter(clickOutside);
                popup.Dispose();
            }
            base.Dispose(disposing);
        }

        private void ShowList()
        {
            DroppedDown = false;
            list.Font = Font;
            int rows = Math.Max(1, Math.Min(list.Items.Count, VisibleItems));
            popup.Bounds = new Rectangle(PointToScreen(new Point(0, Height)), new Size(Width, rows * list.ItemHeight + 4));
            popup.Show(FindForm());
            popup.Activate();
            list.Focus();
            Application.AddMessageFilter(clickOutside);
        }

        /// <summary>
        /// Hides the list, sets the text to what is checked and raises DropDownClosed.
        /// </summary>
        private void CloseList()
        {
            if (!listOpen)
                return;
            listOpen = false;
            Application.RemoveMessageFilter(clickOutside);
            popup.Hide();
            Text = JoinChecked(-1, false);
            base.OnDropDownClosed(EventArgs.Empty);
        }

        private void ListKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape || e.KeyCode == Keys.Enter)
                CloseList();
        }

        /// <summary>
        /// ItemCheck comes before the item changes, so the text is built with that item's new state.
        /// </summary>
        private void ListItemCheck(object sender, ItemCheckEventArgs e)
        {
            Text = JoinChecked(e.Index, e.NewValue == CheckState.Checked);
        }

        private string JoinChecked(int changing, bool changingChecked)
        {
            var names = new List<string>();
            for (int i = 0; i < list.Items.Count; i++)
            {
                if (i == changing ? changingChecked : list.GetItemChecked(i))
                    names.Add(list.GetItemText(list.Items[i]));
            }
            return string.Join(ValueSeparator, names);
        }
    
        /// <summary>
        /// Closes the list when a mouse button goes down outside it, as a drop-down does; a window
        /// manager need not tell the list that it lost the focus. A click on the combo box itself only
        /// closes the list.
        /// </summary>
        private class ClickOutsideFilter : IMessageFilter
        {
            private const int WM_LBUTTONDOWN = 0x0201;
            private const int WM_RBUTTONDOWN = 0x0204;
            private const int WM_MBUTTONDOWN = 0x0207;
            private const int WM_NCLBUTTONDOWN = 0x00A1;

            private readonly CheckedComboBox owner;

            public ClickOutsideFilter(CheckedComboBox owner)
            {
                this.owner = owner;
            }

            public bool PreFilterMessage(ref Message m)
            {
                if (m.Msg != WM_LBUTTONDOWN && m.Msg != WM_RBUTTONDOWN && m.Msg != WM_MBUTTONDOWN && m.Msg != WM_NCLBUTTONDOWN)
                    return false;
                Control target = Control.FromHandle(m.HWnd);
                if (target != null && (target == owner.popup || owner.popup.Contains(target)))
                    return false;
                owner.CloseList();
                return target != null && (target == owner || owner.Contains(target));
            }
        }
    }
}
