/*
 * Resolves font family names to ones installed on the machine and builds GdiFont objects from
 * them, in points and with ClearType quality. A name falls back to a given default and then to the
 * generic sans-serif family. It also scales the fonts of a Windows Forms control tree by the
 * display scale factor. Weak references to the fonts it creates keep a font from being scaled
 * twice. Installed-name checks use one lazily built, shared FontNameDefinitions, which is disposed
 * at process exit or domain unload if it was ever created.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Drawing.Text;

public class Fonts : IFonts
{
    public static readonly string DefaultUnicodeFont;

    public const uint MaxFontSizePoints = 1638u;

    private static readonly Lazy<FontNameDefinitions> DefinitionsInstance;

    /// <summary>
    /// Weak references to fonts made by ScaleFontsCore; a control whose font is one of these is
    /// left alone, so a second pass over the same tree does not scale again.
    /// </summary>
    private static readonly List<WeakReference> ScaledFonts;

    public static string DefaultFont  { get; } = "Open Sans";

    public static string Substitute(string fontFamily)
        => Substitute(fontFamily, Fonts.DefaultFont);

    /// <summary>
    /// Returns fontFamily if installed, else defaultFontFamily if installed, else the generic
    /// sans-serif name; a null name counts as not installed.
    /// </summary>
    public static string Substitute(string fontFamily, string defaultFontFamily)
    {
        if (!IsInstalled(fontFamily))
        {
            fontFamily = defaultFontFamily;
            if (!IsInstalled(fontFamily))
            {
                fontFamily = FontFamily.GenericSansSerif.Name;
            }
        }

        return fontFamily;
    }

    public static GdiFont CreateDefaultFont(string fontFamily, float emSize, FontStyle fontStyle = FontStyle.Regular, byte gdiCharSet = 1)
        => CreateDefaultFont(fontFamily, emSize, GraphicsUnit.Point, fontStyle, gdiCharSet);

    public static GdiFont CreateDefaultFont(string fontFamily, float emSize, GraphicsUnit unit, FontStyle fontStyle = FontStyle.Regular, byte gdiCharSet = 1)
    {
        // Any exception in substitution, unit conversion or construction gives null instead of
        // propagating.
        try
        {
            var substitute = Fonts.Substitute(fontFamily);
            return new GdiFont(substitute, ToPoints(substitute, emSize, unit), fontStyle, gdiCharSet, FontQuality.ClearType);
        }
        catch
        {
            return null;
        }
    }

    public static GdiFont CreateFont(string fontFamily, float emSize, FontStyle style = FontStyle.Regular, GraphicsUnit unit = GraphicsUnit.Point, byte gdiCharSet = 1)
    {
        fontFamily = Fonts.Substitute(fontFamily);
        // Style 0 (Regular) goes through CreateDefaultFont, which returns null on failure and
        // passes char set 1, while other styles let construction exceptions reach the caller.
        return style != 0
            ? new GdiFont(fontFamily, ToPoints(fontFamily, emSize, unit), style, gdiCharSet, FontQuality.ClearType)
            : Fonts.CreateDefaultFont(fontFamily, emSize, unit, FontStyle.Regular, 1);
    }

    private static float ToPoints(string fontFamily, float emSize, GraphicsUnit unit)
    {
        // Other units are converted by building a temporary Font in that unit and reading its
        // SizeInPoints.
        if (unit == GraphicsUnit.Point)
            return emSize;
        using (var font = new Font(fontFamily, emSize, unit))
            return font.SizeInPoints;
    }

    /// <summary>
    /// The given DPI over the display's: a point size times this ratio shows as large as it would
    /// at the given DPI (0.5 for 96 on a 192 DPI display).
    /// </summary>
    public static float ScaleRatio(int dpi) => (float)(dpi / DisplayUnit.PixelsPerInch);

    public static bool IsInstalled(string fontFamily)
    {
        if (fontFamily == null)
            return false;
        return Fonts.IsInstalled(fontFamily, Fonts.Definitions);
    }

    public static void ScaleFonts(Control control)
    {
        // Nothing is scaled in the designer or on an unscaled display; dead references are pruned
        // first so the list does not keep growing with collected fonts.
        if (IDE.DesignMode || !DisplayUnit.IsScaled)
            return;
        ScaledFonts.RemoveAll(fontRef => !fontRef.IsAlive);
        ScaleFontsCore(control);
    }

    /// <summary>
    /// A new font like font, its point size multiplied by the display's scale factor; the caller
    /// disposes it.
    /// </summary>
    public static Font ScaleFont(Font font)
    {
        return new Font(font.FontFamily, font.SizeInPoints * DisplayUnit.ScaleFactor, font.Style, GraphicsUnit.Point, font.GdiCharSet, font.GdiVerticalFont);
    }

    private static void ScaleFontsCore(Control control)
    {
        // Returning here also skips every child, since the recursion below is never reached.
        if (control is IAutoScaleFont autoScaleFont && !autoScaleFont.AutoScale)
            return;
        var oldFont = control.Font;
        // ActiveX hosts only get their font re-expressed in points at the same size, never scaled.
        if (control is AxHost)
        {
            if (oldFont.Unit != GraphicsUnit.Point)
                control.Font = new Font(oldFont.FontFamily, oldFont.SizeInPoints, oldFont.Style, GraphicsUnit.Point, oldFont.GdiCharSet, oldFont.GdiVerticalFont);
        }
        else if (oldFont.Unit == GraphicsUnit.Point && ScaledFonts.Find(fontRef => fontRef.IsAlive && fontRef.Target == oldFont) == null)
        {
            // For example, 9 pt at a scale factor of 1.5 becomes 13.5 pt.
            var font = new Font(oldFont.FontFamily, oldFont.SizeInPoints * DisplayUnit.ScaleFactor, oldFont.Style, GraphicsUnit.Point, oldFont.GdiCharSet, oldFont.GdiVerticalFont);
            ScaledFonts.Add(new WeakReference(font));
            control.Font = font;
        }

        // Container auto scaling is turned off so it does not scale again on top of the font
        // scaling.
        if (control is ContainerControl containerControl)
            containerControl.AutoScaleMode = AutoScaleMode.None;
        foreach (Control control1 in control.Controls)
            ScaleFontsCore(control1);
    }

    public static FontNameDefinitions Definitions => DefinitionsInstance.Value;

    static Fonts()
    {
        DefaultUnicodeFont = "Tahoma";
        DefinitionsInstance = new Lazy<FontNameDefinitions>(() => new FontNameDefinitions(), LazyThreadSafetyMode.ExecutionAndPublication);
        ScaledFonts = [];
        try
        {
            // If registering the handlers throws, the Tahoma probe below is skipped and the
            // exception is swallowed.
            AppDomain.CurrentDomain.ProcessExit += OnShutdown;
            AppDomain.CurrentDomain.DomainUnload += OnShutdown;
            try
            {
                // Building a 12 pt font probes whether Tahoma can be used; if construction throws,
                // Arial becomes the Unicode default.
                using (new Font(DefaultUnicodeFont, 12f, GraphicsUnit.Point))
                {
                }
            }
            catch
            {
                DefaultUnicodeFont = "Arial";
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// A name with a leading @ is also accepted when the name without that first character is
    /// installed.
    /// </summary>
    internal static bool IsInstalled(string fontFamily, FontNameDefinitions definitions) => definitions.IsInstalled(fontFamily) || fontFamily.StartsWith("@", StringComparison.Ordinal) && definitions.IsInstalled(fontFamily.Remove(0, 1));

    private static void OnShutdown(object sender, EventArgs e)
    {
        // Disposes only definitions that were actually created, so shutdown never builds them just
        // to dispose them.
        if (!DefinitionsInstance.IsValueCreated)
            return;
        ((IDisposable) DefinitionsInstance.Value).Dispose();
    }

    bool IFonts.IsInstalled(string fontName) => IsInstalled(fontName);
}
