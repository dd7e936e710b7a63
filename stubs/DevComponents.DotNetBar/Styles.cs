// Stand-in for DevComponents.DotNetBar (a commercial Windows Forms control set that no package registry serves):
// the style objects the designers fill in. They only change looks, so they are kept as plain properties.
using System.ComponentModel;
using System.Drawing;

namespace DevComponents.DotNetBar
{
    /// <summary>Sets the colour scheme of the forms; kept as plain properties.</summary>
    public class StyleManager : Component
    {
        public StyleManager()
        {
        }

        public StyleManager(IContainer container)
        {
            container.Add(this);
        }

        public eStyle ManagerStyle { get; set; }

        public Metro.ColorTables.MetroColorGeneratorParameters MetroColorParameters { get; set; }
    }

    /// <summary>Look of a styled element (header, footer, page, title, border).</summary>
    public class ElementStyle
    {
        public Color BackColor { get; set; }
        public int BackColorGradientAngle { get; set; }
        public Color BorderColor { get; set; }
        public Color BorderTopColor { get; set; }
        public eStyleBorderType BorderTop { get; set; }
        public eStyleBorderType BorderBottom { get; set; }
        public int BorderTopWidth { get; set; }
        public int BorderBottomWidth { get; set; }
        public int BorderLeftWidth { get; set; }
        public int BorderRightWidth { get; set; }
        public eCornerType CornerType { get; set; }
        public eStyleTextAlignment TextAlignment { get; set; }
        public eColorSchemePart TextColorSchemePart { get; set; }
        public string Class { get; set; }
    }

    /// <summary>Look of a PanelEx.</summary>
    public class ItemStyle
    {
        private readonly ColorEx backColor1 = new ColorEx();
        private readonly ColorEx backColor2 = new ColorEx();
        private readonly ColorEx borderColor = new ColorEx();
        private readonly ColorEx foreColor = new ColorEx();

        public StringAlignment Alignment { get; set; }
        public ColorEx BackColor1 { get { return backColor1; } }
        public ColorEx BackColor2 { get { return backColor2; } }
        public ColorEx BorderColor { get { return borderColor; } }
        public ColorEx ForeColor { get { return foreColor; } }
        public eBorderType Border { get; set; }
        public int GradientAngle { get; set; }
    }

    /// <summary>A colour taken from a part of the colour scheme.</summary>
    public class ColorEx
    {
        public eColorSchemePart ColorSchemePart { get; set; }
    }
}

namespace DevComponents.DotNetBar.Metro.ColorTables
{
    /// <summary>The two colours a style manager builds its scheme from.</summary>
    public class MetroColorGeneratorParameters
    {
        /// <summary>Only changes looks, so the colours are not kept.</summary>
        public MetroColorGeneratorParameters(Color canvasColor, Color baseColor)
        {
        }
    }
}
