/*
 * Wraps one child control of type T in a user control that paints its own border and highlights it
 * while the mouse is over the child. The constructor creates the child, hooks its mouse events and
 * this box's Paint and Resize, and fits the child inside a 2-pixel margin. Mouse enter and leave
 * set BorderStyle, which copies the style onto the child by reflection and repaints, and Paint
 * picks the border colour from that style.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;

namespace CyraNia.Editor
{
    public class BoxExtender<T> : UserControl, ISupportInitialize
       where T : Control, new()
    {
        /// <summary>
        /// Public BorderStyle property of T, or null when T has none, in which case only this box's
        /// own style changes.
        /// </summary>
        readonly PropertyInfo pi;
        /// <summary>
        /// Defaults to None, the enum's zero value, so a new box paints the light grey border.
        /// </summary>
        BorderStyle borderStyle;

        public BoxExtender()
        {
            inner = new T();
            Paint += UserControl1Paint;
            Resize += UserControl1Resize;
            inner.MouseEnter += TextBoxMouseEnter;
            inner.MouseLeave += TextBoxMouseLeave;
            inner.MouseDown += TextBoxMouseDown;
            Controls.Add(inner);

            pi = typeof(T).GetProperty("BorderStyle", BindingFlags.Instance | BindingFlags.Public);
            // Each side keeps 2 pixels for the painted border: a 100 by 24 box holds a 96 by 20
            // child at (2,2), and Resize repeats this sizing.
            inner.Size = new Size(Width - 4, Height - 4);
            inner.Location = new Point(2, 2);
            // Only a text box child loses its own border and has its TextChanged relayed through
            // this box.
            if (typeof(T).IsAssignableFrom(typeof(TextBox)))
            {
                TextBox tb = inner as TextBox;
                if (tb != null)
                {
                    tb.TextChanged += tb_TextChanged;
                    tb.BorderStyle = BorderStyle.None;
                }
            }
        }

        readonly T inner;

        /// <summary>
        /// Gets or sets the Text available for this control.  Defers to the internal T object.
        /// </summary>
        public string Text
        {
            get { return inner.Text; }
            set { inner.Text = value; }
        }

        /// <summary>
        /// Gets a reference to the internal T object
        /// </summary>
        public T Inner
        {
            get { return inner; }
        }

        /// <summary>
        /// Gets or sets the border style.  Equivalent to the "Appearance" property, but neater (and it does something).
        /// </summary>
        public BorderStyle BorderStyle
        {
            get
            {
                return borderStyle;
            }
            set
            {
                borderStyle = value;
                if (pi != null)
                {
                    pi.SetValue(inner, value, null);
                }
                inner.Invalidate();
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the image for a Picturebox
        /// </summary>
        [Bindable(true)]
        public Image Image
        {
            get
            {
                // Works only when the child really is a PictureBox; otherwise get returns null and
                // set does nothing.
                if (typeof(T).IsAssignableFrom(typeof(PictureBox)))
                {
                    PictureBox p = inner as PictureBox;
                    if (p != null)
                    {
                        return p.Image;
                    }
                }
                return null;
            }
            set
            {
                if (typeof(T).IsAssignableFrom(typeof(PictureBox)))
                {
                    PictureBox p = inner as PictureBox;
                    if (p != null)
                    {
                        p.Image = value;
                    }
                }
            }
        }

        #region ISupportInitialize Members

        public void BeginInit()
        {
            // Forwarded only when T implements an interface of that name.
            if (typeof(T).GetInterface("ISupportInitialize") != null)
            {
                ((ISupportInitialize)inner).BeginInit();
            }
        }

        public void EndInit()
        {
            if (typeof(T).GetInterface("ISupportInitialize") != null)
            {
                ((ISupportInitialize)inner).EndInit();
            }
        }

        #endregion



        void tb_TextChanged(object sender, EventArgs e)
        {
            // The local copy means a handler removed on another thread after the null check cannot
            // leave a null delegate to call. The sender passed on is the inner text box, not this
            // box.
            EventHandler textChanged = this.textChangedHandler;
            if (textChanged != null)
                textChanged(sender, e);
        }

        private event EventHandler textChangedHandler;

        /// <summary>
        /// Raised when the text changes.
        /// </summary>
        public event EventHandler TextChanged
        {
            add
            {
                EventHandler expected;
                EventHandler current = this.textChangedHandler;
                // Retries until no other thread replaced the field between reading it and storing
                // the combined delegate; remove uses the same loop.
                do
                {
                    expected = current;
                    EventHandler updated = (EventHandler)Delegate.Combine(expected, value);
                    current = Interlocked.CompareExchange<EventHandler>(ref this.textChangedHandler, updated, expected);
                }
                while (current != expected);
            }
            remove
            {
                EventHandler expected;
                EventHandler current = this.textChangedHandler;
                do
                {
                    expected = current;
                    EventHandler updated = (EventHandler)Delegate.Remove(expected, value);
                    current = Interlocked.CompareExchange<EventHandler>(ref this.textChangedHandler, updated, expected);
                }
                while (current != expected);
            }
        }


        void TextBoxMouseDown(object sender, MouseEventArgs e)
        {
            // Raises this box's MouseDown for clicks on the child, with coordinates still relative
            // to the child.
            OnMouseDown(e);
        }

        void TextBoxMouseLeave(object sender, EventArgs e)
        {
            this.BorderStyle = BorderStyle.None;
        }

        void TextBoxMouseEnter(object sender, EventArgs e)
        {
            // Hovering sets Fixed3D, which Paint draws black; leaving sets None and the light grey
            // border returns.
            this.BorderStyle = BorderStyle.Fixed3D;
        }

       

        void UserControl1Resize(object sender, EventArgs e)
        {
            inner.Size = new Size(Width - 4, Height - 4);
            inner.Location = new Point(2, 2);
        }

        void UserControl1Paint(object sender, PaintEventArgs e)
        {
            // Draws a one-pixel solid rectangle round the client area, inside the margin left
            // around the child.
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, BorderStyle == System.Windows.Forms.BorderStyle.None ? Color.LightGray : Color.Black, ButtonBorderStyle.Solid);
        }
    }
}
