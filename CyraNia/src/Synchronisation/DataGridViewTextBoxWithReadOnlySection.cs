/*
 * Paints grid text cells whose value is a SavedItem.SavedItemNotesDetails in a custom way, and
 * paints every other value as an ordinary text cell. Null or empty notes produce a grey italic
 * "Enter notes here" prompt, and non-empty notes are drawn as text. When a remedial action is set,
 * the cell is split in two: the action goes in bold blue on the top half, and the notes or the
 * prompt go on the bottom half. Each drawing step works on a cloned style with a new font and
 * disposes that font once its paint is done.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CyraNia.Synchronisation
{
    class DataGridViewTextBoxWithReadOnlySection : DataGridViewTextBoxCell
    {
        public DataGridViewTextBoxWithReadOnlySection()
          : base()
        {
        }

        /// <summary>
        /// The class adds no fields, so the base copy carries everything a cloned cell needs.
        /// </summary>
        public override object Clone()
        {
            return base.Clone();
        }

        protected override void Paint(Graphics graphics,
                                      Rectangle clipBounds,
                                      Rectangle cellBounds,
                                      int rowIndex,
                                      DataGridViewElementStates cellState,
                                      object value,
                                      object formattedValue,
                                      string errorText,
                                      DataGridViewCellStyle cellStyle,
                                      DataGridViewAdvancedBorderStyle advancedBorderStyle,
                                      DataGridViewPaintParts paintParts)
        {

            // Only notes-detail values get the custom layout; anything else, null included, fails
            // the type test and is drawn as a plain text cell.
            if (value is SavedItem.SavedItemNotesDetails)
            {
                var myVal = (SavedItem.SavedItemNotesDetails)value;
                // A null and an empty Notes string both lead to the prompt; only non-empty notes
                // reach PaintWithoutPrompt.
                if(myVal.Notes == null)
                {
                    PaintWithPrompt(graphics, clipBounds, cellBounds, rowIndex, cellState, errorText, cellStyle, advancedBorderStyle, paintParts,myVal.RemedialChosen);
                }
                else if (string.IsNullOrEmpty(myVal.Notes))
                {
                    PaintWithPrompt(graphics, clipBounds, cellBounds, rowIndex, cellState, errorText, cellStyle, advancedBorderStyle, paintParts, myVal.RemedialChosen);
                }
                else
                {
                    PaintWithoutPrompt(graphics, clipBounds, cellBounds, rowIndex, cellState, value,formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts,myVal.RemedialChosen);
                }
            }
            else
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState,
                           value, formattedValue, errorText, cellStyle,
                           advancedBorderStyle, paintParts);
        }

        /// <summary>
        /// Draws non-empty notes; with a remedial action set, it stacks the action above the notes,
        /// each in half of the cell.
        /// </summary>
        private void PaintWithoutPrompt(Graphics graphics, Rectangle clipBounds, 
            Rectangle cellBounds, int rowIndex, 
            DataGridViewElementStates cellState, 
            object value, object formattedValue, 
            string errorText, DataGridViewCellStyle cellStyle, 
            DataGridViewAdvancedBorderStyle advancedBorderStyle, 
            DataGridViewPaintParts paintParts, string RemedialAction)
        {
            var myVal = value as SavedItem.SavedItemNotesDetails;
            if (string.IsNullOrEmpty(RemedialAction) || myVal == null)
            {
                // Passing Notes as the formatted value makes the base draw the note text instead
                // of whatever formatting produced for the whole object.
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, myVal == null ? formattedValue : myVal.Notes,
                          errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }
            var topClip = clipBounds;
            // Integer halving: a 41-pixel-high cell gives a 20-pixel top half and a lower half
            // starting 20 pixels down, so the last pixel row is left unpainted.
            topClip.Height = topClip.Height/2;
            var topBounds = cellBounds;
            topBounds.Height = topBounds.Height/2;
            // Cloning keeps the bold font and blue colour out of the style the grid passed in.
            var newlineStyle = cellStyle.Clone();
            newlineStyle.Font = new Font(newlineStyle.Font, FontStyle.Bold);
            newlineStyle.ForeColor = Color.Blue;
            // The base draws the formatted value, so RemedialChosen is the text shown here even
            // though the whole object is passed as value.
            base.Paint(graphics, topClip, topBounds, rowIndex, cellState, value, myVal.RemedialChosen,
                           errorText, newlineStyle, advancedBorderStyle, paintParts);
            // Each font made here is disposed after the paint that uses it.
            newlineStyle.Font.Dispose();
   
            // Built from cellStyle.Font because the clone's font was just disposed.
            newlineStyle.Font = new Font(cellStyle.Font, FontStyle.Regular);
            newlineStyle.ForeColor = Color.Black;
            // Shifting both rectangles down by the half height moves the second paint into the
            // lower half.
            topClip.Y += topClip.Height;
            topBounds.Y += topBounds.Height;
            base.Paint(graphics, topClip, topBounds, rowIndex, cellState, value, myVal.Notes,
                           errorText, newlineStyle, advancedBorderStyle, paintParts);
            newlineStyle.Font.Dispose();
        }

        /// <summary>
        /// Draws the prompt; with a remedial action, it puts the action in bold blue on the top
        /// half and the prompt below it.
        /// </summary>
        private void PaintWithPrompt(Graphics graphics, Rectangle clipBounds, 
            Rectangle cellBounds, 
            int rowIndex, DataGridViewElementStates cellState, 
            string errorText, DataGridViewCellStyle cellStyle, 
            DataGridViewAdvancedBorderStyle advancedBorderStyle, 
            DataGridViewPaintParts paintParts, string RemedialAction)
        {
            var newstyle = cellStyle.Clone();
            // With no remedial action, the prompt fills the whole cell.
            if (string.IsNullOrEmpty(RemedialAction))
            {
                newstyle.Font = new Font(newstyle.Font, FontStyle.Italic);
                newstyle.ForeColor = Color.LightGray;
                // The prompt is passed as both the value and the formatted value, so nothing from
                // the cell's real value is shown.
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, "Enter notes here", "Enter notes here",
                           errorText, newstyle, advancedBorderStyle, paintParts);
                newstyle.Font.Dispose();
                return;
            }

            var topClip = clipBounds;
            topClip.Height = topClip.Height/2;
            var topBounds = cellBounds;
            topBounds.Height = topBounds.Height/2;
            newstyle.Font = new Font(newstyle.Font, FontStyle.Bold);
            newstyle.ForeColor = Color.Blue;
            base.Paint(graphics, topClip, topBounds, rowIndex, cellState, RemedialAction, RemedialAction,
                           errorText, newstyle, advancedBorderStyle, paintParts);
            // Each font made here is disposed after the paint that uses it.
            newstyle.Font.Dispose();
            // As in PaintWithoutPrompt, the font comes from cellStyle.Font rather than the
            // disposed one.
            newstyle.Font = new Font(cellStyle.Font, FontStyle.Italic);
            newstyle.ForeColor = Color.LightGray;
            topClip.Y += topClip.Height;
            topBounds.Y += topBounds.Height;
            base.Paint(graphics, topClip, topBounds, rowIndex, cellState, "Enter notes here", "Enter notes here",
                           errorText, newstyle, advancedBorderStyle, paintParts);
            newstyle.Font.Dispose();
        }
    }

}
