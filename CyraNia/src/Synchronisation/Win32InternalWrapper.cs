using System;
using System.Windows.Forms;

namespace CyraNia.Synchronisation
{
    /// <summary>
    /// Wraps a window handle so a dialog can take that window as its owner.
    /// </summary>
    public class Win32InternalWrapper : IWin32Window
    {
        public Win32InternalWrapper(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; private set; }
    }
}
