/*
 * A static, process-wide theme: fixed font names and sizes, a lazily created default font, and
 * replaceable color tables and drawing-default objects that controls read when they paint or set
 * colors. The static constructor installs the default color table and drawing defaults. Assigning
 * a different ColorTable raises ColorTableChanged with a null sender.
 */
namespace Zaldaren.Windows.Forms.Metro;

using Zaldaren.Drawing;
using System;

public static class MetroTheme
{
    private const string DefaultFontname = "Segoe UI";
    private const string DefaultSymbolsFontname = "Segoe UI Symbol";
    private const string DefaultBoldFontname = "Segoe UI Bold";
    private const string DefaultSemiBoldFontname = "Segoe UI Semibold";
    private const string DefaultSemiLightFontname = "Segoe UI Semilight";

    public const string BulletFontName = "Wingdings";

    /// <summary>
    /// Set through the ColorTable property, so each replacement raises the change event.
    /// </summary>
    private static IMetroColorTable colorTable;

    /// <summary>
    /// The event is static, so handlers receive null as the sender.
    /// </summary>
    public static event EventHandler ColorTableChanged;

    public static int RibbonHeight
    {
        get { return 90; }
    }

    public static float ToolTipFontSize
    {
        get { return 11f; }
    }

    public static float RibbonFontSize
    {
        get { return 11; }
    }

    public static float RibbonFileTabFontSize
    {
        get { return 11; }
    }

    public static float DefaultFontSize
    {
        get { return 13; }
    }

    public static string Fontname
    {
        get { return DefaultFontname; }
    }

    public static string SymbolsFontname
    {
        get { return DefaultSymbolsFontname; }
    }

    public static string BoldFontname
    {
        get { return DefaultBoldFontname; }
    }

    public static string SemiBoldFontname
    {
        get { return DefaultSemiBoldFontname; }
    }

    public static string SemiLightFontname
    {
        get { return DefaultSemiLightFontname; }
    }

    private static DeviceIndependentFont defaultFont;

    public static DeviceIndependentFont DefaultFont
    {
        // Created on first access from Fontname and RibbonFontSize (11 px, regular), then cached
        // and returned on later calls.
        get => defaultFont ?? (defaultFont = new DeviceIndependentFont(Fontname, RibbonFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel));
    }

    public static IMetroColorTable ColorTable
    {
        get
        {
            return colorTable;
        }
        set
        {
            // == on the interface compares references, so assigning the same instance raises no
            // event.
            if (colorTable == value)
            {
                return;
            }

            colorTable = value;

            NotifyColorTableChanged();
        }
    }

    public static IMetroButtonDrawingDefaults MetroButtonDrawingDefaults { get; set; }

    public static IRibbonMenuDrawingDefaults RibbonMenuDrawingDefaults { get; set; }

    static MetroTheme()
    {
        // This runs before any member access, so no handler can be subscribed yet when this first
        // assignment raises the event.
        ColorTable = new DefaultMetroColorTable();
        MetroButtonDrawingDefaults = new ThreeSixtyMetroButtonDrawingDefaults();
        RibbonMenuDrawingDefaults = new ThreeSixtyRibbonMenuDrawingDefaults();
    }

    private static void NotifyColorTableChanged()
    {
        OnColorTableChanged(EventArgs.Empty);
    }

    private static void OnColorTableChanged(EventArgs eventArgs)
    {
        // Copying to a local keeps the delegate from changing between the null check and the call.
        EventHandler handler = ColorTableChanged;

        if (handler != null)
        {
            handler(null, eventArgs);
        }
    }
}
