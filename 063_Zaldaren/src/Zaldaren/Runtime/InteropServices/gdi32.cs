using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The GDI calls the code makes, and the small helpers around them (text drawing through GDI,
/// word packing, XOR lines).
/// </summary>
[SuppressMessage("ReSharper", "All")]
internal static class gdi32
{
    private const int R2_NOT = 6;
    private const int R2_XORPEN = 7;
    public const int GM_ADVANCED = 2;
    private const int PS_SOLID = 0;
    private const int NULL_BRUSH = 5;

    #region Words and points

    public static int LoWord(int value) => value & 0xFFFF;

    public static int LoWord(IntPtr value) => LoWord(unchecked((int)value.ToInt64()));

    public static int HiWord(int value) => (value >> 16) & 0xFFFF;

    public static int HiWord(IntPtr value) => HiWord(unchecked((int)value.ToInt64()));

    public static byte LoByte(short value) => (byte)(value & 0xFF);

    public static byte HiByte(short value) => (byte)((value >> 8) & 0xFF);

    public static int MakeLong(int low, int high) => (high << 16) | (low & 0xFFFF);

    public static int MakeWord(short low, short high) => ((high & 0xFF) << 8) | (low & 0xFF);

    /// <summary>The point packed into a mouse message's lParam (signed coordinates).</summary>
    public static Point LParamToPoint(IntPtr lParam) => MessageParameter.ToPoint(lParam);

    #endregion

    #region Device contexts and objects

    [DllImport("gdi32.dll")]
    public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

    [DllImport("gdi32.dll")]
    public static extern IntPtr CreateCompatibleDC(HandleRef hdc);

    [DllImport("gdi32.dll")]
    public static extern bool DeleteDC(IntPtr hdc);

    [DllImport("gdi32.dll")]
    public static extern bool DeleteDC(HandleRef hdc);

    [DllImport("gdi32.dll")]
    public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int cx, int cy);

    [DllImport("gdi32.dll")]
    public static extern IntPtr CreateCompatibleBitmap(HandleRef hdc, int cx, int cy);

    [DllImport("gdi32.dll")]
    public static extern IntPtr CreateBitmap(int nWidth, int nHeight, uint cPlanes, uint cBitsPerPel, short[] lpvBits);

    [DllImport("gdi32.dll")]
    public static extern IntPtr SelectObject(IntPtr hdc, IntPtr h);

    [DllImport("gdi32.dll")]
    public static extern IntPtr SelectObject(HandleRef hdc, HandleRef h);

    [DllImport("gdi32.dll")]
    public static extern bool DeleteObject(IntPtr ho);

    [DllImport("gdi32.dll")]
    public static extern bool DeleteObject(HandleRef ho);

    [DllImport("gdi32.dll")]
    public static extern IntPtr GetStockObject(int i);

    [DllImport("gdi32.dll")]
    public static extern IntPtr CreateBrushIndirect(ref LOGBRUSH plbrush);

    [DllImport("gdi32.dll")]
    public static extern int GetDeviceCaps(IntPtr hdc, DeviceCap index);

    [DllImport("gdi32.dll")]
    public static extern int SetBkMode(IntPtr hdc, int mode);

    [DllImport("gdi32.dll")]
    public static extern int SetTextColor(IntPtr hdc, int color);

    [DllImport("gdi32.dll")]
    public static extern int SetGraphicsMode(IntPtr hdc, GraphicsMode mode);

    [DllImport("gdi32.dll")]
    public static extern int SetMapMode(IntPtr hdc, MapMode mode);

    [DllImport("gdi32.dll")]
    public static extern int SetMapMode(IntPtr hdc, int mode);

    [DllImport("gdi32.dll")]
    public static extern int SetDCBrushColor(IntPtr hdc, int color);

    [DllImport("gdi32.dll")]
    public static extern int SetROP2(IntPtr hdc, int rop2);

    [DllImport("gdi32.dll")]
    public static extern bool MoveToEx(IntPtr hdc, int x, int y, IntPtr lppt);

    [DllImport("gdi32.dll")]
    public static extern bool LineTo(IntPtr hdc, int x, int y);

    [DllImport("gdi32.dll", EntryPoint = "Rectangle")]
    public static extern bool DrawRectangle(IntPtr hdc, int left, int top, int right, int bottom);

    [DllImport("gdi32.dll")]
    public static extern IntPtr CreatePen(int iStyle, int cWidth, int color);

    /// <summary>Fills the rectangle with the fill colour and frames it inside its bounds with the pen.</summary>
    public static void DrawRectangle(IntPtr hdc, Rectangle rectangle, Pen pen, Color fill)
    {
        using var graphics = Graphics.FromHdc(hdc);
        using (var brush = new SolidBrush(fill))
        {
            graphics.FillRectangle(brush, rectangle);
        }
        graphics.DrawRectangle(pen, rectangle.X, rectangle.Y, rectangle.Width - 1, rectangle.Height - 1);
    }

    [DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
    public static extern IntPtr CreateFont(int cHeight, int cWidth, int cEscapement, int cOrientation, FontWeight cWeight,
        uint bItalic, uint bUnderline, uint bStrikeOut, uint iCharSet, uint iOutPrecision, uint iClipPrecision,
        uint iQuality, uint iPitchAndFamily, string pszFaceName);

    #endregion

    #region Blitting and regions

    [DllImport("gdi32.dll")]
    public static extern bool BitBlt(IntPtr hdc, int x, int y, int cx, int cy, IntPtr hdcSrc, int x1, int y1, RasterOp rop);

    [DllImport("gdi32.dll")]
    public static extern bool BitBlt(HandleRef hdc, int x, int y, int cx, int cy, HandleRef hdcSrc, int x1, int y1, RasterOp rop);

    [DllImport("gdi32.dll")]
    public static extern bool StretchBlt(IntPtr hdcDest, int xDest, int yDest, int wDest, int hDest,
        IntPtr hdcSrc, int xSrc, int ySrc, int wSrc, int hSrc, RasterOp rop);

    [DllImport("gdi32.dll")]
    public static extern bool PatBlt(HandleRef hdc, int x, int y, int w, int h, int rop);

    [DllImport("gdi32.dll")]
    public static extern IntPtr CreateRectRgn(int x1, int y1, int x2, int y2);

    [DllImport("gdi32.dll")]
    public static extern int CombineRgn(IntPtr hrgnDst, IntPtr hrgnSrc1, IntPtr hrgnSrc2, RegionCombineMode iMode);

    #endregion

    #region Text

    [DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "DrawTextW")]
    public static extern int DrawText(IntPtr hdc, string lpchText, int cchText, ref RECT lprc, DrawTextFlags format);

    [DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "DrawTextW")]
    private static extern int DrawText(IntPtr hdc, StringBuilder lpchText, int cchText, ref RECT lprc, DrawTextFlags format);

    /// <summary>
    /// Draws text into a device context with the given font and colour; with DT_CALCRECT it only
    /// measures. Returns the height of the text.
    /// </summary>
    public static int DrawText(IntPtr hdc, string text, Font font, Color color, Rectangle bounds, DrawTextFlags flags)
    {
        IntPtr hFont = font.ToHfont();
        IntPtr oldFont = SelectObject(hdc, hFont);
        try
        {
            SetBkMode(hdc, 1);
            SetTextColor(hdc, ColorTranslator.ToWin32(color));
            RECT rect = RECT.FromRectangle(bounds);
            return DrawText(hdc, text, text.Length, ref rect, flags);
        }
        finally
        {
            SelectObject(hdc, oldFont);
            DeleteObject(hFont);
        }
    }

    /// <summary>Draws text on a graphics through GDI; returns the text's height.</summary>
    public static int DrawText(Graphics graphics, string text, Font font, Color color, Rectangle bounds, DrawTextFlags flags)
    {
        IntPtr hdc = graphics.GetHdc();
        try
        {
            return DrawText(hdc, text, font, color, bounds, flags);
        }
        finally
        {
            graphics.ReleaseHdc(hdc);
        }
    }

    /// <summary>
    /// Draws text on a graphics through GDI; with DT_MODIFYSTRING the builder receives the text as
    /// drawn (shortened with an ellipsis).
    /// </summary>
    public static int DrawText(Graphics graphics, StringBuilder text, Font font, Color color, Rectangle bounds, DrawTextFlags flags)
    {
        IntPtr hdc = graphics.GetHdc();
        IntPtr hFont = font.ToHfont();
        IntPtr oldFont = SelectObject(hdc, hFont);
        try
        {
            SetBkMode(hdc, 1);
            SetTextColor(hdc, ColorTranslator.ToWin32(color));
            RECT rect = RECT.FromRectangle(bounds);
            // Room for the ellipsis DT_MODIFYSTRING may add.
            text.EnsureCapacity(text.Length + 5);
            return DrawText(hdc, text, text.Length, ref rect, flags);
        }
        finally
        {
            SelectObject(hdc, oldFont);
            DeleteObject(hFont);
            graphics.ReleaseHdc(hdc);
        }
    }

    /// <summary>Draws text with a string format (GDI+).</summary>
    public static void DrawText(Graphics graphics, string text, Font font, Color color, Rectangle bounds, StringFormat format)
    {
        using (Brush brush = new SolidBrush(color))
            graphics.DrawString(text, font, brush, bounds, format);
    }

    /// <summary>Draws text with text format flags (TextRenderer).</summary>
    public static void DrawText(Graphics graphics, string text, Font font, Rectangle bounds, Color color, TextFormatFlags flags)
    {
        TextRenderer.DrawText(graphics, text, font, bounds, color, flags);
    }

    /// <summary>Draws text at a point with text format flags (TextRenderer).</summary>
    public static void DrawText(Graphics graphics, string text, Font font, Point point, Color color, TextFormatFlags flags)
    {
        TextRenderer.DrawText(graphics, text, font, point, color, flags);
    }

    /// <summary>Draws text at a point (TextRenderer).</summary>
    public static void DrawText(Graphics graphics, string text, Font font, Point point, Color color)
    {
        TextRenderer.DrawText(graphics, text, font, point, color);
    }

    /// <summary>
    /// Draws text aligned in the bounds: the alignment gives the horizontal and vertical place;
    /// wordWrap breaks lines, showPrefix draws mnemonics, rightToLeft reverses the reading order;
    /// the flags add to those.
    /// </summary>
    public static int DrawText(Graphics graphics, string text, Font font, Color color, ContentAlignment alignment,
        Rectangle bounds, bool showPrefix, bool wordWrap, bool rightToLeft, DrawTextFlags flags = 0)
    {
        switch (alignment)
        {
            case ContentAlignment.TopCenter:
            case ContentAlignment.MiddleCenter:
            case ContentAlignment.BottomCenter:
                flags |= DrawTextFlags.DT_CENTER;
                break;
            case ContentAlignment.TopRight:
            case ContentAlignment.MiddleRight:
            case ContentAlignment.BottomRight:
                flags |= DrawTextFlags.DT_RIGHT;
                break;
        }

        switch (alignment)
        {
            case ContentAlignment.MiddleLeft:
            case ContentAlignment.MiddleCenter:
            case ContentAlignment.MiddleRight:
                flags |= DrawTextFlags.DT_VCENTER | DrawTextFlags.DT_SINGLELINE;
                break;
            case ContentAlignment.BottomLeft:
            case ContentAlignment.BottomCenter:
            case ContentAlignment.BottomRight:
                flags |= DrawTextFlags.DT_BOTTOM | DrawTextFlags.DT_SINGLELINE;
                break;
        }

        if (!showPrefix)
            flags |= DrawTextFlags.DT_NOPREFIX;
        if (wordWrap)
            flags |= DrawTextFlags.DT_WORDBREAK;
        if (rightToLeft)
            flags |= (DrawTextFlags)0x20000; // DT_RTLREADING

        return DrawText(graphics, text, font, color, bounds, flags);
    }

    /// <summary>The size of a single line of text as GDI draws it.</summary>
    public static Size CalcTextSize(Graphics graphics, string text, Font font)
    {
        return TextRenderer.MeasureText(graphics, text, font, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPadding | TextFormatFlags.SingleLine);
    }

    [DllImport("gdi32.dll")]
    private static extern IntPtr AddFontMemResourceEx(byte[] pbFont, uint cbFont, IntPtr pdv, out uint pcFonts);

    /// <summary>
    /// Makes a font embedded in this assembly (under the given resource name) available to the
    /// process; returns the font handle, or zero when there is no such resource.
    /// </summary>
    public static IntPtr AddFontResource(string resourceName)
    {
        using (Stream stream = typeof(gdi32).Assembly.GetManifestResourceStream(resourceName))
        {
            if (stream == null)
                return IntPtr.Zero;
            byte[] data = new byte[stream.Length];
            stream.Read(data, 0, data.Length);
            return AddFontMemResourceEx(data, (uint)data.Length, IntPtr.Zero, out _);
        }
    }

    #endregion

    #region XOR drawing

    /// <summary>Inverts the pixels along a line (drawing it again removes it).</summary>
    public static void DrawXORLine(IntPtr hdc, int x1, int y1, int x2, int y2)
    {
        int oldRop = SetROP2(hdc, R2_NOT);
        MoveToEx(hdc, x1, y1, IntPtr.Zero);
        LineTo(hdc, x2, y2);
        SetROP2(hdc, oldRop);
    }

    /// <summary>
    /// Draws a line of the given width XOR-ed with the color (drawing it again removes it).
    /// </summary>
    public static void DrawXORLine(IntPtr hdc, PointF start, PointF end, int width, int color)
    {
        IntPtr pen = CreatePen(PS_SOLID, width, color);
        IntPtr oldPen = SelectObject(hdc, pen);
        int oldRop = SetROP2(hdc, R2_XORPEN);
        MoveToEx(hdc, (int)Math.Round(start.X), (int)Math.Round(start.Y), IntPtr.Zero);
        LineTo(hdc, (int)Math.Round(end.X), (int)Math.Round(end.Y));
        SetROP2(hdc, oldRop);
        SelectObject(hdc, oldPen);
        DeleteObject(pen);
    }

    /// <summary>Inverts the pixels of a rectangle's outline (drawing it again removes it).</summary>
    public static void DrawXORRectangle(IntPtr hdc, Rectangle rectangle)
    {
        int oldRop = SetROP2(hdc, R2_NOT);
        IntPtr oldBrush = SelectObject(hdc, GetStockObject(NULL_BRUSH));
        DrawRectangle(hdc, rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);
        SelectObject(hdc, oldBrush);
        SetROP2(hdc, oldRop);
    }

    /// <summary>
    /// Inverts the outline of a rectangle in device coordinates on the graphics' device context
    /// (the graphics' transform does not apply).
    /// </summary>
    public static void DrawXORRectangle(Graphics g, Rectangle rectangle)
    {
        IntPtr hdc = g.GetHdc();
        try
        {
            DrawXORRectangle(hdc, rectangle);
        }
        finally
        {
            g.ReleaseHdc(hdc);
        }
    }

    #endregion

    #region Icons

    /// <summary>The icon a window shows (its big icon, else its class icon); null when it has none.</summary>
    public static Icon IconFromWindowHandle(IntPtr hWnd)
    {
        const int WM_GETICON = 0x007F;
        const int ICON_BIG = 1;
        const int GCLP_HICON = -14;
        IntPtr hIcon = user32.SendMessage(hWnd, WM_GETICON, (IntPtr)ICON_BIG, IntPtr.Zero);
        if (hIcon == IntPtr.Zero)
            hIcon = GetClassLongPtr(hWnd, GCLP_HICON);
        return hIcon == IntPtr.Zero ? null : Icon.FromHandle(hIcon);
    }

    [DllImport("user32.dll", EntryPoint = "GetClassLongPtrW")]
    private static extern IntPtr GetClassLongPtr(IntPtr hWnd, int nIndex);

    #endregion

    #region Other GDI calls

    public const byte DEFAULT_CHARSET = 1;

    [DllImport("gdi32.dll")]
    public static extern int SetGraphicsMode(IntPtr hdc, int iMode);

    [DllImport("gdi32.dll")]
    public static extern bool SetWorldTransform(IntPtr hdc, ref XFORM lpxf);

    [DllImport("gdi32.dll")]
    public static extern bool GetWorldTransform(IntPtr hdc, out XFORM lpxf);

    [DllImport("gdi32.dll")]
    public static extern int SaveDC(IntPtr hdc);

    [DllImport("gdi32.dll")]
    public static extern bool RestoreDC(IntPtr hdc, int nSavedDC);

    [DllImport("gdi32.dll")]
    public static extern int SelectClipRgn(IntPtr hdc, IntPtr hrgn);

    [DllImport("gdi32.dll")]
    public static extern int ExcludeClipRect(IntPtr hdc, int left, int top, int right, int bottom);

    [DllImport("gdi32.dll")]
    public static extern bool SetWindowOrgEx(IntPtr hdc, int x, int y, ref POINT lppt);

    [DllImport("gdi32.dll")]
    public static extern uint GetFontData(IntPtr hdc, uint dwTable, uint dwOffset, byte[] pvBuffer, uint cjBuffer);

    [DllImport("gdi32.dll", CharSet = CharSet.Unicode, EntryPoint = "GetTextFaceW")]
    private static extern int GetTextFace(IntPtr hdc, int c, StringBuilder lpName);

    /// <summary>The face name of the font selected into the device context.</summary>
    public static string GetTextFace(IntPtr hdc)
    {
        StringBuilder name = new StringBuilder(64);
        GetTextFace(hdc, name.Capacity, name);
        return name.ToString();
    }

    /// <summary>A colour as a Win32 COLORREF (0x00BBGGRR).</summary>
    public static int RGB(Color color) => ColorTranslator.ToWin32(color);

    /// <summary>A colour as a Win32 COLORREF (0x00BBGGRR); the alpha is dropped.</summary>
    public static uint ToWin32Color(Color color) => (uint)ColorTranslator.ToWin32(color);

    /// <summary>The width of the text, wrapped at most at the given width.</summary>
    public static int GetTextWidth(Graphics graphics, string text, Font font, int maxWidth)
    {
        return GetTextExtent(graphics, text, font, maxWidth).Width;
    }

    /// <summary>The size of the text as GDI draws it, wrapped at the given width.</summary>
    public static Size GetTextExtent(Graphics graphics, string text, Font font, int maxWidth)
    {
        return TextRenderer.MeasureText(graphics, text, font, new Size(maxWidth, int.MaxValue), TextFormatFlags.NoPadding | TextFormatFlags.WordBreak);
    }

    #endregion
    #region Device-independent bitmaps

    /// <summary>
    /// Reads the bitmap's header (bits null) or its scan lines into bits, in the format the info
    /// names; 0 on failure.
    /// </summary>
    [DllImport("gdi32.dll", SetLastError = true)]
    public static extern int GetDIBits(HandleRef hdc, HandleRef hbm, int start, int lines, IntPtr bits, ref BITMAPINFO_FLAT info, int usage);

    #endregion
    #region Font objects

    [DllImport("gdi32.dll", EntryPoint = "GetObjectW", CharSet = CharSet.Unicode)]
    private static extern int GetObject(HandleRef hgdiobj, int cbBuffer, [In, Out] LOGFONT lf);

    /// <summary>Fills lf from the font handle; the bytes written, 0 on failure.</summary>
    public static int GetObject(HandleRef hgdiobj, LOGFONT lf) => GetObject(hgdiobj, Marshal.SizeOf(typeof(LOGFONT)), lf);

    [DllImport("gdi32.dll")]
    public static extern ObjectType GetObjectType(IntPtr h);

    [DllImport("gdi32.dll", EntryPoint = "CreateFontIndirectW", CharSet = CharSet.Unicode)]
    public static extern IntPtr CreateFontIndirect([In] LOGFONT lf);

    [DllImport("gdi32.dll", EntryPoint = "GetFontUnicodeRanges")]
    private static extern uint GetFontUnicodeRanges(IntPtr hdc, IntPtr lpgs);

    /// <summary>
    /// The Unicode ranges the font covers (GLYPHSET: cbThis, flAccel, cGlyphsSupported, cRanges,
    /// then WCRANGE entries of a first character and a count); empty when GDI gives none.
    /// </summary>
    public static FontRange[] GetFontUnicodeRanges(IntPtr hFont)
    {
        IntPtr hdc = CreateCompatibleDC(IntPtr.Zero);
        IntPtr old = SelectObject(hdc, hFont);
        try
        {
            uint size = GetFontUnicodeRanges(hdc, IntPtr.Zero);
            if (size == 0)
                return new FontRange[0];
            IntPtr glyphSet = Marshal.AllocHGlobal((int)size);
            try
            {
                GetFontUnicodeRanges(hdc, glyphSet);
                var ranges = new FontRange[Marshal.ReadInt32(glyphSet, 12)];
                for (int r = 0; r < ranges.Length; r++)
                {
                    ushort low = (ushort)Marshal.ReadInt16(glyphSet, 16 + r * 4);
                    ushort count = (ushort)Marshal.ReadInt16(glyphSet, 18 + r * 4);
                    ranges[r] = new FontRange { Low = low, High = (ushort)(low + count - 1) };
                }
                return ranges;
            }
            finally
            {
                Marshal.FreeHGlobal(glyphSet);
            }
        }
        finally
        {
            SelectObject(hdc, old);
            DeleteDC(hdc);
        }
    }

    /// <summary>
    /// The Unicode subsets that the font has characters in, in the subsets' order, and in
    /// charSet every character the font covers, in code order.
    /// </summary>
    public static UnicodeSubset[] GetUnicodeSubsets(IntPtr hFont, out string charSet)
    {
        var ranges = GetFontUnicodeRanges(hFont);
        var chars = new StringBuilder();
        foreach (var range in ranges)
        {
            for (int code = range.Low; code <= range.High; code++)
            {
                chars.Append((char)code);
            }
        }
        charSet = chars.ToString();

        var subsets = new System.Collections.Generic.List<UnicodeSubset>();
        foreach (UnicodeSubset subset in Enum.GetValues(typeof(UnicodeSubset)))
        {
            var attribute = UnicodeSubsetAttribute.GetUnicodeSubset(subset);
            if (attribute != null && Array.Exists(ranges, range => range.Low <= attribute.subRangeHi && range.High >= attribute.subRangeLow))
            {
                subsets.Add(subset);
            }
        }
        return subsets.ToArray();
    }

    #endregion
}
