using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace CyraNia.Editor
{
    /// <summary>
    /// Indicates something is intended to live inside of DockContainer control for Dot Net Bar
    /// useful if you need to change Text properties on DockContainerItem
    /// </summary>
    public interface IHostInDockContainer
    {
        /// <summary>
        /// Settable, so a container can be assigned or replaced after construction.
        /// </summary>
        DockContainerItem DockContainer { get; set; }
    }
}
