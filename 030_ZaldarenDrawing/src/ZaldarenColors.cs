using System.Drawing;

namespace Zaldaren.Drawing;

/// <summary>
/// The colours the program's own controls paint with, taken from the system colours of the same
/// role.
/// </summary>
public static class ZaldarenColors
{
    public static Color Window => SystemColors.Window;

    public static Color WindowText => SystemColors.WindowText;

    /// <summary>The dark line of a menu divider (the light one lies a pixel below it).</summary>
    public static Color MenuCheckDividerDark => SystemColors.ControlDark;

    public static Color MenuCheckDividerLight => SystemColors.ControlLightLight;

    public static Color Menu => SystemColors.Menu;

    public static Color ControlBackColor => SystemColors.Control;

    public static Color ControlHoverBackColor => SystemColors.ControlLight;

    public static Color ControlFrameColor => SystemColors.ControlDark;

    /// <summary>The frame the ribbon draws round its items (the master strip round its tiles).</summary>
    public static Color RibbonFrameColor => SystemColors.ControlDark;

    /// <summary>The colour of a highlighted (hovered) item, as the story view draws a hovered link.</summary>
    public static Color RibbonHighlightColor => SystemColors.Highlight;

    public static Color StatusBarText => SystemColors.ControlText;

    /// <summary>The text colour of a warning (as the WPF views' warning text).</summary>
    public static Color WarningText => Color.FromArgb(0xB4, 0x3C, 0x3C);

    /// <summary>The colour of a hyperlink.</summary>
    public static Color LinkColor => SystemColors.HotTrack;

    /// <summary>The text colour of a question's choices (answers, drop-down items, word bank items).</summary>
    public static Color ChoiceForeColor => SystemColors.WindowText;
}
