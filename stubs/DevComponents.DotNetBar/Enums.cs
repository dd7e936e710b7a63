// Stand-in for DevComponents.DotNetBar (a commercial Windows Forms control set that no package registry serves):
// the enumerations the CyraNia code names, with only the values it uses.
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>Colour scheme picked by a StyleManager.</summary>
    public enum eStyle
    {
        Office2007VistaGlass,
        OfficeMobile2014,
        VisualStudio2010Blue,
        Windows7Blue
    }

    /// <summary>Drawing style of a control.</summary>
    public enum eDotNetBarStyle
    {
        StyleManagerControlled
    }

    /// <summary>Colour table of a ButtonX.</summary>
    public enum eButtonColor
    {
        OrangeWithBackground
    }

    /// <summary>Corner shape of a styled element.</summary>
    public enum eCornerType
    {
        Square
    }

    /// <summary>Where a button item puts its image relative to its text.</summary>
    public enum eImagePosition
    {
        Top
    }

    /// <summary>What a button item shows.</summary>
    public enum eButtonStyle
    {
        ImageAndText
    }

    /// <summary>How a Bar lays out its items.</summary>
    public enum eLayoutType
    {
        DockContainer
    }

    /// <summary>Part of the colour scheme a colour is taken from.</summary>
    public enum eColorSchemePart
    {
        BarBackground,
        BarBackground2,
        BarDockedBorder,
        BarText,
        PanelText
    }

    /// <summary>Border of a PanelEx.</summary>
    public enum eBorderType
    {
        SingleLine
    }

    /// <summary>Border line of a styled element.</summary>
    public enum eStyleBorderType
    {
        Etched
    }

    /// <summary>Text alignment of a styled element.</summary>
    public enum eStyleTextAlignment
    {
        Center
    }

    /// <summary>Where the close button sits on a document tab.</summary>
    public enum eTabCloseButtonPosition
    {
        Right
    }

    /// <summary>Visible or enabled state of a wizard button on a page.</summary>
    public enum eWizardButtonState
    {
        True,
        False
    }

    /// <summary>
    /// A keyboard shortcut. Each value is the key combination it stands for, so a key press compares
    /// directly with it.
    /// </summary>
    public enum eShortcut
    {
        F1 = Keys.F1,
        CtrlA = Keys.Control | Keys.A,
        CtrlC = Keys.Control | Keys.C,
        CtrlI = Keys.Control | Keys.I,
        CtrlN = Keys.Control | Keys.N,
        CtrlO = Keys.Control | Keys.O,
        CtrlS = Keys.Control | Keys.S,
        CtrlV = Keys.Control | Keys.V,
        CtrlX = Keys.Control | Keys.X,
        CtrlY = Keys.Control | Keys.Y,
        CtrlZ = Keys.Control | Keys.Z,
        CtrlShiftO = Keys.Control | Keys.Shift | Keys.O,
        Del = Keys.Delete,
        Ins = Keys.Insert
    }
}
