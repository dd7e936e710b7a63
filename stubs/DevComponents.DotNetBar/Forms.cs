// Stand-in for DevComponents.DotNetBar (a commercial Windows Forms control set that no package registry serves):
// the form, the plain controls, the message box and the bar manager with its dock sites, written from the
// members the CyraNia code calls.
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// A Form. A key press that matches a shortcut of an enabled button item in one of its ribbon
    /// bars clicks that item.
    /// </summary>
    public class Office2007Form : Form
    {
        /// <summary>Only changes looks.</summary>
        public bool EnableGlass { get; set; }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var item = FindShortcut(this, (eShortcut)keyData);
            if (item != null)
            {
                item.PerformClick();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private static ButtonItem FindShortcut(Control parent, eShortcut shortcut)
        {
            foreach (Control child in parent.Controls)
            {
                var ribbonBar = child as RibbonBar;
                var item = ribbonBar == null
                    ? FindShortcut(child, shortcut)
                    : ribbonBar.Items.OfType<ButtonItem>().FirstOrDefault(b => b.Enabled && b.Shortcuts.Contains(shortcut));
                if (item != null)
                    return item;
            }
            return null;
        }
    }

    /// <summary>A Button; its colour table and style only change looks.</summary>
    public class ButtonX : Button
    {
        public eButtonColor ColorTable { get; set; }
        public eDotNetBarStyle Style { get; set; }
    }

    /// <summary>A Panel; its colours and style only change looks.</summary>
    public class PanelEx : Panel
    {
        private readonly ItemStyle style = new ItemStyle();

        public Color CanvasColor { get; set; }
        public eDotNetBarStyle ColorSchemeStyle { get; set; }
        public ItemStyle Style { get { return style; } }
    }

    /// <summary>Shows a message box.</summary>
    public static class MessageBoxEx
    {
        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text);
        }
    }

    /// <summary>
    /// Manages the dock sites and shortcuts of a form. The forms that have one dock nothing in its
    /// sites, so its settings are kept as plain properties.
    /// </summary>
    public class DotNetBarManager : Component
    {
        /// <summary>Handles a change of the selected tab of a document Bar.</summary>
        public delegate void DockTabChangeEventHandler(object sender, DockTabChangeEventArgs e);

        private readonly ShortcutsCollection autoDispatchShortcuts = new ShortcutsCollection();

        public DotNetBarManager(IContainer container)
        {
            container.Add(this);
        }

        public ShortcutsCollection AutoDispatchShortcuts { get { return autoDispatchShortcuts; } }
        public DockSite TopDockSite { get; set; }
        public DockSite BottomDockSite { get; set; }
        public DockSite LeftDockSite { get; set; }
        public DockSite RightDockSite { get; set; }
        public DockSite ToolbarTopDockSite { get; set; }
        public DockSite ToolbarBottomDockSite { get; set; }
        public DockSite ToolbarLeftDockSite { get; set; }
        public DockSite ToolbarRightDockSite { get; set; }
        public bool EnableFullSizeDock { get; set; }
        public string LicenseKey { get; set; }
        public Form ParentForm { get; set; }
        public eDotNetBarStyle Style { get; set; }
        public bool ThemeAware { get; set; }
        public bool UseGlobalColorScheme { get; set; }
    }

    /// <summary>An edge of a form where bars can dock; empty in every form here.</summary>
    public class DockSite : Control
    {
        public DocumentDockContainer DocumentDockContainer { get; set; }
    }

    /// <summary>The document layout of a dock site.</summary>
    public class DocumentDockContainer
    {
    }
}

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>A TextBox; its border style only changes looks.</summary>
    public class TextBoxX : TextBox
    {
        private readonly ElementStyle border = new ElementStyle();

        public ElementStyle Border { get { return border; } }
    }
}
