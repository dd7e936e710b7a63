/*
 * Adds a cue banner and a MaxLength pass-through to the boxed text box, and declares the
 * PictureBox variant of the box. CueText is sent to the native control only when the inner text
 * box's handle is created, so a value set after that is not shown until the handle is created
 * again.
 */
using System;

using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace CyraNia.Editor
{

    public class TextBoxEx : BoxExtender<TextBox>
    {
        public TextBoxEx()
        {
            //Bootstrap Cue to handle incomplete initialisation
            this.Inner.HandleCreated += new EventHandler(TextBoxEx_HandleCreated);
        }

        public string CueText
        {
            get;
            set;
        }

        public int MaxLength
        {
            // Falls back to 32 and ignores writes when Inner is null.
            get { return Inner == null ? 32 : Inner.MaxLength; }
            set
            {
                if (Inner == null)
                    return;
                Inner.MaxLength = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            this.Inner.HandleCreated -= TextBoxEx_HandleCreated;
            base.Dispose(disposing);
        }

        void TextBoxEx_HandleCreated(object sender, EventArgs e)
        {
            UpdateCue();
        }

        internal class NativeMethods
        {
            internal const int EM_SETCUEBANNER = 0x1501;

            [DllImport("user32.dll", CharSet=CharSet.Auto)]
            internal static extern IntPtr SendMessage(IntPtr hWnd, uint msg, uint wParam,[MarshalAs(UnmanagedType.LPWStr)] string lParam);
        }

        private void UpdateCue()
        {
            // EM_SETCUEBANNER with wParam 0 shows CueText as placeholder text only while the box
            // is empty and unfocused.
            NativeMethods.SendMessage(Inner.Handle, NativeMethods.EM_SETCUEBANNER, 0, CueText);
        }
    }

    public class PictureBoxEx : BoxExtender<PictureBox>
    {
    }

}
