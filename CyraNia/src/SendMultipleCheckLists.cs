/*
 * Lets the user pick up to seven checklists, in a chosen order, from a source list into a send
 * list, and hands them to the caller through ChecklistsToSend once OK is pressed. The combo box
 * picks the source: checklists from the instrument arrive as embedded documents through ImportFile
 * events, while a folder choice fills the source list with that folder's .saft files. Adding a
 * checklist counts its items and users, reading and deserializing the file when it is not
 * embedded. A checklist above 250 item slots may only be sent alone, which the addedLargeChecklist
 * flag enforces across the add, remove and selection handlers. Folders picked through Browse are
 * remembered in five registry values under the current user and offered again on the next
 * drop-down.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Win32;
using CyraNia.Properties;

namespace CyraNia
{
    public partial class SendMultipleCheckLists : Form
    {
        /// <summary>
        /// Filled by SendButton_Click in send-list order; the caller reads it after the dialog
        /// returns OK. Each entry holds either a file path or an embedded document.
        /// </summary>
        public List<DisplayPathItem> ChecklistsToSend = new List<DisplayPathItem>();

        /// <summary>
        /// The five SavedLocation properties read and write the registry values behind the folder
        /// history, slot 1 being the most recent. A missing value reads as an empty string, which
        /// marks the slot as free. They go through settingsKey, so they work only between the
        /// constructor and Dispose.
        /// </summary>
        private string SavedLocation1
        {
            get
            {
                return settingsKey.GetValue("MultipleChecklistSavedLocation1", string.Empty).ToString();
            }
            set
            {
                settingsKey.SetValue("MultipleChecklistSavedLocation1", value, RegistryValueKind.String);
            }
        }

        private string SavedLocation2
        {
            get
            {
                return settingsKey.GetValue("MultipleChecklistSavedLocation2", string.Empty).ToString();
            }
            set
            {
                settingsKey.SetValue("MultipleChecklistSavedLocation2", value, RegistryValueKind.String);
            }
        }

        private string SavedLocation3
        {
            get
            {
                return settingsKey.GetValue("MultipleChecklistSavedLocation3", string.Empty).ToString();
            }
            set
            {
                settingsKey.SetValue("MultipleChecklistSavedLocation3", value, RegistryValueKind.String);
            }
        }

        private string SavedLocation4
        {
            get
            {
                return settingsKey.GetValue("MultipleChecklistSavedLocation4", string.Empty).ToString();
            }
            set
            {
                settingsKey.SetValue("MultipleChecklistSavedLocation4", value, RegistryValueKind.String);
            }
        }

        private string SavedLocation5
        {
            get
            {
                return settingsKey.GetValue("MultipleChecklistSavedLocation5", string.Empty).ToString();
            }
            set
            {
                settingsKey.SetValue("MultipleChecklistSavedLocation5", value, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Moves the selected item by direction positions, -1 for up and +1 for down, and leaves
        /// the list untouched when nothing is selected or the target lies outside 0..Count-1.
        /// Example: with three items and the last one selected, direction +1 gives index 3, so the
        /// method returns early.
        /// </summary>
        public void MoveSelectedItem(ListBox b, int direction)
        {
            if (b.SelectedItem == null || b.SelectedIndex < 0)
            {
                return;
            }
            int newIndex = b.SelectedIndex + direction;
            // Checking bounds of the range
            if (newIndex < 0 || newIndex >= b.Items.Count)                
            {
                return;// Index out of range - nothing to do
            }
            // The item is kept before Remove because removing it clears the selection. Selecting
            // it again at its new index raises SelectedIndexChanged, which for the send list
            // refreshes the up and down buttons.
            object selected = b.SelectedItem;

            // Removing removable element
            b.Items.Remove(selected);
            // Insert it in new position
            b.Items.Insert(newIndex, selected);
            // Restore selection
            b.SetSelected(newIndex, true);
        }

        /// <summary>
        /// Replaces the source list with the given paths, each wrapped as a file-based
        /// DisplayPathItem; the add button is not re-evaluated here.
        /// </summary>
        internal void PreloadFiles(List<string> filenames)
        {
            listBox1.Items.Clear();
            foreach (string filename in filenames)
            {
                listBox1.Items.Add(new DisplayPathItem(filename));
            }
        }

        /// <summary>
        /// Besides the designer components, this closes the registry key opened by the constructor;
        /// setting it to null makes a repeated Dispose skip it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (settingsKey != null)
            {
                settingsKey.Dispose();
                settingsKey = null;
            }

            base.Dispose(disposing);
        }
        /// <summary>
        /// The settings key is opened, or created if absent, as a writable current-user subkey
        /// right after the controls exist; every SavedLocation access goes through it.
        /// </summary>
        public SendMultipleCheckLists()
        {
            InitializeComponent();
            settingsKey = Registry.CurrentUser.CreateSubKey(@"Software\CalbeVo\SAFT\Settings");
        }

        /// <summary>
        /// Widens the drop-down to fit the longest entry measured in the combo box font, adding the
        /// system scroll-bar width when there are more entries than MaxDropDownItems. The current
        /// DropDownWidth joins the candidates, so the width only grows: starting at 225, entries
        /// measuring 180 and 310 with a 17-pixel scroll bar give max(197, 327, 225) = 327.
        /// </summary>
        private static void AdjustDropDownWidth(ComboBox senderComboBox)
        {
            using (Graphics g = senderComboBox.CreateGraphics())
            {
                //Add space for a vertical scroll bar if one exists
                int vertScrollBarWidth = (senderComboBox.Items.Count > senderComboBox.MaxDropDownItems) ? SystemInformation.VerticalScrollBarWidth : 0;
                senderComboBox.DropDownWidth = (from string itm in senderComboBox.Items select (int) g.MeasureString(itm, senderComboBox.Font).Width + vertScrollBarWidth).Concat(new[] {senderComboBox.DropDownWidth}).Max();
            }
        }

        /// <summary>
        /// Counts item slots rather than entries: an item whose name has 16 or more characters
        /// counts twice. Embedded documents are counted in memory; file-based ones are read and
        /// deserialized on every call, and read or parse exceptions pass to the caller. Example: 10
        /// items, 3 of them with long names, give 7 + 6 = 13.
        /// </summary>
        private static int GetNumberOfItems(DisplayPathItem filename)
        {
            if (string.IsNullOrEmpty(filename.FileName))
            {
                if (filename.Embedded == null)
                {
                    return 0;
                }
                int count = 0;
                foreach (DocumentItem item in filename.Embedded.Items)
                {
                    if (item.Name.Length >= 16)
                    {
                        count += 2;
                    }
                    else
                    {
                        count++;
                    }
                }
                return count;
            }

            int itemcount = 0;
            Document retVal = new Document();
            var s = Program.DocumentSerializer;
            using (var reader = new StreamReader(filename.FileName))
                retVal = (Document)s.Deserialize(SanityCheck(reader));
            foreach (DocumentItem item in retVal.Items)
            {
                if (item.Name.Length >= 16)
                {
                    itemcount += 2;
                }
                else
                {
                    itemcount++;
                }
            }
            return itemcount;
        }

        /// <summary>
        /// Reads the whole stream and strips character references to code point 0, which XML 1.0
        /// does not allow and which would stop deserialization; the cleaned text is returned as a
        /// new reader.
        /// </summary>
        private static StringReader SanityCheck(StreamReader streamReader)
        {
            string contents = streamReader.ReadToEnd();
            contents = contents.Replace("&#x0;",string.Empty);
            return new StringReader(contents);
        }
    

        /// <summary>
        /// Lists the .saft files found directly in directory, then reruns the source selection
        /// handler so the add button matches the new list. With saveEntry set, the directory goes
        /// into the first empty history slot. Slots are not compared with the directory, so picking
        /// the same folder twice fills two slots. Any exception is shown in a message box; one
        /// thrown by GetFiles leaves the source list empty.
        /// </summary>
        private void CommonFillFiles(string directory, bool saveEntry)
        {
            try
            {
                listBox1.Items.Clear();
                foreach (string s in Directory.GetFiles(directory, "*.saft"))
                {
                    listBox1.Items.Add(new DisplayPathItem(s));
                }
                listBox1_SelectedIndexChanged(this, new EventArgs());
                if (!saveEntry)
                {
                    return;
                }
                if (string.IsNullOrEmpty(SavedLocation1))
                {
                    SavedLocation1 = directory;
                    return;
                }
                if (string.IsNullOrEmpty(SavedLocation2))
                {
                    SavedLocation2 = directory;
                    return;
                }
                if (string.IsNullOrEmpty(SavedLocation3))
                {
                    SavedLocation3 = directory;
                    return;
                }
                if (string.IsNullOrEmpty(SavedLocation4))
                {
                    SavedLocation4 = directory;
                    return;
                }
                if (string.IsNullOrEmpty(SavedLocation5))
                {
                    SavedLocation5 = directory;
                    return;
                }
                // All five slots are in use: each entry moves down one slot, the old slot 5 is
                // dropped and the new directory becomes slot 1.
                SavedLocation5 = SavedLocation4;
                SavedLocation4 = SavedLocation3;
                SavedLocation3= SavedLocation2;
                SavedLocation2= SavedLocation1;
                SavedLocation1 = directory;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Counts users the same way GetNumberOfItems counts items: in memory for embedded
        /// documents, otherwise by deserializing the file again.
        /// </summary>
        private int GetNumberOfUsers(DisplayPathItem filename)
        {
            if (string.IsNullOrEmpty(filename.FileName))
            {
                if (filename.Embedded == null)
                {
                    return 0;
                }
                return (filename.Embedded.Users.Count());
            }
            Document retVal = null;
            var s = Program.DocumentSerializer;
            using (var reader = new StreamReader(filename.FileName))
                retVal = (Document)s.Deserialize(SanityCheck(reader));
            return retVal.Users.Count;
        }


        private void MoveChecklistDown_Click(object sender, EventArgs e)
        {
            MoveSelectedItem(listBox2, 1);
        }

        private void MoveChecklistUp_Click(object sender, EventArgs e)
        {
            MoveSelectedItem(listBox2, -1);
        }

        /// <summary>
        /// ImportFile may raise openDocument off the UI thread. In that case the handler queues
        /// itself on the form's thread with BeginInvoke and returns, and the queued call adds the
        /// embedded checklist to the source list.
        /// </summary>
        private void OpenDocumentFromImport(object sender, ImportFile.OpenDocumentEventArgs openDocumentEventArgs)
        {
            if(this.InvokeRequired)
            {
                this.BeginInvoke(new Action<object,ImportFile.OpenDocumentEventArgs>(OpenDocumentFromImport),sender,openDocumentEventArgs);
                return;
            }
            listBox1.Items.Add(new DisplayPathItem(openDocumentEventArgs.theDocument,openDocumentEventArgs.checklistName));
        }

        /// <summary>
        /// Emptying the send list also lifts the single-large-checklist restriction, and the source
        /// selection handler is rerun so the add button reflects that.
        /// </summary>
        private void RemoveAllButtonClicked(Object sender,EventArgs e)
        {
            listBox2.Items.Clear();
            addedLargeChecklist = false;
            listBox1_SelectedIndexChanged(listBox1, new EventArgs());
            SendButton.Enabled = false;
            RemoveAllButton.Enabled = false;
        }
        /// <summary>
        /// Copies the send list, in its displayed order, into ChecklistsToSend; setting
        /// DialogResult closes the modal dialog with OK.
        /// </summary>
        private void SendButton_Click(object sender, EventArgs e)
        {
            ChecklistsToSend.Clear();
            foreach (object item in listBox2.Items)
            {
                DisplayPathItem filename = item as DisplayPathItem;
                if (filename != null)
                {
                    ChecklistsToSend.Add(filename);
                }
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Tries each selected source checklist in turn. Once a large checklist is in the send list
        /// the loop stops, and at seven entries the remaining selections are skipped. A duplicate
        /// name, zero items or zero users shows a message and ends the loop, leaving the checklists
        /// already added in place.
        /// </summary>
        private void addItem_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (object selectedItem in listBox1.SelectedItems)
                {
                    if(addedLargeChecklist)
                    {
                        return;
                    }
                    if (listBox2.Items.Count>=7)
                    {
                        continue;
                    }
                    DisplayPathItem filename = selectedItem as DisplayPathItem;
                    if (filename != null)
                    {
                        // Names are compared ordinally, so case matters. A file contributes its
                        // name with extension and an embedded checklist its plain name, so
                        // Checks.saft and an embedded Checks do not clash.
                        string possibleExistingName = string.Empty;
                        if (!string.IsNullOrEmpty(filename.FileName))
                        {
                            possibleExistingName = Path.GetFileName(filename.FileName);
                        }
                        else
                        {
                            possibleExistingName = filename.EmbeddedChecklistName;
                        }
                        foreach (object item in listBox2.Items)
                        {
                            DisplayPathItem existingItem = (DisplayPathItem) item;
                            string existingFileName = !string.IsNullOrEmpty(existingItem.FileName) ? Path.GetFileName(existingItem.FileName) : existingItem.EmbeddedChecklistName;
                            if (string.CompareOrdinal(existingFileName,possibleExistingName) == 0)
                            {
                                MessageBox.Show("A checklist with that name is already in the list of checklists to send");
                                return;
                            }
                        }
                        int numberOfItems = GetNumberOfItems(filename);
                        if(numberOfItems < 1)
                        {
                            MessageBox.Show(possibleExistingName+" has 0 items in it and is incompatible with a CyraNia®. Please add items and try again.");
                            return;
                        }
                        int numberOfUsers = GetNumberOfUsers(filename);
                        if(numberOfUsers < 1)
                        {
                            MessageBox.Show(possibleExistingName +" has 0 users in it and is incompatible with a CyraNia®. Please add users and try again.");
                            return;
                        }

                            // Above 250 slots a checklist is accepted only into an empty send
                            // list, and it then stays the only entry: the flag and the disabled
                            // add button keep further ones out. Example: 200 items, 60 of them
                            // with long names, give 140 + 120 = 260 slots, so that checklist must
                            // be sent alone.
                            if (numberOfItems > 250)
                            {
                                if(listBox2.Items.Count>0)
                                {
                                    MessageBox.Show("You have tried to add a checklist with "+numberOfItems+" in it, but in order to send a checklist with "+numberOfItems+" items in it to the CyraNia it needs to be the only checklist. This CyraNia only supports multiple checklists for checklists with 250 or less items");
                                    return;
                                }
                                MessageBox.Show(possibleExistingName + " contains " + numberOfItems + " items, which is more than the 250 items supported by CyraNia in multiple-checklists mode. You will not be able to add additional checklists", "CyraNia many items warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                listBox2.Items.Add(selectedItem);
                                addedLargeChecklist = true;
                                addItem.Enabled = false;
                                continue;
                            }
                        listBox2.Items.Add(selectedItem);
                    }
                }
            }
            finally
            {
                // Also after a refused checklist, so the ones already listed can be sent.
                SendButton.Enabled = listBox2.Items.Count > 0;
                RemoveAllButton.Enabled = listBox2.Items.Count>0;
            }
        }

        /// <summary>
        /// Rebuilds the entries each time the list opens, so the positions are fixed: 0 the
        /// instrument, 1 Desktop, 2 My Documents, then any saved folders, with Browse always last.
        /// comboBox1_SelectedIndexChanged relies on that order.
        /// </summary>
        private void comboBox1_DropDown(object sender, EventArgs e)
        {
            comboBox1.Items.Clear();
            comboBox1.Items.Add("Checklists(s) from my instrument");
            comboBox1.Items.Add(Resources.SendMultipleCheckLists_comboBox1_DropDown_Desktop);
            comboBox1.Items.Add(Resources.SendMultipleCheckLists_comboBox1_DropDown_My_Documents);
            if (!string.IsNullOrEmpty(SavedLocation1))
            {
                comboBox1.Items.Add(SavedLocation1);
            }
            if (!string.IsNullOrEmpty(SavedLocation2))
            {
                comboBox1.Items.Add(SavedLocation2);
            }
            if (!string.IsNullOrEmpty(SavedLocation3))
            {
                comboBox1.Items.Add(SavedLocation3);
            }
            if (!string.IsNullOrEmpty(SavedLocation4))
            {
                comboBox1.Items.Add(SavedLocation4);
            }
            if (!string.IsNullOrEmpty(SavedLocation5))
            {
                comboBox1.Items.Add(SavedLocation5);
            }
            comboBox1.Items.Add(Resources.SendMultipleCheckLists_comboBox1_DropDown_Browse___);
            AdjustDropDownWidth(comboBox1);
        }

        /// <summary>
        /// Dispatches by position. Browse is recognised as the last index, so a saved folder is
        /// only reached for indices 3 to Count-2. Only a folder picked through Browse is written to
        /// the history.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBox1.SelectedIndex == 0)
            {
                listBox1.Items.Clear();
                // The source list is cleared before the import dialog runs and is filled through
                // OpenDocumentFromImport; the handler is detached once the dialog returns.
                using (ImportFile dlg = new ImportFile())
                {
                    dlg.DoNotAskWhichToImport = true;
                    dlg.openDocument += OpenDocumentFromImport;
                    dlg.ShowDialog();
                    dlg.openDocument -= OpenDocumentFromImport;
                }
                return;
            }
            if (comboBox1.SelectedIndex == 1)
            {

                CommonFillFiles(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), false);
                return;
            }
            if (comboBox1.SelectedIndex == 2)
            {

                CommonFillFiles(Environment.GetFolderPath(Environment.SpecialFolder.Personal), false);
                return;
            }
            if (comboBox1.SelectedIndex == (comboBox1.Items.Count-1))
            {
                using (FolderBrowserDialog dlg = new FolderBrowserDialog())
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        if(!string.IsNullOrEmpty(dlg.SelectedPath))
                        {
                            CommonFillFiles(dlg.SelectedPath, true);
                        }
                    }
                }
                return;
            }
            if (comboBox1.SelectedItem != null)
            {
                CommonFillFiles(comboBox1.SelectedItem.ToString(),false);
            }
        }

        /// <summary>
        /// Double-clicking selects the entry under the pointer and adds it as if Add were pressed;
        /// a click on empty space gives index -1 and is ignored.
        /// </summary>
        private void listBox1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            int index = this.listBox1.IndexFromPoint(e.X, e.Y);
            if (index > -1)
            {
                this.listBox1.SelectedItem = this.listBox1.Items[index];
                addItem_Click(listBox1, new EventArgs());
            }
        }

        /// <summary>
        /// Add is enabled only with a source selection, fewer than seven checklists in the send
        /// list and no large checklist among them.
        /// </summary>
        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listBox1.SelectedIndex >= 0)
            {
                addItem.Enabled = listBox2.Items.Count < 7;
                if (addedLargeChecklist)
                {
                    addItem.Enabled = false;
                }
            }
            else
            {
                addItem.Enabled = false;
            }
        }

        private void listBox2_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            int index = this.listBox2.IndexFromPoint(e.X, e.Y);
            if (index > -1)
            {
                this.listBox2.SelectedItem = this.listBox2.Items[index];
                removeItem_Click(listBox2, new EventArgs());
            }
        }

        /// <summary>
        /// Up needs an entry above and down needs one below: with three entries and index 2
        /// selected, up is enabled and down is not.
        /// </summary>
        private void listBox2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listBox2.SelectedIndex >= 0)
            {
                removeItem.Enabled = true;
                MoveChecklistUp.Enabled = listBox2.SelectedIndex >= 1;
                MoveChecklistDown.Enabled = listBox2.SelectedIndex < (listBox2.Items.Count - 1);
            }
            else
            {
                removeItem.Enabled = false;
                MoveChecklistUp.Enabled = false;
                MoveChecklistDown.Enabled = false;
            }
            RemoveAllButton.Enabled = listBox2.Items.Count > 0;
            SendButton.Enabled = listBox2.Items.Count > 0;
        }

        /// <summary>
        /// The large-checklist flag is cleared only when the send list becomes empty. A large
        /// checklist only enters an empty list and blocks further adds, so it is always the sole
        /// entry, and removing it empties the list.
        /// </summary>
        private void removeItem_Click(object sender, EventArgs e)
        {
            if (listBox2.SelectedItem != null)
            {
                listBox2.Items.Remove(listBox2.SelectedItem);
                listBox1_SelectedIndexChanged(listBox1,new EventArgs());
                if(listBox2.Items.Count==0)
                {
                    addedLargeChecklist = false;
                }
            }
            SendButton.Enabled = listBox2.Items.Count > 0;
        }

        private ListBox listBox1;
        private ListBox listBox2;
        private Button addItem;
        private Button removeItem;
        private Button SendButton;
        private Button CancelSending;
        private RegistryKey settingsKey;
        private Label label1;
        private Button MoveChecklistUp;
        private Button MoveChecklistDown;
        /// <summary>
        /// True while the send list holds a checklist above 250 slots; addItem_Click and the source
        /// selection handler read it, and the remove handlers reset it.
        /// </summary>
        private bool addedLargeChecklist;
        private ComboBox comboBox1;
        /// <summary>
        /// Wraps a checklist either as a file path or as an in-memory document with its name; each
        /// constructor sets only its own members and leaves the others null.
        /// </summary>
        public class DisplayPathItem
        {
            public DisplayPathItem(Document d, string checklistName)
            {
                Embedded = d;
                EmbeddedChecklistName = checklistName;
            }
            public DisplayPathItem(string filename)
            {
                FileName = filename;
            }
            public Document Embedded { get; private set; }
            public string EmbeddedChecklistName { get; private set; }
            public string FileName { get; private set; }

            /// <summary>
            /// Supplies the text the list boxes show: the embedded name, or the file name without
            /// folder and extension, so C:\Lists\Daily.saft shows as Daily. A null path gives an
            /// empty string.
            /// </summary>
            public override string ToString()
            {
                if (Embedded != null)
                {
                    return EmbeddedChecklistName;
                }
                string retVal = Path.GetFileNameWithoutExtension(FileName);
                if (!string.IsNullOrEmpty(retVal))
                {
                    return retVal;
                }
                return string.Empty;
            }
        }
        private Button RemoveAllButton;

    }
}
