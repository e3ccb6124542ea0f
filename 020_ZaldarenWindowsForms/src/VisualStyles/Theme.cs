/*
 * Wraps the native theme API: it maps typed control-state enums to part and state numbers, then
 * draws backgrounds, text and parent backgrounds, or reads colors and content rectangles. One
 * theme handle per element class is opened on first use and kept in a static table. The drawing
 * and measuring methods take a ThemedElementDetails, whose Element selects the cached handle and
 * whose Part and State go straight to the native call. The table's finalizer closes the handles it
 * holds.
 */
using System;
using System.Drawing;

using System.Runtime.InteropServices;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms.VisualStyles;

public sealed class Theme
{
    /// <summary>
    /// These flags are read once at type initialisation. ThemesEnabled needs both this one and a
    /// common-controls version of at least 6.
    /// </summary>
    private static readonly bool usethemes = UxTheme.UseThemes();
    private static readonly bool newcomctls = comctrl32.GetComCtlVersion() >= 6;
    /// <summary>
    /// Maps each ThemedElement to its open theme handle. GetTheme fills it lazily and the
    /// ThemeHashtable finalizer closes the handles.
    /// </summary>
    private static readonly ThemeHashtable themedata = new ThemeHashtable();

    /// <summary>
    /// Opens the handle without a window, using the element's enum name as the class list. Whatever
    /// comes back is cached, zero included, so a failed open is not retried.
    /// </summary>
    private static IntPtr GetTheme(ThemedElement element)
    {
        if (!themedata.ContainsKey(element))
        {
            themedata[element] = UxTheme.OpenThemeData(IntPtr.Zero, element.ToString());
        }
        return (IntPtr)themedata[element];
    }

    /// <summary>
    /// Both inputs are fixed at type initialisation, so this value never changes while the process
    /// runs.
    /// </summary>
    public static bool ThemesEnabled => usethemes && newcomctls;

    /// <summary>
    /// Builds an opaque Color from the red, green and blue bytes, because the three-argument
    /// FromArgb sets alpha to 255.
    /// </summary>
    public static Color ColorRefToColor(COLORREF colorref)
    {
        return Color.FromArgb((int)colorref.R, (int)colorref.G, (int)colorref.B);
    }

    /// <summary>
    /// Retrieves the GroupBoxText color from the system
    /// </summary>
    public static Color GroupBoxTextColor
    {
        get
        {
            ThemedElementDetails details = GetElementDetails(ThemedButton.GroupBoxNormal);
            COLORREF colorref = new COLORREF();
            // Reads a theme color of the normal group-box part into colorref. The result of the
            // call is not checked, so an untouched zero struct comes out as black.
            UxTheme.GetThemeColor(GetTheme(details.Element), details.Part, details.State, 3803, ref colorref);
            return ColorRefToColor(colorref);
        }
    }
    public static Rectangle MeasureDrawText(IntPtr hDC, ThemedElementDetails details, string s, Rectangle r)
    {
        RECT rfake = (RECT)r;
        UxTheme.DrawThemeText(GetTheme(details.Element), hDC, details.Part, details.State, s, -1, 0x0400 /* MEASURE ONLY */, 0, ref rfake);
        return r;
    }

    public static void DrawElement(Graphics g, ThemedElementDetails details, Rectangle r)
    {
        // We create a compatible bitmap in memory and copy the destination
        // into it.  Since the background is already there, the element is
        // drawn over it transparently.  We then Blit the whole thing back
        // onto our dest dc.

        IntPtr desktop = user32.GetDesktopWindow();
        // Every handle starts at zero so the finally block can tell which steps ran.
        IntPtr screenDC = IntPtr.Zero, destDC = IntPtr.Zero, oldBitmap = IntPtr.Zero, bitmap = IntPtr.Zero, hdc = IntPtr.Zero;

        try
        {
            screenDC = user32.GetDC(desktop);
            // The memory bitmap and DC are made compatible with the desktop's screen DC and sized
            // to r, so drawing inside them uses coordinates from the origin.
            bitmap = gdi32.CreateCompatibleBitmap(new HandleRef(null, screenDC), r.Width, r.Height);
            destDC = gdi32.CreateCompatibleDC(new HandleRef(null, screenDC));

            oldBitmap = gdi32.SelectObject(destDC, bitmap);
            hdc = g.GetHdc();
            // Copies the destination pixels under r into the memory bitmap. For example, with r at
            // (10,20) sized 30×40, the block from (10,20) to (40,60) lands at (0,0).
            gdi32.BitBlt(destDC, 0, 0, r.Width, r.Height, hdc, r.Left, r.Top, RasterOp.SRCCOPY);
            // Draws with a rectangle at the origin, because the bitmap covers only r.
            DrawElement(destDC, details, new Rectangle(0, 0, r.Width, r.Height));
            // Copies the composed block back to the same place on the destination.
            gdi32.BitBlt(hdc, r.Left, r.Top, r.Width, r.Height, destDC, 0, 0, RasterOp.SRCCOPY);
        }
        finally
        {
            // The Graphics HDC is released first, since GetHdc leaves the Graphics unusable until
            // ReleaseHdc.
            if (hdc != IntPtr.Zero)
                g.ReleaseHdc(hdc);
            // The original bitmap is selected back, and only if a selection happened, before the
            // memory bitmap and DC are deleted.
            if (destDC != IntPtr.Zero && oldBitmap != IntPtr.Zero)
                gdi32.SelectObject(destDC, oldBitmap);
            gdi32.DeleteObject(bitmap);
            gdi32.DeleteDC(destDC);
            user32.ReleaseDC(desktop, screenDC);
        }
    }

    /// <summary>
    /// Asks the theme for the content area inside boundingRect for this part and state, converting
    /// between Rectangle and RECT both ways.
    /// </summary>
    public static Rectangle ContentRect(IntPtr hDC, ThemedElementDetails details, Rectangle boundingRect)
    {
        RECT ret = new RECT();
        RECT rfake = (RECT)boundingRect;
        UxTheme.GetThemeBackgroundContentRect(GetTheme(details.Element), hDC, details.Part, details.State, ref rfake, ref ret);
        return (Rectangle)ret;
    }
    /// <summary>
    /// Tells whether the background of this part and state has transparent areas.
    /// DrawParentBackground uses this when it is asked to paint only in that case.
    /// </summary>
    public static bool HasTransparentParts(ThemedElementDetails details)
    {
        return UxTheme.IsThemeBackgroundPartiallyTransparent(GetTheme(details.Element), details.Part, details.State);
    }
    public static void DrawParentBackground(IntPtr hwnd, IntPtr hDC, ThemedElementDetails details, bool onlyIfTransparent, ref RECT bounds)
    {
        bool draw = true;
        // With onlyIfTransparent false the parent background is always painted. With it true, only
        // parts that have transparent areas trigger the paint.
        if (onlyIfTransparent)
        {
            draw = HasTransparentParts(details);
        }
        if (draw)
        {
            UxTheme.DrawThemeParentBackground(hwnd, hDC, ref bounds);
        }
    }

    /// <summary>
    /// Draws the part background into r, clipped to clipRect.
    /// </summary>
    public static void DrawElement(IntPtr hDC, ThemedElementDetails details, Rectangle r, Rectangle clipRect)
    {
        RECT rfake = (RECT)r;
        RECT cfake = (RECT)clipRect;
        UxTheme.DrawThemeBackground(GetTheme(details.Element), hDC, details.Part, details.State, ref rfake, ref cfake);
    }

    /// <summary>
    /// Uses r as its own clip rectangle, so nothing is drawn outside r.
    /// </summary>
    public static void DrawElement(IntPtr hDC, ThemedElementDetails details, Rectangle r)
    {
        DrawElement(hDC, details, r, r);
    }
    public static void DrawText(IntPtr hDC, ThemedElementDetails details, string s, Rectangle r, int flags, int flags2)
    {
        RECT rfake = (RECT)r;      
        // Passes s.Length as the character count, so s must not be null. flags and flags2 reach
        // the native call unchanged.
        UxTheme.DrawThemeText(GetTheme(details.Element), hDC, details.Part, details.State, s, s.Length, flags, flags2, ref rfake);
    }
    /// <summary>
    /// Converts the typed flags to int and passes 0 as the second flag set.
    /// </summary>
    public static void DrawText(IntPtr hDC, ThemedElementDetails details, string s, Rectangle r, DrawTextFlags flags)
    {
        DrawText(hDC, details, s, r, (int)flags, 0);
    }

    /// <summary>
    /// Members of one group share a Part, and min marks where that group starts among the enum's
    /// integer values. State then numbers the members from 1 within the group.
    /// </summary>
    public static ThemedElementDetails GetElementDetails(ThemedWindow detail)
    {
        ThemedElementDetails s = new ThemedElementDetails(ThemedElement.Window);
        int min;
        switch (detail)
        {
            case ThemedWindow.CaptionActive:
            case ThemedWindow.CaptionInactive:
            case ThemedWindow.CaptionDisabled:
                // Caption groups have three states each, so their mins step by 3: 2, 5, 8, 11, 14,
                // 17.
                s.Part = 1; min = 2;
                break;
            case ThemedWindow.SmallCaptionActive:
            case ThemedWindow.SmallCaptionInactive:
            case ThemedWindow.SmallCaptionDisabled:
                s.Part = 2; min = 5;
                break;
            case ThemedWindow.MinCaptionActive:
            case ThemedWindow.MinCaptionInactive:
            case ThemedWindow.MinCaptionDisabled:
                s.Part = 3; min = 8;
                break;
            case ThemedWindow.SmallMinCaptionActive:
            case ThemedWindow.SmallMinCaptionInactive:
            case ThemedWindow.SmallMinCaptionDisabled:
                s.Part = 4; min = 11;
                break;
            case ThemedWindow.MaxCaptionActive:
            case ThemedWindow.MaxCaptionInactive:
            case ThemedWindow.MaxCaptionDisabled:
                s.Part = 5; min = 14;
                break;
            case ThemedWindow.SmallMaxCaptionActive:
            case ThemedWindow.SmallMaxCaptionInactive:
            case ThemedWindow.SmallMaxCaptionDisabled:
                s.Part = 6; min = 17;
                break;
            case ThemedWindow.FrameLeftActive:
            case ThemedWindow.FrameLeftInactive:
                // Frame parts have only active and inactive states, so their mins step by 2, from
                // 20 to 30.
                s.Part = 7; min = 20;
                break;
            case ThemedWindow.FrameRightActive:
            case ThemedWindow.FrameRightInactive:
                s.Part = 8; min = 22;
                break;
            case ThemedWindow.FrameBottomActive:
            case ThemedWindow.FrameBottomInactive:
                s.Part = 9; min = 24;
                break;
            case ThemedWindow.SmallFrameLeftActive:
            case ThemedWindow.SmallFrameLeftInactive:
                s.Part = 10; min = 26;
                break;
            case ThemedWindow.SmallFrameRightActive:
            case ThemedWindow.SmallFrameRightInactive:
                s.Part = 11; min = 28;
                break;
            case ThemedWindow.SmallFrameBottomActive:
            case ThemedWindow.SmallFrameBottomInactive:
                s.Part = 12; min = 30;
                break;
            case ThemedWindow.SysButtonNormal:
            case ThemedWindow.SysButtonHot:
            case ThemedWindow.SysButtonPushed:
            case ThemedWindow.SysButtonDisabled:
                // Button and scroll parts have four states each, so their mins step by 4, from 32
                // to 92.
                s.Part = 13; min = 32;
                break;
            case ThemedWindow.MDISysButtonNormal:
            case ThemedWindow.MDISysButtonHot:
            case ThemedWindow.MDISysButtonPushed:
            case ThemedWindow.MDISysButtonDisabled:
                s.Part = 14; min = 36;
                break;
            case ThemedWindow.MinButtonNormal:
            case ThemedWindow.MinButtonHot:
            case ThemedWindow.MinButtonPushed:
            case ThemedWindow.MinButtonDisabled:
                s.Part = 15; min = 40;
                break;
            case ThemedWindow.MDIMinButtonNormal:
            case ThemedWindow.MDIMinButtonHot:
            case ThemedWindow.MDIMinButtonPushed:
            case ThemedWindow.MDIMinButtonDisabled:
                s.Part = 16; min = 44;
                break;
            case ThemedWindow.MaxButtonNormal:
            case ThemedWindow.MaxButtonHot:
            case ThemedWindow.MaxButtonPushed:
            case ThemedWindow.MaxButtonDisabled:
                s.Part = 17; min = 48;
                break;
            case ThemedWindow.CloseButtonNormal:
            case ThemedWindow.CloseButtonHot:
            case ThemedWindow.CloseButtonPushed:
            case ThemedWindow.CloseButtonDisabled:
                s.Part = 18; min = 52;
                break;
            case ThemedWindow.SmallCloseButtonNormal:
            case ThemedWindow.SmallCloseButtonHot:
            case ThemedWindow.SmallCloseButtonPushed:
            case ThemedWindow.SmallCloseButtonDisabled:
                s.Part = 19; min = 56;
                break;
            case ThemedWindow.MDICloseButtonNormal:
            case ThemedWindow.MDICloseButtonHot:
            case ThemedWindow.MDICloseButtonPushed:
            case ThemedWindow.MDICloseButtonDisabled:
                s.Part = 20; min = 60;
                break;
            case ThemedWindow.RestoreButtonNormal:
            case ThemedWindow.RestoreButtonHot:
            case ThemedWindow.RestoreButtonPushed:
            case ThemedWindow.RestoreButtonDisabled:
                s.Part = 21; min = 64;
                break;
            case ThemedWindow.MDIRestoreButtonNormal:
            case ThemedWindow.MDIRestoreButtonHot:
            case ThemedWindow.MDIRestoreButtonPushed:
            case ThemedWindow.MDIRestoreButtonDisabled:
                s.Part = 22; min = 68;
                break;
            case ThemedWindow.HelpButtonNormal:
            case ThemedWindow.HelpButtonHot:
            case ThemedWindow.HelpButtonPushed:
            case ThemedWindow.HelpButtonDisabled:
                s.Part = 23; min = 72;
                break;
            case ThemedWindow.MDIHelpButtonNormal:
            case ThemedWindow.MDIHelpButtonHot:
            case ThemedWindow.MDIHelpButtonPushed:
            case ThemedWindow.MDIHelpButtonDisabled:
                s.Part = 24; min = 76;
                break;
            case ThemedWindow.HorzScrollNormal:
            case ThemedWindow.HorzScrollHot:
            case ThemedWindow.HorzScrollPushed:
            case ThemedWindow.HorzScrollDisabled:
                s.Part = 25; min = 80;
                break;
            case ThemedWindow.HorzThumbNormal:
            case ThemedWindow.HorzThumbHot:
            case ThemedWindow.HorzThumbPushed:
            case ThemedWindow.HorzThumbDisabled:
                s.Part = 26; min = 84;
                break;
            case ThemedWindow.VertScrollNormal:
            case ThemedWindow.VertScrollHot:
            case ThemedWindow.VertScrollPushed:
            case ThemedWindow.VertScrollDisabled:
                s.Part = 27; min = 88;
                break;
            case ThemedWindow.VertThumbNormal:
            case ThemedWindow.VertThumbHot:
            case ThemedWindow.VertThumbPushed:
            case ThemedWindow.VertThumbDisabled:
                s.Part = 28; min = 92;
                break;
            case ThemedWindow.Dialog:
                // Single-state parts from here on: each min is one above the last, and a member
                // whose value equals its min gets State 1.
                s.Part = 29; min = 96;
                break;
            case ThemedWindow.CaptionSizingTemplate:
                s.Part = 30; min = 97;
                break;
            case ThemedWindow.SmallCaptionSizingTemplate:
                s.Part = 31; min = 98;
                break;
            case ThemedWindow.FrameLeftSizingTemplate:
                s.Part = 32; min = 99;
                break;
            case ThemedWindow.SmallFrameLeftSizingTemplate:
                s.Part = 33; min = 100;
                break;
            case ThemedWindow.FrameRightSizingTemplate:
                s.Part = 34; min = 101;
                break;
            case ThemedWindow.SmallFrameRightSizingTemplate:
                s.Part = 35; min = 102;
                break;
            case ThemedWindow.FrameBottomSizingTemplate:
                s.Part = 36; min = 103;
                break;
            case ThemedWindow.SmallFrameBottomSizingTemplate:
                s.Part = 37; min = 104;
                break;
            default:
                // For unlisted values, Part 0 and min 0 make State the raw value plus 1.
                s.Part = 0; min = 0;
                break;
        }
        // Worked example: in the caption group (Part 1, min 2), a value of 4 gives State 4 − 2 + 1
        // = 3.
        s.State = (int)detail - min + 1;
        return s;

    }

    public static ThemedElementDetails GetElementDetails(ThemedSpin detail)
    {
        ThemedElementDetails s = new ThemedElementDetails(ThemedElement.Spin);
        int min = 0;
        // Switches on integer casts of the members. With no default branch, an unmatched value
        // keeps Part 0 and min 0, so State becomes the raw value plus 1.
        switch ((int)detail)
        {
            case (int)ThemedSpin.SpinDownNormal:
            case (int)ThemedSpin.SpinDownHot:
            case (int)ThemedSpin.SpinDownPressed:
            case (int)ThemedSpin.SpinDownDisabled:
                // Part numbers here do not follow the order of the mins. The down groups (Parts 2
                // and 4) come first in value and the up groups (Parts 1 and 3) after, each
                // spanning four states.
                s.Part = 2; min = 2;
                break;
            case (int)ThemedSpin.SpinDownHorzNormal:
            case (int)ThemedSpin.SpinDownHorzHot:
            case (int)ThemedSpin.SpinDownHorzPressed:
            case (int)ThemedSpin.SpinDownHorzDisabled:
                s.Part = 4; min = 6;
                break;
            case (int)ThemedSpin.SpinUpNormal:
            case (int)ThemedSpin.SpinUpHot:
            case (int)ThemedSpin.SpinUpPressed:
            case (int)ThemedSpin.SpinUpDisabled:
                s.Part = 1; min = 10;
                break;
            case (int)ThemedSpin.SpinUpHorzNormal:
            case (int)ThemedSpin.SpinUpHorzHot:
            case (int)ThemedSpin.SpinUpHorzPressed:
            case (int)ThemedSpin.SpinUpHorzDisabled:
                s.Part = 3; min = 14;
                break;
        }
        s.State = (int)detail - min + 1;
        return s;
    }

    public static ThemedElementDetails GetElementDetails(ThemedButton detail)
    {
        ThemedElementDetails s = new ThemedElementDetails(ThemedElement.Button);
        int min = 0;
        switch (detail)
        {
            case ThemedButton.PushButtonNormal:
            case ThemedButton.PushButtonHot:
            case ThemedButton.PushButtonPressed:
            case ThemedButton.PushButtonDisabled:
            case ThemedButton.PushButtonDefault:
                // There are five push-button states, so the radio group's min is 2 + 5 = 7, and
                // its eight states lead to the check-box min of 15.
                s.Part = 1; min = 2;
                break;
            case ThemedButton.RadioButtonUncheckedNormal:
            case ThemedButton.RadioButtonUncheckedHot:
            case ThemedButton.RadioButtonUncheckedPressed:
            case ThemedButton.RadioButtonUncheckedDisabled:
            case ThemedButton.RadioButtonCheckedNormal:
            case ThemedButton.RadioButtonCheckedHot:
            case ThemedButton.RadioButtonCheckedPressed:
            case ThemedButton.RadioButtonCheckedDisabled:
                s.Part = 2; min = 7;
                break;
            case ThemedButton.CheckBoxUncheckedNormal:
            case ThemedButton.CheckBoxUncheckedHot:
            case ThemedButton.CheckBoxUncheckedPressed:
            case ThemedButton.CheckBoxUncheckedDisabled:
            case ThemedButton.CheckBoxCheckedNormal:
            case ThemedButton.CheckBoxCheckedHot:
            case ThemedButton.CheckBoxCheckedPressed:
            case ThemedButton.CheckBoxCheckedDisabled:
            case ThemedButton.CheckBoxMixedNormal:
            case ThemedButton.CheckBoxMixedHot:
            case ThemedButton.CheckBoxMixedPressed:
            case ThemedButton.CheckBoxMixedDisabled:
                // There are twelve check-box states, four each for unchecked, checked and mixed.
                // 15 + 12 gives the group-box min of 27, and its two states lead to the UserButton
                // min of 29.
                s.Part = 3; min = 15;
                break;
            case ThemedButton.GroupBoxNormal:
            case ThemedButton.GroupBoxDisabled:
                s.Part = 4; min = 27;
                break;
            case ThemedButton.UserButton:
                s.Part = 5; min = 29;
                break;
        }
        // Values in no case keep Part 0 and min 0, so State becomes the raw value plus 1.
        s.State = (int)detail - min + 1;
        return s;
    }
    public static ThemedElementDetails GetElementDetails(ThemedComboBox detail)
    {
        ThemedElementDetails s = new ThemedElementDetails(ThemedElement.ComboBox);
        int min = 0;
        switch (detail)
        {
            case ThemedComboBox.DropDownButtonNormal:
            case ThemedComboBox.DropDownButtonPressed:
            case ThemedComboBox.DropDownButtonHot:
            case ThemedComboBox.DropDownButtonDisabled:
                // Only the drop-down button part is mapped, and every other value keeps Part 0.
                s.Part = 1; min = 2;
                break;
        }
        s.State = (int)detail - min + 1;
        return s;
    }
    public static ThemedElementDetails GetElementDetails(ThemedEdit detail)
    {
        ThemedElementDetails s = new ThemedElementDetails(ThemedElement.Edit);
        int min = 0;
        // Uses a range test instead of a switch. Every value from EditTextNormal up to, but not
        // including, EditCaret is a Part 1 text state.
        if (detail >= ThemedEdit.EditTextNormal && detail < ThemedEdit.EditCaret)
        {
            s.Part = 1; min = 2;
        }
        else if (detail == ThemedEdit.EditCaret)
        {
            // The caret is its own part with one state. With min 9, State is the caret's value
            // minus 8.
            s.Part = 2; min = 9;
        }
        else
        {
            // Values outside both ranges get Part 0, and State becomes the raw value plus 1.
            s.Part = 0; min = 0;
        }
        s.State = (int)detail - min + 1;
        return s;
    }
    public static ThemedElementDetails GetElementDetails(ThemedPage detail)
    {
        ThemedElementDetails s = new ThemedElementDetails(ThemedElement.Page);
        int min = 0;
        switch (detail)
        {
            case ThemedPage.UpNormal:
            case ThemedPage.UpHot:
            case ThemedPage.UpPressed:
            case ThemedPage.UpDisabled:
                // There are four page-button groups of four states each, with mins 2, 6, 10 and
                // 14.
                s.Part = 1; min = 2;
                break;
            case ThemedPage.DownNormal:
            case ThemedPage.DownHot:
            case ThemedPage.DownPressed:
            case ThemedPage.DownDisabled:
                s.Part = 2; min = 6;
                break;
            case ThemedPage.UpHorzNormal:
            case ThemedPage.UpHorzHot:
            case ThemedPage.UpHorzPressed:
            case ThemedPage.UpHorzDisabled:
                s.Part = 3; min = 10;
                break;
            case ThemedPage.DownHorzNormal:
            case ThemedPage.DownHorzHot:
            case ThemedPage.DownHorzPressed:
            case ThemedPage.DownHorzDisabled:
                s.Part = 4; min = 14;
                break;
        }
        s.State = (int)detail - min + 1;
        return s;
    }
    public static ThemedElementDetails GetElementDetails(ThemedTrackBar detail)
    {
        ThemedElementDetails s = new ThemedElementDetails(ThemedElement.TrackBar);
        int min = 0;
        switch (detail)
        {
            // Track and TrackVert are single-state parts at mins 2 and 3.
            case ThemedTrackBar.Track:
                s.Part = 1; min = 2;
                break;
            case ThemedTrackBar.TrackVert:
                s.Part = 2; min = 3;
                break;
            case ThemedTrackBar.ThumbNormal:
            case ThemedTrackBar.ThumbHot:
            case ThemedTrackBar.ThumbPressed:
            case ThemedTrackBar.ThumbFocused:
            case ThemedTrackBar.ThumbDisabled:
                // Thumb groups have five states including Focused, so their mins step by 5, from 4
                // to 29.
                s.Part = 3; min = 4;
                break;
            case ThemedTrackBar.ThumbBottomNormal:
            case ThemedTrackBar.ThumbBottomHot:
            case ThemedTrackBar.ThumbBottomPressed:
            case ThemedTrackBar.ThumbBottomFocused:
            case ThemedTrackBar.ThumbBottomDisabled:
                s.Part = 4; min = 9;
                break;
            case ThemedTrackBar.ThumbTopNormal:
            case ThemedTrackBar.ThumbTopHot:
            case ThemedTrackBar.ThumbTopPressed:
            case ThemedTrackBar.ThumbTopFocused:
            case ThemedTrackBar.ThumbTopDisabled:
                s.Part = 5; min = 14;
                break;
            case ThemedTrackBar.ThumbVertNormal:
            case ThemedTrackBar.ThumbVertHot:
            case ThemedTrackBar.ThumbVertPressed:
            case ThemedTrackBar.ThumbVertFocused:
            case ThemedTrackBar.ThumbVertDisabled:
                s.Part = 6; min = 19;
                break;
            case ThemedTrackBar.ThumbLeftNormal:
            case ThemedTrackBar.ThumbLeftHot:
            case ThemedTrackBar.ThumbLeftPressed:
            case ThemedTrackBar.ThumbLeftFocused:
            case ThemedTrackBar.ThumbLeftDisabled:
                s.Part = 7; min = 24;
                break;
            case ThemedTrackBar.ThumbRightNormal:
            case ThemedTrackBar.ThumbRightHot:
            case ThemedTrackBar.ThumbRightPressed:
            case ThemedTrackBar.ThumbRightFocused:
            case ThemedTrackBar.ThumbRightDisabled:
                s.Part = 8; min = 29;
                break;
            // The two tick parts are single-state again, at mins 34 and 35.
            case ThemedTrackBar.ThumbTics:
                s.Part = 9; min = 34;
                break;
            case ThemedTrackBar.ThumbTicsVert:
                s.Part = 10; min = 35;
                break;
        }
        s.State = (int)detail - min + 1;
        return s;
    }
    /// <summary>
    /// The class has only static members and this private constructor, so it is not created from
    /// outside.
    /// </summary>
    private Theme()
    {
    }

    private sealed class ThemeHashtable : System.Collections.Hashtable
    {
        /// <summary>
        /// Walks the cached entries and closes each theme handle. This is the only place in the
        /// class that closes them, so it runs only when the table is finalized.
        /// </summary>
        ~ThemeHashtable()
        {
            System.Collections.IDictionaryEnumerator E = GetEnumerator();
            E.Reset();
            while (E.MoveNext())
            {
                UxTheme.CloseThemeData((IntPtr)E.Value);
            }
        }
    }
}

/// <summary>
/// Carries an element class, a part and a state for the native theme calls. GetElementDetails
/// leaves Part 0 when no group matched.
/// </summary>
public struct ThemedElementDetails
{
    public ThemedElement Element;
    public int Part;
    public int State;
    /// <summary>
    /// Sets Element and zeroes Part and State, which GetElementDetails fills in afterwards.
    /// </summary>
    public ThemedElementDetails(ThemedElement element)
    {
        this.Element = element;
        Part = 0;
        State = 0;
    }

}
