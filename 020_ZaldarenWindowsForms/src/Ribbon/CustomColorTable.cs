/*
 * Builds a ribbon color table from an IMetroColorTable, so ribbon, popup, status bar and
 * application menu drawing follow the metro theme, with some colors fixed instead of taken from
 * the theme. All values are set once in the constructor. Color-change notifications pass to the
 * base class only while CanRaiseEvents is true. The two tooltip colors are kept here as internal
 * properties that the base table does not hold.
 */
using System;
using System.Drawing;

using Zaldaren.Drawing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms.Ribbon;

public sealed class CustomColorTable : SilverColorTable
{
    /// <summary>
    /// Gate for OnColorsChanged. It defaults to false, so notifications are dropped until a caller
    /// sets it to true.
    /// </summary>
    public bool CanRaiseEvents { get; set; }

    /// <summary>
    /// Copied from the metro table in the constructor. The setter is private, so the value cannot
    /// change after construction.
    /// </summary>
    internal Color ToolTipBackgroundColor { get; private set; }
    
    internal Color ToolTipBorderColor { get; private set; }

    /// <summary>
    /// Forwards to the base handler only when CanRaiseEvents is true. Otherwise the event is
    /// swallowed and no subscriber hears of the change.
    /// </summary>
    protected override void OnColorsChanged(EventArgs e)
    {
        if (CanRaiseEvents)
        {
            base.OnColorsChanged(e);
        }
    }

    public CustomColorTable(IMetroColorTable colorTable) 
    {
        this.SeparatorLight = colorTable.SeparatorLightColor;
        // Only the light separator follows the theme. The dark separator stays a fixed light gray
        // whatever the metro table holds.
        this.SeparatorDark = System.Drawing.Color.FromArgb(216, 216, 216);
        this.InactiveTitleBarText = Color.DarkGray;
        this.RibbonText = colorTable.LabelTextColor;
        this.PopupText = colorTable.LabelTextColor;
        this.TitleBarText = colorTable.LabelTextColor;

        this.ToolTipBackgroundColor = colorTable.ToolTipBackgroundColor;
        this.ToolTipBorderColor = colorTable.ToolTipBorderColor;
        this.RibbonBackground = colorTable.RibbonBackground;
        this.RibbonTabBackground = colorTable.RibbonTabStripBackground;
        this.RibbonTabStripNormalTabText = colorTable.RibbonTabText;
        this.RibbonTabStripSelectedTabText = colorTable.RibbonSelectedTabText;
        this.RibbonTabStripBackground = colorTable.RibbonTabStripBackground;
        this.RibbonChunkText = colorTable.RibbonChunkTextColor;
        this.RibbonChunkPushed = colorTable.CaptionButtonPushedColor;
        this.PushedColor = colorTable.CaptionButtonPushedColor;
        this.HighlightColor = colorTable.CaptionButtonHoverColor;
        this.HighlightBorderColor = colorTable.ControlSelectedColor;
        this.ButtonGroupEdge1 = Color.White;
        this.RibbonComboButton =  Color.White;
        this.RibbonComboBackground =  Color.White;
        this.GalleryBackground = Color.White;
        this.RibbonChunkDarkEdge1 = Color.Gray;
        this.ScrollBarWidgetBorder = Color.FromArgb(70, 70, 70);
        this.PopupHeading = colorTable.RibbonPopupHeading;

        this.ScrollButtonBackground =  Color.FromArgb(240, 240, 240);
        this.PopupBackground =  colorTable.RibbonPopupBackgroundColor;
        this.MenuMargin = Color.White;

        this.StatusBarBackground1 = colorTable.StatusBarBackgroundColor; 
        this.StatusBarText = colorTable.StatusBarTextColor;

        this.ApplicationPopupBackground1 = colorTable.RibbonApplicationMenuBackground;
        this.ApplicationPopupBackground2 = Color.LightGray;
        this.ApplicationPopupBorder = Color.DarkGray;

        this.PopupBorder =  Color.Transparent;
        this.RibbonArrow = colorTable.RibbonArrow;

        // This runs after PopupBackground is assigned, so the menu margin ends up the metro popup
        // color rather than white.
        this.MenuMargin = this.PopupBackground;

        // Only when DisplayUnit.IsScaled is false are the application button's background and
        // border made transparent. When it is true, both keep the values inherited from
        // SilverColorTable.
        if (!DisplayUnit.IsScaled)
        {
            this.ApplicationButtonBackground = Color.Transparent;
            this.ApplicationButtonBorder = Color.Transparent;
        }
    }
}
