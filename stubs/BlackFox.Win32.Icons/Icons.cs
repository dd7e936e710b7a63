// Stand-in for BlackFox.Win32.Icons (an outside library no registry serves), which asks the Windows shell for
// the icon it shows for a kind of file. There is no Windows shell here, so the look-up fails plainly and the
// caller keeps its own image.
using System;
using System.Drawing;

namespace BlackFox.Win32
{
    /// <summary>
    /// The shell's icons for files.
    /// </summary>
    public static class Icons
    {
        /// <summary>
        /// The sizes the shell has icons in.
        /// </summary>
        public enum SystemIconSize
        {
            Large
        }

        /// <summary>
        /// Always throws <see cref="PlatformNotSupportedException"/>: no shell here knows the icons of file types.
        /// </summary>
        public static Icon IconFromExtension(string extension, SystemIconSize size)
        {
            throw new PlatformNotSupportedException("There is no Windows shell here to give the icon for " + extension + " files.");
        }
    }
}
