using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CyraNia.Editor
{
    public class Saveorder : Form
    {
	/// <summary>
	/// Home positions of the choice labels, captured in the constructor and used to return a label
	/// when it is dragged out of a slot.
	/// </summary>
	private readonly Point checkListLabelOriginal;
	private readonly Point dayLabelOriginal;
	private readonly Point hourLabelOriginal;
	private readonly Point monthLabelOriginal;
	private readonly Point saftDeviceLabelOriginal;
	private readonly Point weekNumberLabelOriginal;
	private readonly Point yearLabelOriginal;
	private Label draggingLabel;
	/// <summary>
	/// True when the drag began with the label's top-left corner inside a slot, meaning the label
	/// was already placed there.
	/// </summary>
	private bool draggingOut;
	private Point mouseOffset;
	/// <summary>
	/// Item placed in each slot; OrderItem.Unknown, the enum default, means the slot is empty.
	/// </summary>
	private OrderItem orderSlot1;
	private OrderItem orderSlot2;
	private OrderItem orderSlot3;
	/// <summary>
	/// Form position of the dragged label when the press began; pointer positions are turned into
	/// form coordinates by adding to it.
	/// </summary>
	private Point originalLocation;
	private Cursor preDragCursor;

	private IContainer components;
	private Label CheckListLabel;
	private Label SAFTDeviceLabel;
	private Label MonthLabel;
	private Label YearLabel;
	private Label DayLabel;
	private Label HourLabel;
	private Label WeekNumberLabel;
	private Label label8;
	private Label savePosition1;
	private Label savePosition2;
	private Label savePosition3;
	private Label dragSpare;
	private Label label12;
	private Label label1;
	private Label label2;
	private Label label3;

public Saveorder()
	{
		// Tags and home positions are read only after InitializeComponent has created and laid out
		// the labels; the mouse-up handler casts each Tag to OrderItem, so every draggable label
		// needs one.
		InitializeComponent();
		// save the tags into the labels
		CheckListLabel.Tag = OrderItem.Checklist;
		SAFTDeviceLabel.Tag = OrderItem.SAFTDevice;
		MonthLabel.Tag = OrderItem.Month;
		YearLabel.Tag = OrderItem.Year;
		DayLabel.Tag = OrderItem.Day;
		HourLabel.Tag = OrderItem.Hour;
		WeekNumberLabel.Tag = OrderItem.WeekNumber;
		checkListLabelOriginal = CheckListLabel.Location;
		saftDeviceLabelOriginal = SAFTDeviceLabel.Location;
		monthLabelOriginal = MonthLabel.Location;
		yearLabelOriginal = YearLabel.Location;
		dayLabelOriginal = DayLabel.Location;
		hourLabelOriginal = HourLabel.Location;
		weekNumberLabelOriginal = WeekNumberLabel.Location;
	}

/// <summary>
///     When the mouse is down over a label.
/// </summary>
/// <param name="sender"></param>
/// <param name="e"></param>
private void LabelMouseDown(object sender, MouseEventArgs e)
	{
		if (e.Button == MouseButtons.Left)
		{
			preDragCursor = Cursor;
			Cursor = Cursors.Hand;

			// setup the dragging label
			draggingLabel = sender as Label;
			mouseOffset = e.Location;
			if (draggingLabel != null)
			{
				originalLocation = draggingLabel.Location;
				// A label dropped into a slot takes that slot's Location, so pressing it again
				// makes this test true.
				draggingOut = savePosition1.Bounds.Contains(originalLocation) ||
				              savePosition2.Bounds.Contains(originalLocation) ||
				              savePosition3.Bounds.Contains(originalLocation);
				draggingLabel.Visible = false;
				// Subscribed for each drag and removed on mouse up, so handlers do not pile up
				// across drags.
				draggingLabel.MouseMove += DraggingLabelMouseMove;

				// setup the spare label
				dragSpare.Text = draggingLabel.Text;
				dragSpare.Size = draggingLabel.Size;
			}
			dragSpare.Visible = true;
		}
	}

/// <summary>
///     This occurs when the dragging label mouse is moved.
/// </summary>
/// <param name="sender"></param>
/// <param name="e"></param>
private void DraggingLabelMouseMove(object sender, MouseEventArgs e)
	{
		// get the current position
		var newPosition = new Point(originalLocation.X + e.Location.X,
		                            originalLocation.Y + e.Location.Y);

		// update the spare
		dragSpare.Location = new Point(originalLocation.X + e.Location.X - mouseOffset.X,
		                               originalLocation.Y + e.Location.Y - mouseOffset.Y);
		dragSpare.Size = draggingLabel.Size;

		// work out where the dragging label is over the save position labels and highlight
		if (orderSlot1 == OrderItem.Unknown && !draggingOut)
		{
			// Only empty slots are highlighted, and only for a label not dragged out of a slot,
			// as only then a drop lands in them.
			savePosition1.BackColor = savePosition1.Bounds.Contains(newPosition) ?
			                          Color.FromArgb(255, 255, 192) :
			                          Color.White;
		}
		// A filled slot keeps its colour, as it cannot take a drop.
		if (orderSlot2 == OrderItem.Unknown && !draggingOut)
		{
			savePosition2.BackColor = savePosition2.Bounds.Contains(newPosition) ?
			                          Color.FromArgb(255, 255, 192) :
			                          Color.White;
		}
		if (orderSlot3 == OrderItem.Unknown && !draggingOut)
		{
			savePosition3.BackColor = savePosition3.Bounds.Contains(newPosition) ?
			                          Color.FromArgb(255, 255, 192) :
			                          Color.White;
		}

		// invalidate the screen to ensure repaint (in theory should do it)
		Invalidate();
	}

/// <summary>
///     When the Label mouse is up, this needs to be the method for each of the labels.
/// </summary>
/// <param name="sender"></param>
/// <param name="e"></param>
private void Label1MouseUp(object sender, MouseEventArgs e)
	{
		// Ignores other buttons and releases with no drag in progress.
		if (e.Button != MouseButtons.Left || draggingLabel == null)
		{
			return;
		}

		// work out the position of the click.
		var mousePosition = new Point(originalLocation.X + e.Location.X, originalLocation.Y + e.Location.Y);

		// remove the move even
		draggingLabel.MouseMove -= DraggingLabelMouseMove;
		Cursor = preDragCursor;

		// hide the spare
		dragSpare.Visible = false;
		
		// get the slot the item was in this allows configuration of the items when dragging out slots.
		if (draggingOut)
		{
			// The slot holding the start point is the one being emptied; a release inside that
			// same slot leaves it filled and the label reappears where it was.
			if (savePosition1.Bounds.Contains(originalLocation))
			{
				if (!savePosition1.Bounds.Contains(mousePosition))
				{
					// was dragging out of the
					orderSlot1 = OrderItem.Unknown;
					// The Tag selects the label's home position.
					switch ((OrderItem) draggingLabel.Tag)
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
							HourLabel.Location = hourLabelOriginal;
							break;
						case OrderItem.WeekNumber:
							WeekNumberLabel.Location = weekNumberLabelOriginal;
							break;
					}
				}
			}
			// Same handling as the first slot, for the second.
			if (savePosition2.Bounds.Contains(originalLocation))
			{
				if (!savePosition2.Bounds.Contains(mousePosition))
				{
					// was dragging out of the
					orderSlot2 = OrderItem.Unknown;
					switch ((OrderItem) draggingLabel.Tag)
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
							HourLabel.Location = hourLabelOriginal;
							break;
						case OrderItem.WeekNumber:
							WeekNumberLabel.Location = weekNumberLabelOriginal;
							break;
					}
				}
			}
			// Same handling as the first slot, for the third.
			if (savePosition3.Bounds.Contains(originalLocation))
			{
				if (!savePosition3.Bounds.Contains(mousePosition))
				{
					// was dragging out of the
					orderSlot3 = OrderItem.Unknown;
					switch ((OrderItem) draggingLabel.Tag)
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
							HourLabel.Location = hourLabelOriginal;
							break;
						case OrderItem.WeekNumber:
							WeekNumberLabel.Location = weekNumberLabelOriginal;
							break;
					}
				}
			}
		}
		else
		{
			// check to see if it's dropped into a save position
			if (orderSlot1 == OrderItem.Unknown)
			{
				// check to see if the label was dropped over it
				if (savePosition1.Bounds.Contains(mousePosition))
				{
					// The label snaps to the slot's Location and the highlight is cleared; if no
					// slot matches, Location is left unchanged and the label reappears at
					// originalLocation.
					draggingLabel.Location = savePosition1.Location;
					orderSlot1 = (OrderItem) draggingLabel.Tag;
					savePosition1.BackColor = Color.White;
				}
			}
			// The slot boxes do not overlap, so at most one slot is filled by a single drop.
			if (orderSlot2 == OrderItem.Unknown)
			{
				// check to see if the label was dropped over it
				if (savePosition2.Bounds.Contains(mousePosition))
				{
					draggingLabel.Location = savePosition2.Location;
					orderSlot2 = (OrderItem) draggingLabel.Tag;
					savePosition2.BackColor = Color.White;
				}
			}
			if (orderSlot3 == OrderItem.Unknown)
			{
				// check to see if the label was dropped over it
				if (savePosition3.Bounds.Contains(mousePosition))
				{
					draggingLabel.Location = savePosition3.Location;
					orderSlot3 = (OrderItem) draggingLabel.Tag;
					savePosition3.BackColor = Color.White;
				}
			}
		}

		// show the label
		draggingLabel.Visible = true;
	}

/// <summary>
/// The container is disposed only on an explicit dispose, not from a finalizer.
/// </summary>
protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

/// <summary>
/// Builds the layout: the seven yellow choice labels in a row, each wired to both drag handlers,
/// and the three white slot boxes separated by backslash labels, which have no handlers.
/// </summary>
private void InitializeComponent()
	{
		CheckListLabel = new Label();
		SAFTDeviceLabel = new Label();
		MonthLabel = new Label();
		YearLabel = new Label();
		DayLabel = new Label();
		HourLabel = new Label();
		WeekNumberLabel = new Label();
		label8 = new Label();
		savePosition1 = new Label();
		savePosition2 = new Label();
		savePosition3 = new Label();
		dragSpare = new Label();
		label12 = new Label();
		label1 = new Label();
		label2 = new Label();
		label3 = new Label();
		SuspendLayout();

		// CheckListLabel
		CheckListLabel.BackColor = Color.FromArgb(255, 255, 128);
		CheckListLabel.Location = new Point(32, 85);
		CheckListLabel.Name = "CheckListLabel";
		CheckListLabel.Size = new Size(87, 23);
		CheckListLabel.TabIndex = 0;
		CheckListLabel.Text = "Checklist";
		CheckListLabel.TextAlign = ContentAlignment.MiddleCenter;
		CheckListLabel.MouseDown += LabelMouseDown;
		CheckListLabel.MouseUp += Label1MouseUp;

		// SAFTDeviceLabel
		SAFTDeviceLabel.BackColor = Color.FromArgb(255, 255, 128);
		SAFTDeviceLabel.Location = new Point(125, 85);
		SAFTDeviceLabel.Name = "SAFTDeviceLabel";
		SAFTDeviceLabel.Size = new Size(87, 23);
		SAFTDeviceLabel.TabIndex = 1;
		SAFTDeviceLabel.Text = "SAFT-T device";
		SAFTDeviceLabel.TextAlign = ContentAlignment.MiddleCenter;
		SAFTDeviceLabel.MouseDown += LabelMouseDown;
		SAFTDeviceLabel.MouseUp += Label1MouseUp;

		// MonthLabel
		MonthLabel.BackColor = Color.FromArgb(255, 255, 128);
		MonthLabel.Location = new Point(218, 85);
		MonthLabel.Name = "MonthLabel";
		MonthLabel.Size = new Size(87, 23);
		MonthLabel.TabIndex = 2;
		MonthLabel.Text = "Month";
		MonthLabel.TextAlign = ContentAlignment.MiddleCenter;
		MonthLabel.MouseDown += LabelMouseDown;
		MonthLabel.MouseUp += Label1MouseUp;

		// YearLabel
		YearLabel.BackColor = Color.FromArgb(255, 255, 128);
		YearLabel.Location = new Point(311, 85);
		YearLabel.Name = "YearLabel";
		YearLabel.Size = new Size(87, 23);
		YearLabel.TabIndex = 3;
		YearLabel.Text = "Year";
		YearLabel.TextAlign = ContentAlignment.MiddleCenter;
		YearLabel.MouseDown += LabelMouseDown;
		YearLabel.MouseUp += Label1MouseUp;

		// DayLabel
		DayLabel.BackColor = Color.FromArgb(255, 255, 128);
		DayLabel.Location = new Point(404, 85);
		DayLabel.Name = "DayLabel";
		DayLabel.Size = new Size(87, 23);
		DayLabel.TabIndex = 4;
		DayLabel.Text = "Day";
		DayLabel.TextAlign = ContentAlignment.MiddleCenter;
		DayLabel.MouseDown += LabelMouseDown;
		DayLabel.MouseUp += Label1MouseUp;

		// HourLabel
		HourLabel.BackColor = Color.FromArgb(255, 255, 128);
		HourLabel.Location = new Point(497, 85);
		HourLabel.Name = "HourLabel";
		HourLabel.Size = new Size(87, 23);
		HourLabel.TabIndex = 5;
		HourLabel.Text = "Hour";
		HourLabel.TextAlign = ContentAlignment.MiddleCenter;
		HourLabel.MouseDown += LabelMouseDown;
		HourLabel.MouseUp += Label1MouseUp;

		// WeekNumberLabel
		WeekNumberLabel.BackColor = Color.FromArgb(255, 255, 128);
		WeekNumberLabel.Location = new Point(590, 85);
		WeekNumberLabel.Name = "WeekNumberLabel";
		WeekNumberLabel.Size = new Size(87, 23);
		WeekNumberLabel.TabIndex = 6;
		WeekNumberLabel.Text = "Week Number";
		WeekNumberLabel.TextAlign = ContentAlignment.MiddleCenter;
		WeekNumberLabel.MouseDown += LabelMouseDown;
		WeekNumberLabel.MouseUp += Label1MouseUp;

		// label8
		label8.BorderStyle = BorderStyle.FixedSingle;
		label8.Location = new Point(148, 30);
		label8.Name = "label8";
		label8.Size = new Size(100, 23);
		label8.TabIndex = 8;
		label8.Text = "Default Directory";
		label8.TextAlign = ContentAlignment.MiddleCenter;

		// savePosition1
		savePosition1.BackColor = Color.White;
		savePosition1.BorderStyle = BorderStyle.FixedSingle;
		savePosition1.Location = new Point(265, 30);
		savePosition1.Name = "savePosition1";
		savePosition1.Size = new Size(87, 23);
		savePosition1.TabIndex = 9;
		savePosition1.TextAlign = ContentAlignment.MiddleCenter;

		// savePosition2
		savePosition2.BackColor = Color.White;
		savePosition2.BorderStyle = BorderStyle.FixedSingle;
		savePosition2.Location = new Point(376, 30);
		savePosition2.Name = "savePosition2";
		savePosition2.Size = new Size(87, 23);
		savePosition2.TabIndex = 10;
		savePosition2.TextAlign = ContentAlignment.MiddleCenter;

		// savePosition3
		savePosition3.BackColor = Color.White;
		savePosition3.BorderStyle = BorderStyle.FixedSingle;
		savePosition3.Location = new Point(482, 30);
		savePosition3.Name = "savePosition3";
		savePosition3.Size = new Size(87, 23);
		savePosition3.TabIndex = 11;
		savePosition3.TextAlign = ContentAlignment.MiddleCenter;

		// dragSpare
		dragSpare.BackColor = Color.FromArgb(255, 255, 128);
		dragSpare.Name = "dragSpare";
		dragSpare.TabIndex = 12;
		dragSpare.TextAlign = ContentAlignment.MiddleCenter;
		dragSpare.Visible = false;

		// label12
		label12.AutoSize = true;
		label12.Location = new Point(27, 61);
		label12.Name = "label12";
		label12.Size = new Size(84, 13);
		label12.TabIndex = 13;
		label12.Text = "Sorting Choices:";

		// label1
		label1.AutoSize = true;
		label1.Location = new Point(251, 35);
		label1.Name = "label1";
		label1.Size = new Size(12, 13);
		label1.TabIndex = 14;
		label1.Text = "\\";

		// label2
		label2.AutoSize = true;
		label2.Location = new Point(358, 35);
		label2.Name = "label2";
		label2.Size = new Size(12, 13);
		label2.TabIndex = 15;
		label2.Text = "\\";

		// label3
		label3.AutoSize = true;
		label3.Location = new Point(465, 35);
		label3.Name = "label3";
		label3.Size = new Size(12, 13);
		label3.TabIndex = 16;
		label3.Text = "\\";

		// Saveorder
		AutoScaleDimensions = new SizeF(6F, 13F);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(715, 127);
		Controls.Add(dragSpare);
		Controls.Add(CheckListLabel);
		Controls.Add(YearLabel);
		Controls.Add(DayLabel);
		Controls.Add(WeekNumberLabel);
		Controls.Add(MonthLabel);
		Controls.Add(SAFTDeviceLabel);
		Controls.Add(HourLabel);
		Controls.Add(label3);
		Controls.Add(label2);
		Controls.Add(label1);
		Controls.Add(label12);
		Controls.Add(savePosition3);
		Controls.Add(savePosition2);
		Controls.Add(savePosition1);
		Controls.Add(label8);
		Name = "Saveorder";
		Text = "Saveorder";
		ResumeLayout(false);
		PerformLayout();
	}

private enum OrderItem
	{
		/// <summary>
		/// Listed first so it is the value 0, which makes uninitialised slot fields start out
		/// empty.
		/// </summary>
		Unknown,
		Checklist,
		SAFTDevice,
		Month,
		Year,
		Day,
		Hour,
		WeekNumber
	} 
}
}
