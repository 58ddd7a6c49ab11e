// Stand-in for the DotNetBar control library (DevComponents.DotNetBar), not the real one: the panels,
// tab control and items that AdminUI.Designer.cs builds its frame from, as plain WinForms containers.
// The style members are kept as set and not drawn.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public enum eDotNetBarStyle { Office2007 }

    public enum eColorSchemePart { PanelBorder, PanelText }

    public enum eTabStripStyle { Office2007Document }

    public enum eTabLayoutType { FixedWithNavigationBox }

    public enum eBorderType { SingleLine, Etched }

    public enum eOrientation { Vertical }

    [Flags]
    public enum eBorderSide { Left = 1, Right = 2, Bottom = 4 }

    public class ColorPart
    {
        public Color Color { get; set; }
        public eColorSchemePart ColorSchemePart { get; set; }
    }

    public class ItemStyle
    {
        public StringAlignment Alignment { get; set; }
        public ColorPart BackColor1 { get; } = new ColorPart();
        public ColorPart BackColor2 { get; } = new ColorPart();
        public ColorPart BorderColor { get; } = new ColorPart();
        public ColorPart ForeColor { get; } = new ColorPart();
        public int GradientAngle { get; set; }
        public eBorderType Border { get; set; }
        public eBorderSide BorderSide { get; set; }
        public string Class { get; set; }
    }

    public class PanelEx : Panel
    {
        public Color CanvasColor { get; set; }
        public eDotNetBarStyle ColorSchemeStyle { get; set; }
        public ItemStyle Style { get; } = new ItemStyle();
    }

    public class TabControlPanel : PanelEx
    {
        public TabItem TabItem { get; set; }
        public bool UseCustomStyle { get; set; }
    }

    public class TabItem : Component
    {
        public TabItem(IContainer container)
        {
            container.Add(this);
        }

        public Control AttachedControl { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
    }

    public class BackgroundColorBlend
    {
        public BackgroundColorBlend(Color color, float position)
        {
            Color = color;
            Position = position;
        }

        public Color Color { get; private set; }
        public float Position { get; private set; }
    }

    public class TabColorScheme
    {
        public Color TabBackground { get; set; }
        public Color TabBackground2 { get; set; }
        public Color TabBorder { get; set; }
        public Color TabItemBackground2 { get; set; }
        public List<BackgroundColorBlend> TabItemBackgroundColorBlend { get; } = new List<BackgroundColorBlend>();
        public Color TabItemBorderDark { get; set; }
        public Color TabItemHotBackground2 { get; set; }
        public List<BackgroundColorBlend> TabItemHotBackgroundColorBlend { get; } = new List<BackgroundColorBlend>();
        public Color TabItemSelectedBackground { get; set; }
        public Color TabItemSelectedBackground2 { get; set; }
        public Color TabItemSelectedText { get; set; }
        public Color TabPanelBackground { get; set; }
        public Color TabPanelBackground2 { get; set; }
    }

    /// <summary>
    /// Shows the tabs' titles in a strip above the panels.
    /// </summary>
    public class TabControl : Panel, ISupportInitialize
    {
        public TabControl()
        {
            Padding = new Padding(0, 24, 0, 0);
        }

        public bool CanReorderTabs { get; set; }
        public TabColorScheme ColorScheme { get; } = new TabColorScheme();
        public Font SelectedTabFont { get; set; }
        /// <summary>
        /// SelectedTabIndex is only stored in this stub: it neither shows the chosen tab's
        /// AttachedControl nor hides the others, and clicking a title does nothing, while
        /// DotNetBar's tab control switches to the selected tab's panel.
        /// </summary>
        public int SelectedTabIndex { get; set; }
        public eTabStripStyle Style { get; set; }
        public eTabLayoutType TabLayoutType { get; set; }
        public List<TabItem> Tabs { get; } = new List<TabItem>();

        public void BeginInit() { }

        public void EndInit() { }

        /// <summary>
        /// Draws every title the same plain way, with no highlight for the selected tab, unlike
        /// DotNetBar, which paints the selected tab in the colors of its ColorScheme.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var left = 4;
            foreach (var tab in Tabs)
            {
                var width = TextRenderer.MeasureText(tab.Text, SelectedTabFont ?? Font).Width + 16;
                e.Graphics.DrawRectangle(SystemPens.ControlDark, left, 2, width, 21);
                TextRenderer.DrawText(e.Graphics, tab.Text, SelectedTabFont ?? Font, new Rectangle(left, 2, width, 21), ForeColor);
                left += width + 2;
            }
        }
    }

    public class GalleryContainer : Component
    {
        public ItemStyle BackgroundStyle { get; } = new ItemStyle();
        public bool EnableGalleryPopup { get; set; }
        public eOrientation LayoutOrientation { get; set; }
        public Size MinimumSize { get; set; }
        public bool MultiLine { get; set; }
        public string Name { get; set; }
        public bool PopupUsesStandardScrollbars { get; set; }
    }

    public class LabelItem : Component
    {
        public eBorderSide BorderSide { get; set; }
        public eBorderType BorderType { get; set; }
        public bool CanCustomize { get; set; }
        public string Name { get; set; }
    }
}
