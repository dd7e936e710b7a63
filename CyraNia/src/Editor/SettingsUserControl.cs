/*
 * Builds a settings panel that reads values from Settings and RevisedSyncProgress when it loads,
 * lets the user edit them, and writes them back when Save Settings is clicked, then tells the host
 * through the dialogResult event. Besides the save folder, time zone, date format, temperature
 * units and a purge flag, it lets the user build a filing order of up to three items by dragging
 * yellow labels into three slot boxes. A drag runs from LabelChoiceMouseDown, through
 * DraggingLabelMouseMove, to LabelChoiceMouseUp, and these share the dragging, draggingLabel,
 * originalLocation, mouseOffset and draggingOut fields. The orderSlot1 to orderSlot3 fields record
 * which item sits in each slot. Drags fill and empty the slots only from the left.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CyraNia.Properties;
using CyraNia.Synchronisation;

namespace CyraNia.Editor
{
    public class SettingsUserControl : UserControl
    {
       /// <summary>
       /// Unknown marks an empty filing slot.
       /// </summary>
       internal enum OrderItem { Unknown, Checklist, SAFTDevice, Month, Year, Day, Hour, WeekNumber }
        /// <summary>
        /// Carries the chosen DialogResult to dialogResult handlers; the value is set once in the
        /// constructor and only read afterwards.
        /// </summary>
        internal class DialogResultEventArgs:EventArgs
           {public DialogResultEventArgs(DialogResult value){result=value;}
               readonly DialogResult result;
               public DialogResult Value {get {return result;}}
           }
               /// <summary>
               /// Raised with OK by Save Settings and with Cancel by Cancel. The host decides what
               /// to do with the control.
               /// </summary>
               internal EventHandler<DialogResultEventArgs> dialogResult;
        /// <summary>
        /// Keeps the Cancel button visible.
        /// </summary>
        public SettingsUserControl():this(false) {}

        /// <summary>
        /// InitializeComponent must run first, because every later step works on the controls it
        /// creates. The Tag set on each draggable label is the OrderItem that LabelChoiceMouseUp
        /// stores in a slot and later unboxes to find the label's home position.
        /// </summary>
        public SettingsUserControl(bool hideCancel)
        {InitializeComponent();
            CheckListLabel.Tag = OrderItem.Checklist;
            SAFTDeviceLabel.Tag = OrderItem.SAFTDevice;
            MonthLabel.Tag = OrderItem.Month;
            YearLabel.Tag = OrderItem.Year;
            DayLabel.Tag = OrderItem.Day;
            HourLabel.Tag = OrderItem.Hour;
            WeekNumberLabel.Tag = OrderItem.WeekNumber;
            // These are captured before Load moves any label into a slot, so they hold the
            // designer positions that a label returns to when dragged out.
            checkListLabelOriginal = CheckListLabel.Location;
            saftDeviceLabelOriginal = SAFTDeviceLabel.Location;
            monthLabelOriginal = MonthLabel.Location;
            yearLabelOriginal = YearLabel.Location;
            dayLabelOriginal = DayLabel.Location;
            hourLabelOriginal = HourLabel.Location;
            weekNumberLabelOriginal = WeekNumberLabel.Location;
            // The designer values of dragSpare are overwritten here. It stays hidden until
            // LabelChoiceMouseDown shows it, and its text and size are replaced by those of the
            // grabbed label at each drag.
            dragSpare.BackColor=Color.FromArgb(255,255,128);
            dragSpare.Location=new Point(83,85);
            dragSpare.Name = "dragSpare";
            dragSpare.Size = new Size(87, 23);
            dragSpare.TabIndex = 12;
            dragSpare.Text = Resources.CyraNia_device;
            dragSpare.TextAlign = ContentAlignment.MiddleCenter;
            dragSpare.Visible = false;
            // Adding the spare here moves it out of groupBox2. BringToFront lets it draw over the
            // group boxes while it is dragged across them.
            Controls.Add(dragSpare);
            dragSpare.BringToFront();
            // With hideCancel true, the panel shows no Cancel button, so Save Settings is the only
            // button left that raises dialogResult.
            if (hideCancel)
            {Cancel.Visible = false;
                // Save takes the place of the hidden Cancel button.
                SaveSettings.Location=Cancel.Location;
            }
        }

        /// <summary>
        /// Runs only during a drag, because LabelChoiceMouseDown attaches it and LabelChoiceMouseUp
        /// detaches it. Windows Forms captures the mouse for the pressed label, so move events keep
        /// arriving at that label after the pointer leaves it, and e.Location can be negative or
        /// larger than the label.
        /// </summary>
        void DraggingLabelMouseMove(object sender, MouseEventArgs e)
        {
            // Mouse coordinates are relative to the grabbed label. Adding the label's start
            // position gives a point in groupBox2's coordinates, the same space as the slot
            // bounds.
            var mapped = new Point(originalLocation.X + e.Location.X, originalLocation.Y + e.Location.Y);
            // dragSpare was moved onto the control itself in the constructor, so its position is
            // in the control's coordinates and needs groupBox2's Left and Top added. Example: a
            // label at (163,145), grabbed at (10,5), with the mouse now at (40,-30), gives mapped
            // (203,115) and spare (205,168).
            var actualPosition = new Point(originalLocation.X + e.Location.X - mouseOffset.X+groupBox2.Left, originalLocation.Y + e.Location.Y - mouseOffset.Y+groupBox2.Top);
            // The spare takes the dragged label's size on every move, so a label taken from a slot
            // is drawn at the slot's larger size.
            dragSpare.Location = actualPosition;
            dragSpare.Size = draggingLabel.Size;
            // Only the next free slot is highlighted, and only while dragging in from outside, so
            // slots always fill in order 1, 2, 3.
            if (orderSlot1 == OrderItem.Unknown && !draggingOut) 
                savePosition1.BackColor = savePosition1.Bounds.Contains(mapped) ? Color.FromArgb(255, 255, 192) : Color.White;
            // When the pointer moves off a highlighted slot, the slot turns White, not its
            // starting SystemColors.Control. LabelChoiceMouseUp resets later slots to Control when
            // an earlier slot is emptied.
            if (orderSlot2 == OrderItem.Unknown && orderSlot1 != OrderItem.Unknown && ! draggingOut)
                savePosition2.BackColor = savePosition2.Bounds.Contains(mapped) ? Color.FromArgb(255, 255, 192) : Color.White;
            if (orderSlot3 == OrderItem.Unknown && orderSlot2 != OrderItem.Unknown && !draggingOut)
                savePosition3.BackColor = savePosition3.Bounds.Contains(mapped) ? Color.FromArgb(255, 255, 192) : Color.White;
            Invalidate();
        }

        /// <summary>
        /// Handles Load, which runs after the constructor has recorded the labels' home positions,
        /// so placing labels into slots here does not change those recorded positions.
        /// </summary>
        void SettingsFormLoad(object sender, EventArgs e)
        {
            var timeZones = TimeZoneInfo.GetSystemTimeZones();
            foreach (var tzi in timeZones)
                timeZoneCombo.Items.Add(tzi);
            // Ids are compared rather than objects, because Settings.TimeZone need not be the same
            // instance as any item in the list.
            foreach (TimeZoneInfo item in timeZoneCombo.Items)
                if ( item.Id == Settings.TimeZone.Id)
                    timeZoneCombo.SelectedItem = item;
            // Mono leaves some zones, such as Etc/UTC, out of the system list; the saved or local
            // zone is then added, so that Save Settings always has a zone to store.
            if (timeZoneCombo.SelectedItem == null)
                timeZoneCombo.SelectedIndex = timeZoneCombo.Items.Add(Settings.TimeZone);

            // Both date buttons sit in panel1 and form one group. Each is set explicitly, so the
            // result does not depend on the designer default, where US is checked.
            if (Settings.USDateFormat) {
                USDateFormat.Checked = true;
                UKDateFormat.Checked = false;
            }else
            {UKDateFormat.Checked = true;
                USDateFormat.Checked = false;
            }
            // radioButton1 is the °C option and radioButton2 the °F option. They sit directly in
            // groupBox1, apart from panel1's date buttons, so they form their own group.
            if (Settings.UnitsInC)
                radioButton1.Checked = true;
            else
                radioButton2.Checked = true;
            // A saved folder that no longer exists is shown as empty instead of being offered
            // again.
            textBox1.Text = Directory.Exists(Settings.SaveDirectory) ? Settings.SaveDirectory : string.Empty;
            // Each slot is restored on its own. MoveToSlot puts the label onto the slot's position
            // and size.
            if (Settings.OrderSlot1!=OrderItem.Unknown)
            {orderSlot1 = Settings.OrderSlot1;MoveToSlot(orderSlot1, 1);}
            if (Settings.OrderSlot2 != OrderItem.Unknown)
                {orderSlot2 = Settings.OrderSlot2;MoveToSlot(orderSlot2, 2);}
            if (Settings.OrderSlot3 != OrderItem.Unknown)
                {orderSlot3 = Settings.OrderSlot3;MoveToSlot(orderSlot3, 3);}
            // The checkbox asks to purge, but the stored flag means the opposite, so it is
            // inverted in both directions.
            purgeAfterDownload.Checked = ! RevisedSyncProgress.DoNotEraseOldReadings;
        }

        /// <summary>
        /// Called from SettingsFormLoad. It moves a label onto a slot and gives it the slot's 105
        /// by 32 size. Setting the orderSlot fields and the slot colors is left to the caller.
        /// </summary>
        void MoveToSlot(OrderItem orderItem, int slot)
        {
            Control savePosition=null, anchor =null;
            switch (slot)
                {
                case 1:
                    savePosition = savePosition1;
                    break;
                case 2:
                    savePosition = savePosition2;
                    break;
                case 3:
                    savePosition = savePosition3;
                    break;}
            // A slot number outside 1 to 3, or an Unknown item, leaves every label unchanged.
            if (savePosition == null)return;
            switch (orderItem)
            {
                case OrderItem.Checklist:
                    anchor = CheckListLabel;
                    break;
                case OrderItem.SAFTDevice:
                    anchor = SAFTDeviceLabel;
                    break;
                case OrderItem.Month:
                    anchor = MonthLabel;
                    break;
                case OrderItem.Year :
                    anchor = YearLabel;
                    break;
                case OrderItem.Day:
                    anchor = DayLabel;
                    break;
                case OrderItem.Hour:
                    anchor = HourLabel;
                    break;
                case OrderItem.WeekNumber:
                    anchor = WeekNumberLabel;
                    break;
            }
            if (anchor == null)return;
            // After the move, the label's Location equals the slot's Location.
            // LabelChoiceMouseDown tests exactly this to decide whether a drag starts from a
            // filled slot.
            anchor.Location = savePosition.Location;
            anchor.Size = savePosition.Size;
        }

        void SaveSettingsClick(object sender, EventArgs e)
        {
            Settings.UnitsInC =radioButton1.Checked ;
            Settings.USDateFormat = USDateFormat.Checked;
            // The cast is not null-checked. SettingsFormLoad leaves an item selected, and the
            // combo is a drop-down list, so the user cannot clear the selection.
            Settings.TimeZone = (TimeZoneInfo)timeZoneCombo.SelectedItem;
            // The folder is checked again at save time. If it is missing, the previous
            // SaveDirectory is kept, while the remaining settings are still saved.
            if (Directory.Exists(textBox1.Text))
                Settings.SaveDirectory = textBox1.Text;
                // Empty slots are saved as Unknown, and SettingsFormLoad skips Unknown when it
                // restores the slots.
                Settings.OrderSlot1 = orderSlot1;
                Settings.OrderSlot2 = orderSlot2;
                Settings.OrderSlot3 = orderSlot3;
            RevisedSyncProgress.DoNotEraseOldReadings = ! purgeAfterDownload.Checked;
                
                OnDialogResult(DialogResult.OK);
        }

        /// <summary>
        /// Copying the field into a local first means the null check and the call use the same
        /// delegate, even if a handler is removed between them. The control neither closes nor
        /// hides itself; that is left to the handler.
        /// </summary>
        public void OnDialogResult(DialogResult value)
        {var handler=dialogResult;
            if (handler != null) handler(this, new DialogResultEventArgs(value));
        }
        /// <summary>
        /// Handles the button beside the folder box.
        /// </summary>
        void Button1Click(object sender, EventArgs e)
        {
            using (var fbd = new FolderBrowserDialog())
            {
                fbd.Description = Resources.Choose_a_folder_in_which_to_placed_synchronised_data;
                fbd.RootFolder = Environment.SpecialFolder.Desktop;
                // The browser opens at the current entry. Changing textBox1 fires TextChanged,
                // which updates whether Save is enabled.
                fbd.SelectedPath = textBox1.Text;
               fbd.ShowNewFolderButton = true;
                // ShowDialog(this) makes the browser modal to the window that holds this control.
                // On any result other than OK, textBox1 keeps its text.
                var result = fbd.ShowDialog(this);
                if (result == DialogResult.OK)
                    textBox1.Text = fbd.SelectedPath;
            }
        }

        /// <summary>
        /// Existence is checked on every change, so a partly typed path disables Save Settings
        /// until the text names a folder that exists.
        /// </summary>
        private void TextBox1TextChanged(object sender, EventArgs e)
        {SaveSettings.Enabled = Directory.Exists(textBox1.Text);}

        /// <summary>
        /// Starts a drag on one of the seven draggable labels. Only the left button starts a drag.
        /// The previous cursor is kept, so both a refused press and a finished drop can restore it.
        /// </summary>
        private void LabelChoiceMouseDown(object sender, MouseEventArgs e)
        {if (e.Button != MouseButtons.Left)   return;
            preDragCursor = Cursor;
            Cursor = Cursors.Hand;
            dragging = true;
            draggingLabel = sender as Label;
            // The grab point inside the label. DraggingLabelMouseMove subtracts it, so the spare
            // does not jump to put its corner under the pointer.
            mouseOffset = e.Location;
            if (draggingLabel != null)
            {
                originalLocation = draggingLabel.Location;
                // A label placed in a slot gets that slot's exact Location, and Bounds.Contains
                // includes the top-left corner. So this tells whether the drag started from a
                // filled slot.
                draggingOut = savePosition1.Bounds.Contains(originalLocation) ||
                              savePosition2.Bounds.Contains(originalLocation) ||
                              savePosition3.Bounds.Contains(originalLocation);

                // can't move the first item out whilst any others are still there.
                if (savePosition1.Bounds.Contains(originalLocation))
                {
                    // Example: with Day in slot 1 and Hour in slot 2, a press on Day is refused
                    // here, so Hour must be dragged out first.
                    if (orderSlot2 != OrderItem.Unknown || orderSlot3 != OrderItem.Unknown)
                    {
                        dragging = false;
                        Cursor = preDragCursor;
                        return;
                    }
                }
                // can't remove the second item whilst there is still a third item
                if (savePosition2.Bounds.Contains(originalLocation) && orderSlot3 != OrderItem.Unknown)
                {
                    dragging = false;
                    Cursor = preDragCursor;
                    return;
                }
                // The real label is hidden while dragSpare follows the mouse in its place.
                draggingLabel.Visible = false;
                // MouseMove is attached only for the length of a drag and is detached again in
                // LabelChoiceMouseUp.
                draggingLabel.MouseMove += DraggingLabelMouseMove;
                dragSpare.Text = draggingLabel.Text;
                dragSpare.Size = draggingLabel.Size;
            }
            // The spare is shown only after the press has passed both refusal checks.
            dragSpare.Visible = true;
        }

        /// <summary>
        /// Ends a drag. A slot decision uses only mapped, the release point in groupBox2
        /// coordinates, so the pointer, not the spare's outline, must be inside a slot.
        /// Rectangle.Contains counts the right and bottom edges as outside, so the slot at
        /// (233,67), sized 105 by 32, accepts x from 233 to 337 and y from 67 to 98.
        /// </summary>
        void LabelChoiceMouseUp(object sender, MouseEventArgs e)
        {
            // A press that was refused in LabelChoiceMouseDown has nothing to undo.
            if (!dragging)
                return;
            var mapped = new Point(originalLocation.X + e.Location.X, originalLocation.Y + e.Location.Y);
            // This detach pairs with the attach in LabelChoiceMouseDown, so a label never gathers
            // more than one MouseMove handler across repeated drags.
            draggingLabel.MouseMove -= DraggingLabelMouseMove;
            dragging = false;
            Cursor = preDragCursor;
            dragSpare.Visible = false;
            // A label dragged out of a slot can never land in another slot in the same drop. Only
            // its own slot is cleared, and only if it was dropped outside that slot. Dropped back
            // inside, it stays where it was.
            if (draggingOut)
            {if (savePosition1.Bounds.Contains(originalLocation))
                if ( ! savePosition1.Bounds.Contains(mapped))
                {
                    // Slot 1 can only be emptied when slots 2 and 3 are already empty, so both of
                    // their colors go back to Control, ready for the next drag in.
                    orderSlot1 = OrderItem.Unknown;
                    savePosition2.BackColor = SystemColors.Control;
                    savePosition3.BackColor = SystemColors.Control;
                    // Unboxing Tag requires every draggable label to have its OrderItem Tag set in
                    // the constructor.
                    switch ((OrderItem)draggingLabel.Tag)
                    {
                        case OrderItem.Checklist:
                            draggingLabel.Location = checkListLabelOriginal;
                            break;
                        case OrderItem.SAFTDevice:
                            draggingLabel.Location = saftDeviceLabelOriginal;
                            break;
                        case OrderItem.Month:
                            draggingLabel.Location = monthLabelOriginal;
                            break;
                        case OrderItem.Year:
                            draggingLabel.Location = yearLabelOriginal;
                            break;
                        case OrderItem.Day:
                            draggingLabel.Location = dayLabelOriginal;
                            break;
                        case OrderItem.Hour:
                            draggingLabel.Location = hourLabelOriginal;
                            break;
                        case OrderItem.WeekNumber:
                            draggingLabel.Location = weekNumberLabelOriginal;
                            break;
                    }
                    // Returns the label to the designer size, because MoveToSlot gave it the
                    // larger size of the slot.
                    draggingLabel.Size = new Size(87, 23);
                }
                // The same steps for slot 2. Only slot 3's color is reset, because slot 2 can only
                // be emptied while slot 3 is empty.
                if (savePosition2.Bounds.Contains(originalLocation))
                    if ( ! savePosition2.Bounds.Contains(mapped))
                    {
                        orderSlot2 = OrderItem.Unknown;
                        savePosition3.BackColor = SystemColors.Control;
                        switch ((OrderItem)draggingLabel.Tag)
                        {
                            case OrderItem.Checklist:
                                draggingLabel.Location = checkListLabelOriginal;
                                break;
                            case OrderItem.SAFTDevice:
                                draggingLabel.Location = saftDeviceLabelOriginal;
                                break;
                            case OrderItem.Month:
                                draggingLabel.Location = monthLabelOriginal;
                                break;
                            case OrderItem.Year:
                                draggingLabel.Location = yearLabelOriginal;
                                break;
                            case OrderItem.Day:
                                draggingLabel.Location = dayLabelOriginal;
                                break;
                            case OrderItem.Hour:
                                draggingLabel.Location = hourLabelOriginal;
                                break;
                            case OrderItem.WeekNumber:
                                draggingLabel.Location = weekNumberLabelOriginal;
                                break;
                        }
                        draggingLabel.Size = new Size(87, 23);
                    }
                // The same steps for slot 3. No later slot exists, so no color is reset.
                if (savePosition3.Bounds.Contains(originalLocation))
                    if ( ! savePosition3.Bounds.Contains(mapped))
                    {
                        orderSlot3 = OrderItem.Unknown;
                        switch ((OrderItem)draggingLabel.Tag)
                        {
                            case OrderItem.Checklist:
                                draggingLabel.Location = checkListLabelOriginal;
                                break;
                            case OrderItem.SAFTDevice:
                                draggingLabel.Location = saftDeviceLabelOriginal;
                                break;
                            case OrderItem.Month:
                                draggingLabel.Location = monthLabelOriginal;
                                break;
                            case OrderItem.Year:
                                draggingLabel.Location = yearLabelOriginal;
                                break;
                            case OrderItem.Day:
                                draggingLabel.Location = dayLabelOriginal;
                                break;
                            case OrderItem.Hour:
                                draggingLabel.Location = hourLabelOriginal;
                                break;
                            case OrderItem.WeekNumber:
                                draggingLabel.Location = weekNumberLabelOriginal;
                                break;
                        }
                        draggingLabel.Size = new Size(87, 23);
                    }
            }
            else
               {if (orderSlot1 == OrderItem.Unknown)
                    if (savePosition1.Bounds.Contains(mapped))
                    {
                        // Example: Checklist at (163,145) released with the pointer at (80,-75)
                        // relative to the label gives mapped (243,70). That point is inside slot
                        // 1, so an empty slot 1 takes the label and stores its Tag.
                        draggingLabel.Location = savePosition1.Location;
                        draggingLabel.Size = savePosition1.Size;
                        orderSlot1 = (OrderItem)draggingLabel.Tag;
                        // White replaces the light yellow highlight that DraggingLabelMouseMove
                        // may have set.
                        savePosition1.BackColor = Color.White;
                    }
                // The slots do not overlap, so a drop that slot 1 accepted is never also inside
                // slot 2 or slot 3.
                if (orderSlot2 == OrderItem.Unknown)
                    if (savePosition2.Bounds.Contains(mapped))
                        if (orderSlot1 != OrderItem.Unknown)
                        {
                            draggingLabel.Location = savePosition2.Location;
                            draggingLabel.Size = savePosition2.Size;
                            orderSlot2 = (OrderItem)draggingLabel.Tag;
                            savePosition2.BackColor = Color.White;
                        }
                        // This is a separate statement, not nested in the slot 2 check above. Slot
                        // 3 takes a label only once slot 2 is filled.
                        if (orderSlot3 == OrderItem.Unknown)
                            if (savePosition3.Bounds.Contains(mapped))
                                if (orderSlot2 != OrderItem.Unknown)
                                {
                                    draggingLabel.Location = savePosition3.Location;
                                    draggingLabel.Size = savePosition3.Size;
                                    orderSlot3 = (OrderItem)draggingLabel.Tag;
                                    savePosition3.BackColor = Color.White;
                                }
                            }
                        // Runs on every drop, including when no slot accepted the label.
                        draggingLabel.Visible = true;
        }
                    /// <summary>
                    /// Home positions from the designer, restored when a label leaves a slot. Only
                    /// the constructor sets them.
                    /// </summary>
                    readonly Point checkListLabelOriginal;
                    readonly Point saftDeviceLabelOriginal;
                    readonly Point monthLabelOriginal;
                    readonly Point yearLabelOriginal;
                    readonly Point dayLabelOriginal;
                    readonly Point hourLabelOriginal;
                    readonly Point weekNumberLabelOriginal;
                    /// <summary>
                    /// True from an accepted press until the drop. LabelChoiceMouseUp returns at
                    /// once while it is false.
                    /// </summary>
                    bool dragging;
                    /// <summary>
                    /// The grabbed label's Location at the press, in groupBox2 coordinates. Both
                    /// drag handlers add mouse positions to it to find the pointer in that space.
                    /// </summary>
                    Point originalLocation;
                    Label draggingLabel;
                    /// <summary>
                    /// True when the press began on a filled slot. It sends LabelChoiceMouseUp down
                    /// the emptying path and stops DraggingLabelMouseMove from highlighting slots.
                    /// </summary>
                    bool draggingOut;
                    Point mouseOffset;
                    /// <summary>
                    /// The OrderItem held by each filing slot, with Unknown for an empty slot. They
                    /// start as Unknown, are filled from Settings on Load, and are written back by
                    /// SaveSettingsClick.
                    /// </summary>
                    OrderItem orderSlot1, orderSlot2, orderSlot3;
                    Cursor preDragCursor;

                    /// <summary>
                    /// The designer also gives this button a DialogResult of Cancel. Button applies
                    /// that value to the form holding the control, if there is one, in addition to
                    /// the event raised here.
                    /// </summary>
                    void Cancel_Click(object sender, EventArgs e)
                    {OnDialogResult(DialogResult.Cancel);
                    }

        /// <summary>
        /// InitializeComponent never assigns components, so it stays null here and only the base
        /// Dispose runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out every child control and wires the drag, click, text and Load
        /// handlers. The seven yellow labels share LabelChoiceMouseDown and LabelChoiceMouseUp. The
        /// three bordered savePosition labels in groupBox2 are disabled and serve only as drop
        /// targets whose Bounds the drag code tests.
        /// </summary>
        private void InitializeComponent()
        {
            this.label4 = new Label();
            this.CheckListLabel = new Label();
            this.SAFTDeviceLabel = new Label();
            this.MonthLabel = new Label();
            this.USDateFormat = new RadioButton();
            this.UKDateFormat = new RadioButton();
            this.radioButton2 = new RadioButton();
            this.SaveSettings = new Button();
            this.label1 = new Label();
            this.label3 = new Label();
            this.timeZoneCombo = new ComboBox();
            this.radioButton1 = new RadioButton();
            this.dragSpare = new Label();
            this.YearLabel = new Label();
            this.label10 = new Label();
            this.ShowDirectoryChooser = new Button();
            this.textBox1 = new TextBox();
            this.label2 = new Label();
            this.label9 = new Label();
            this.WeekNumberLabel = new Label();
            this.label8 = new Label();
            this.HourLabel = new Label();
            this.DayLabel = new Label();
            this.label11 = new Label();
            this.Cancel = new Button();
            this.savePosition1 = new Label();
            this.savePosition2 = new Label();
            this.savePosition3 = new Label();
            this.groupBox1 = new GroupBox();
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.groupBox2 = new GroupBox();
            this.label6 = new Label();
            this.label5 = new Label();
            this.groupBox3 = new GroupBox();
            this.purgeAfterDownload = new CheckBox();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label4
            // 
            this.label4.Location = new Point(11, 30);
            this.label4.Name = "label4";
            this.label4.Size = new Size(97, 13);
            this.label4.TabIndex = 42;
            this.label4.Text = "Date Format:";
            this.label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // CheckListLabel
            // 
            this.CheckListLabel.BackColor = Color.Yellow;
            this.CheckListLabel.Location = new Point(163, 145);
            this.CheckListLabel.Name = "CheckListLabel";
            this.CheckListLabel.Size = new Size(87, 23);
            this.CheckListLabel.TabIndex = 22;
            this.CheckListLabel.Text = "Checklist";
            this.CheckListLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.CheckListLabel.MouseDown += new MouseEventHandler(this.LabelChoiceMouseDown);
            this.CheckListLabel.MouseUp += new MouseEventHandler(this.LabelChoiceMouseUp);
            // 
            // SAFTDeviceLabel
            // 
            this.SAFTDeviceLabel.BackColor = Color.Yellow;
            this.SAFTDeviceLabel.Location = new Point(262, 145);
            this.SAFTDeviceLabel.Name = "SAFTDeviceLabel";
            this.SAFTDeviceLabel.Size = new Size(87, 23);
            this.SAFTDeviceLabel.TabIndex = 30;
            this.SAFTDeviceLabel.Text = "SAF-T device";
            this.SAFTDeviceLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.SAFTDeviceLabel.MouseDown += new MouseEventHandler(this.LabelChoiceMouseDown);
            this.SAFTDeviceLabel.MouseUp += new MouseEventHandler(this.LabelChoiceMouseUp);
            // 
            // MonthLabel
            // 
            this.MonthLabel.BackColor = Color.Yellow;
            this.MonthLabel.Location = new Point(262, 108);
            this.MonthLabel.Name = "MonthLabel";
            this.MonthLabel.Size = new Size(87, 23);
            this.MonthLabel.TabIndex = 32;
            this.MonthLabel.Text = "Month";
            this.MonthLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.MonthLabel.MouseDown += new MouseEventHandler(this.LabelChoiceMouseDown);
            this.MonthLabel.MouseUp += new MouseEventHandler(this.LabelChoiceMouseUp);
            // 
            // USDateFormat
            // 
            this.USDateFormat.AutoSize = true;
            this.USDateFormat.Checked = true;
            this.USDateFormat.Location = new Point(123, 2);
            this.USDateFormat.Name = "USDateFormat";
            this.USDateFormat.Size = new Size(79, 17);
            this.USDateFormat.TabIndex = 23;
            this.USDateFormat.TabStop = true;
            this.USDateFormat.Text = "M-D-Y (US)";
            this.USDateFormat.UseVisualStyleBackColor = true;
            // 
            // UKDateFormat
            // 
            this.UKDateFormat.AutoSize = true;
            this.UKDateFormat.Location = new Point(5, 2);
            this.UKDateFormat.Name = "UKDateFormat";
            this.UKDateFormat.Size = new Size(79, 17);
            this.UKDateFormat.TabIndex = 29;
            this.UKDateFormat.Text = "D-M-Y (UK)";
            this.UKDateFormat.UseVisualStyleBackColor = true;
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new Point(265, 56);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new Size(35, 17);
            this.radioButton2.TabIndex = 28;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "°F";
            this.radioButton2.UseVisualStyleBackColor = true;
            // 
            // SaveSettings
            // 
            this.SaveSettings.Location = new Point(411, 370);
            this.SaveSettings.Name = "SaveSettings";
            this.SaveSettings.Size = new Size(94, 27);
            this.SaveSettings.TabIndex = 39;
            this.SaveSettings.Text = "Save Settings";
            this.SaveSettings.UseVisualStyleBackColor = true;
            this.SaveSettings.Click += new EventHandler(this.SaveSettingsClick);
            // 
            // label1
            // 
            this.label1.Location = new Point(11, 51);
            this.label1.Name = "label1";
            this.label1.Size = new Size(97, 27);
            this.label1.TabIndex = 25;
            this.label1.Text = "Temperature Units:";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Location = new Point(11, 88);
            this.label3.Name = "label3";
            this.label3.Size = new Size(97, 13);
            this.label3.TabIndex = 35;
            this.label3.Text = "Time Zone:";
            this.label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // timeZoneCombo
            // 
            this.timeZoneCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.timeZoneCombo.FormattingEnabled = true;
            this.timeZoneCombo.Location = new Point(147, 88);
            this.timeZoneCombo.Name = "timeZoneCombo";
            this.timeZoneCombo.Size = new Size(435, 21);
            this.timeZoneCombo.TabIndex = 36;
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Checked = true;
            this.radioButton1.Location = new Point(147, 56);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new Size(36, 17);
            this.radioButton1.TabIndex = 26;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "°C";
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // dragSpare
            // 
            this.dragSpare.BackColor = Color.Yellow;
            this.dragSpare.Location = new Point(448, 145);
            this.dragSpare.Name = "dragSpare";
            this.dragSpare.Size = new Size(87, 23);
            this.dragSpare.TabIndex = 40;
            this.dragSpare.Text = "Spare";
            this.dragSpare.TextAlign = ContentAlignment.MiddleCenter;
            this.dragSpare.Visible = false;
            // 
            // YearLabel
            // 
            this.YearLabel.BackColor = Color.Yellow;
            this.YearLabel.Location = new Point(355, 108);
            this.YearLabel.Name = "YearLabel";
            this.YearLabel.Size = new Size(87, 23);
            this.YearLabel.TabIndex = 33;
            this.YearLabel.Text = "Year";
            this.YearLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.YearLabel.MouseDown += new MouseEventHandler(this.LabelChoiceMouseDown);
            this.YearLabel.MouseUp += new MouseEventHandler(this.LabelChoiceMouseUp);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new Point(462, 77);
            this.label10.Name = "label10";
            this.label10.Size = new Size(12, 13);
            this.label10.TabIndex = 47;
            this.label10.Text = "\\";
            this.label10.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // ShowDirectoryChooser
            // 
            this.ShowDirectoryChooser.Location = new Point(556, 25);
            this.ShowDirectoryChooser.Name = "ShowDirectoryChooser";
            this.ShowDirectoryChooser.Size = new Size(26, 21);
            this.ShowDirectoryChooser.TabIndex = 24;
            this.ShowDirectoryChooser.Text = "...";
            this.ShowDirectoryChooser.UseVisualStyleBackColor = true;
            this.ShowDirectoryChooser.Click += new EventHandler(this.Button1Click);
            // 
            // textBox1
            // 
            this.textBox1.Location = new Point(147, 26);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(403, 20);
            this.textBox1.TabIndex = 27;
            this.textBox1.TextChanged += new EventHandler(this.TextBox1TextChanged);
            // 
            // label2
            // 
            this.label2.Location = new Point(11, 25);
            this.label2.Name = "label2";
            this.label2.Size = new Size(97, 20);
            this.label2.TabIndex = 31;
            this.label2.Text = "Save Directory:";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new Point(340, 77);
            this.label9.Name = "label9";
            this.label9.Size = new Size(12, 13);
            this.label9.TabIndex = 46;
            this.label9.Text = "\\";
            this.label9.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // WeekNumberLabel
            // 
            this.WeekNumberLabel.BackColor = Color.Yellow;
            this.WeekNumberLabel.Location = new Point(448, 108);
            this.WeekNumberLabel.Name = "WeekNumberLabel";
            this.WeekNumberLabel.Size = new Size(87, 23);
            this.WeekNumberLabel.TabIndex = 38;
            this.WeekNumberLabel.Text = "Week Number";
            this.WeekNumberLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.WeekNumberLabel.MouseDown += new MouseEventHandler(this.LabelChoiceMouseDown);
            this.WeekNumberLabel.MouseUp += new MouseEventHandler(this.LabelChoiceMouseUp);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(218, 77);
            this.label8.Name = "label8";
            this.label8.Size = new Size(12, 13);
            this.label8.TabIndex = 45;
            this.label8.Text = "\\";
            this.label8.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // HourLabel
            // 
            this.HourLabel.BackColor = Color.Yellow;
            this.HourLabel.Location = new Point(355, 145);
            this.HourLabel.Name = "HourLabel";
            this.HourLabel.Size = new Size(87, 23);
            this.HourLabel.TabIndex = 37;
            this.HourLabel.Text = "Hour";
            this.HourLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.HourLabel.MouseDown += new MouseEventHandler(this.LabelChoiceMouseDown);
            this.HourLabel.MouseUp += new MouseEventHandler(this.LabelChoiceMouseUp);
            // 
            // DayLabel
            // 
            this.DayLabel.BackColor = Color.Yellow;
            this.DayLabel.Location = new Point(163, 108);
            this.DayLabel.Name = "DayLabel";
            this.DayLabel.Size = new Size(87, 23);
            this.DayLabel.TabIndex = 34;
            this.DayLabel.Text = "Day";
            this.DayLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.DayLabel.MouseDown += new MouseEventHandler(this.LabelChoiceMouseDown);
            this.DayLabel.MouseUp += new MouseEventHandler(this.LabelChoiceMouseUp);
            // 
            // label11
            // 
            this.label11.BorderStyle = BorderStyle.FixedSingle;
            this.label11.Location = new Point(112, 67);
            this.label11.Name = "label11";
            this.label11.Size = new Size(105, 32);
            this.label11.TabIndex = 48;
            this.label11.Text = "Save Directory";
            this.label11.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // Cancel
            // 
            this.Cancel.DialogResult = DialogResult.Cancel;
            this.Cancel.Location = new Point(511, 370);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new Size(94, 27);
            this.Cancel.TabIndex = 41;
            this.Cancel.Text = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new EventHandler(this.Cancel_Click);
            // 
            // savePosition1
            // 
            this.savePosition1.BackColor = SystemColors.Control;
            this.savePosition1.BorderStyle = BorderStyle.FixedSingle;
            this.savePosition1.Enabled = false;
            this.savePosition1.Location = new Point(233, 67);
            this.savePosition1.Name = "savePosition1";
            this.savePosition1.Size = new Size(105, 32);
            this.savePosition1.TabIndex = 49;
            this.savePosition1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // savePosition2
            // 
            this.savePosition2.BackColor = SystemColors.Control;
            this.savePosition2.BorderStyle = BorderStyle.FixedSingle;
            this.savePosition2.Enabled = false;
            this.savePosition2.Location = new Point(355, 67);
            this.savePosition2.Name = "savePosition2";
            this.savePosition2.Size = new Size(105, 32);
            this.savePosition2.TabIndex = 50;
            this.savePosition2.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // savePosition3
            // 
            this.savePosition3.BackColor = SystemColors.Control;
            this.savePosition3.BorderStyle = BorderStyle.FixedSingle;
            this.savePosition3.Enabled = false;
            this.savePosition3.Location = new Point(477, 67);
            this.savePosition3.Name = "savePosition3";
            this.savePosition3.Size = new Size(105, 32);
            this.savePosition3.TabIndex = 51;
            this.savePosition3.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.timeZoneCombo);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.radioButton1);
            this.groupBox1.Controls.Add(this.radioButton2);
            this.groupBox1.Location = new Point(12, 241);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(593, 123);
            this.groupBox1.TabIndex = 52;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Default for New Checklists";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.UKDateFormat);
            this.panel1.Controls.Add(this.USDateFormat);
            this.panel1.Location = new Point(142, 26);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(224, 24);
            this.panel1.TabIndex = 43;
            // 
            // panel2
            // 
            this.panel2.Location = new Point(252, 4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(168, 48);
            this.panel2.TabIndex = 44;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.SAFTDeviceLabel);
            this.groupBox2.Controls.Add(this.CheckListLabel);
            this.groupBox2.Controls.Add(this.dragSpare);
            this.groupBox2.Controls.Add(this.YearLabel);
            this.groupBox2.Controls.Add(this.MonthLabel);
            this.groupBox2.Controls.Add(this.WeekNumberLabel);
            this.groupBox2.Controls.Add(this.HourLabel);
            this.groupBox2.Controls.Add(this.DayLabel);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.textBox1);
            this.groupBox2.Controls.Add(this.ShowDirectoryChooser);
            this.groupBox2.Controls.Add(this.savePosition3);
            this.groupBox2.Controls.Add(this.savePosition2);
            this.groupBox2.Controls.Add(this.savePosition1);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Location = new Point(12, 58);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(593, 177);
            this.groupBox2.TabIndex = 53;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Saving Reports";
            // 
            // label6
            // 
            this.label6.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Italic, GraphicsUnit.Point, 0);
            this.label6.Location = new Point(26, 117);
            this.label6.Name = "label6";
            this.label6.Size = new Size(82, 41);
            this.label6.TabIndex = 52;
            this.label6.Text = "(drag and drop into boxes)";
            this.label6.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label5
            // 
            this.label5.Location = new Point(11, 73);
            this.label5.Name = "label5";
            this.label5.Size = new Size(97, 20);
            this.label5.TabIndex = 49;
            this.label5.Text = "Filing:";
            this.label5.TextAlign = ContentAlignment.MiddleRight;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.purgeAfterDownload);
            this.groupBox3.Location = new Point(12, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(593, 49);
            this.groupBox3.TabIndex = 54;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Synchronisation";
            // 
            // purgeAfterDownload
            // 
            this.purgeAfterDownload.AutoSize = true;
            this.purgeAfterDownload.Checked = true;
            this.purgeAfterDownload.CheckState = CheckState.Checked;
            this.purgeAfterDownload.Location = new Point(147, 19);
            this.purgeAfterDownload.Name = "purgeAfterDownload";
            this.purgeAfterDownload.Size = new Size(244, 17);
            this.purgeAfterDownload.TabIndex = 0;
            this.purgeAfterDownload.Text = "Purge readings from instrument after download";
            this.purgeAfterDownload.UseVisualStyleBackColor = true;
            // 
            // SettingsUserControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.SaveSettings);
            this.Controls.Add(this.Cancel);
            this.Name = "SettingsUserControl";
            this.Size = new Size(619, 410);
            this.Load += new EventHandler(this.SettingsFormLoad);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
        }

        private IContainer components;
        private Label label4;
        private Label CheckListLabel;
        private Label SAFTDeviceLabel;
        private Label MonthLabel;
        private RadioButton USDateFormat;
        private RadioButton UKDateFormat;
        private RadioButton radioButton2;
        private Button SaveSettings;
        private Label label1;
        private Label label3;
        private ComboBox timeZoneCombo;
        private RadioButton radioButton1;
        /// <summary>
        /// The yellow label shown under the pointer during a drag while the real label is hidden.
        /// After the constructor it belongs to the user control, not to groupBox2.
        /// </summary>
        private Label dragSpare;
        private Label YearLabel;
        private Label label10;
        private Button ShowDirectoryChooser;
        /// <summary>
        /// Holds the save folder path. SaveSettingsClick and TextBox1TextChanged each accept it
        /// only when Directory.Exists returns true.
        /// </summary>
        private TextBox textBox1;
        private Label label2;
        private Label label9;
        private Label WeekNumberLabel;
        private Label label8;
        private Label HourLabel;
        private Label DayLabel;
        private Label label11;
        private Button Cancel;
        /// <summary>
        /// The three drop slots, each 105 by 32 at y 67 in groupBox2, with their left edges 122
        /// pixels apart.
        /// </summary>
        private Label savePosition1;
        private Label savePosition2;
        private Label savePosition3;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Label label5;
        private Panel panel1;
        private Panel panel2;
        private Label label6;
        private GroupBox groupBox3;
        private CheckBox purgeAfterDownload;
    }
}
