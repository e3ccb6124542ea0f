/*
 * A scrollable grid of characters from Chars, laid out in reading order in 30×32-pixel cells, with
 * the column count taken from the display width. Symbol is the current character. Setting it
 * scrolls it into view, repaints, recomputes Index and raises SymbolChanged. A mouse click sets
 * it, a double click also raises SymbolSelected, and arrow and page keys move it. When Selected is
 * true, cells holding the current symbol are drawn as highlighted buttons. The window border is
 * drawn natively: WM_NCCALCSIZE shrinks the client area by 2 pixels on each side, and WM_NCPAINT
 * fills that ring with a themed edit border or a plain rectangle. Subclasses change the behaviour
 * through the virtual painting, sizing, scrolling, font-name and selection hooks.
 */
#pragma warning disable SA1200 // Using directives should be placed correctly
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Text;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.VisualStyles;
using Theme = Zaldaren.Windows.Forms.VisualStyles.Theme;

#pragma warning restore SA1200 // Using directives should be placed correctly

namespace Zaldaren.Design.UI;

using Theme = Zaldaren.Windows.Forms.VisualStyles.Theme;

[ToolboxItem(false)]
public class SymbolPanel : UserControl
{
    private GdiFont symbolfont;

    public GdiFont SymbolFont
    {
        get
        {
            return symbolfont;
        }

        // The panel owns the font: replacing it disposes the previous one, and Dispose releases
        // the last, so a caller must not dispose a font after assigning it.
        set
        {
            if (symbolfont != value)
            {
                if (symbolfont != null)
                {
                    symbolfont.Dispose();
                    symbolfont = null;
                }

                symbolfont = value;
                Invalidate();
            }
        }
    }

    /// <summary>
    /// Cached first position of Symbol in Chars, or -1 when absent; it is refreshed when Symbol or
    /// Chars changes and on focus.
    /// </summary>
    private int index;

    public int Index => index;

    private bool selected;

    public bool Selected
    {
        get => selected;

        set
        {
            if (selected != value)
            {
                selected = value;
                Invalidate();
            }
        }
    }

    private char symbol = ' ';

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public char Symbol
    {
        get => symbol;

        set
        {
            // Scrolling comes before the repaint so the paint uses the new position;
            // NotifySymbolChanged updates index before raising SymbolChanged, so handlers see a
            // matching Index.
            if (symbol != value)
            {
                symbol = value;
                ScrollSymbolIntoView();

                base.Invalidate();

                NotifySymbolChanged();
            }
        }
    }

    private string chars = string.Empty;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string Chars
    {
        get => chars;

        set
        {
            // The scroll size is recalculated first so the scroll into view works against the new
            // range; index is recomputed last for the new string.
            if (chars != value)
            {
                chars = value;

                CalcPanelSize();
                ScrollSymbolIntoView();
                base.Invalidate();

                index = IndexOfSymbol(Symbol);
            }
        }
    }

    private void NotifySymbolChanged()
    {
        index = IndexOfSymbol(Symbol);
        OnSymbolChanged(new SymbolEventArgs(Symbol));
    }

    public event SymbolEventHandler SymbolChanged;

    protected virtual void OnSymbolChanged(SymbolEventArgs e)
    {
        if (SymbolChanged != null)
        {
            SymbolChanged(this, e);
        }
    }

    /// <summary>
    /// The base raises SymbolSelected with the current Symbol; subclasses may raise their own event
    /// instead.
    /// </summary>
    protected virtual void NotifySymbolSelected() => OnSymbolSelected(new SymbolEventArgs(Symbol));

    public event SymbolEventHandler SymbolSelected;

    protected virtual void OnSymbolSelected(SymbolEventArgs e)
    {
        if (SymbolSelected != null)
        {
            SymbolSelected(this, e);
        }
    }

    #region Control Overrides

    protected override bool ProcessDialogKey(Keys keyData)
    {
        var key = keyData;
        // Shift and Control are stripped only for matching; the original key still goes to the
        // base. Alt is not stripped, so Alt+Up falls through.
        keyData &= ~Keys.Shift;
        keyData &= ~Keys.Control;

        var index = IndexOfSymbol(Symbol);
        var newIndex = index;

        switch (keyData)
        {
            case Keys.Up:
                newIndex -= ColCount;
                break;
            case Keys.Down:
                newIndex += ColCount;
                break;
            case Keys.Left:
                newIndex--;
                break;
            case Keys.Right:
                newIndex++;
                break;
            case Keys.PageUp:
                newIndex -= VisibleRowCount * ColCount;
                break;
            case Keys.PageDown:
                newIndex += VisibleRowCount * ColCount;
                break;
        }

        // A navigation key is consumed even when the target is off the grid. Example: 8 columns,
        // index 10, Up gives 2 and Down gives 18. With no current symbol (index -1), Right selects
        // position 0, while Left gives -2 and is ignored.
        if (newIndex != index)
        {
            if ((newIndex >= 0) && (newIndex < chars.Length))
            {
                Symbol = chars[newIndex];
            }

            return true;
        }

        return base.ProcessDialogKey(key);
    }

    protected virtual void ScrollSymbolIntoView()
    {
        var index = IndexOfSymbol(Symbol);

        if (index > -1)
        {
            // Example: index 45 with 8 columns is row 5. If TopRow is 0 and 4 rows are visible,
            // rows 0–3 are showing, so the view scrolls to Y 160, putting row 5 at the top.
            var row = index / ColCount;

            if ((row >= TopRow) && (row < TopRow + VisibleRowCount))
            {
                return;
            }

            AutoScrollPosition = new Point(0, row * SymbolPanel.cellheight);
        }
    }

    /// <summary>
    /// Integer division leaves any leftover width unused: 245 pixels give 8 columns.
    /// </summary>
    protected int ColCount => DisplayRectangle.Width / cellwidth;

    protected int RowCount => DisplayRectangle.Height / cellheight;

    /// <summary>
    /// AutoScrollPosition.Y is zero or negative once scrolled, so it is negated. Example: -96 gives
    /// row 3.
    /// </summary>
    protected int TopRow => (int)Math.Floor(-AutoScrollPosition.Y / (float)cellheight);

    /// <summary>
    /// Only fully visible rows count: a height of 150 gives 4.
    /// </summary>
    protected int VisibleRowCount => (int)Math.Floor(ClientSize.Height / (float)cellheight);

    /// <summary>
    /// Rows are the rounded-up quotient of length over columns. Example: 100 characters in 8
    /// columns give 13 rows, or 417 pixels; the extra pixel leaves room for the bottom grid line
    /// drawn at the last row's edge.
    /// </summary>
    protected virtual void CalcPanelSize() => AutoScrollMinSize = new Size(0,
            (int)(Math.Ceiling((chars.Length / (float)ColCount)) * cellheight) + 1);

    public bool Contains(char symbol) => IndexOfSymbol(symbol) > -1;

    /// <summary>
    /// Ordinal search for the first occurrence; the result is -1 when the character is absent.
    /// </summary>
    public int IndexOfSymbol(char symbol) => Chars.IndexOf(symbol, StringComparison.Ordinal);

    /// <summary>
    /// Resets Symbol to a space when Chars no longer holds it, which raises SymbolChanged, then
    /// scrolls.
    /// </summary>
    public void CheckSymbol()
    {
        if (!Contains(Symbol))
        {
            Symbol = ' ';
        }

        ScrollSymbolIntoView();
    }

    protected const int cellwidth = 30;
    protected const int cellheight = 32;

    protected virtual void PaintSymbols(PaintEventArgs e) => Painter.BufferedPaintWithDefaultContext(e.Graphics, ClientRectangle, (graphics, bounds) => PaintSymbolsCore(graphics));

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        // In design mode only the base painting runs.
        if (IDE.DesignMode)
        {
            return;
        }

        PaintSymbols(e);
    }

    protected override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);

        // SymbolChanged is raised again each time focus returns, even if Symbol is unchanged; the
        // repaint shows the focus state.
        NotifySymbolChanged();

        Invalidate();
    }

    protected override void OnLostFocus(EventArgs e)
    {
        base.OnLostFocus(e);

        Invalidate();
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        CalcPanelSize();
        Invalidate();
    }

    /// <summary>
    /// Selectable lets the panel take focus and keyboard input; the other styles give flicker-free
    /// custom painting.
    /// </summary>
    public SymbolPanel()
        : base()
    {
        SetStyle(ControlStyles.UserPaint, true);
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.DoubleBuffer, true);
        SetStyle(ControlStyles.Selectable, true);
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // The symbol font is released only on an explicit dispose.
        if (disposing)
        {
            if (symbolfont != null)
            {
                symbolfont.Dispose();
                symbolfont = null;
            }
        }
    }

    #endregion Control Overrides

    #region Painter Methods

    /// <summary>
    /// Set on each mouse hit from GetSelectedFontName; the base hook always returns an empty
    /// string.
    /// </summary>
    protected internal string SelectedFontName { get; set; }

    protected virtual string GetSelectedFontName(int index) => string.Empty;

    #endregion Painter Methods

    #region Action Methods

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);

        var cellWidth = cellwidth;
        var cellHeight = cellheight;

        // The scroll offset is negative, so subtracting it maps to content coordinates. Example: Y
        // 40 with offset -64 gives 104/32 = row 3, and X 70 gives column 2; with 8 columns that is
        // index 26.
        var row = (e.Y - AutoScrollPosition.Y) / cellHeight;
        var col = e.X / cellWidth;

        var index = (row * ColCount) + col;

        // The column check rejects clicks in the leftover strip on the right; the index check
        // rejects blank cells past the end.
        if (col < ColCount && index < Chars.Length)
        {
            // Set before Symbol so SymbolChanged handlers already see the font name of the clicked
            // cell.
            SelectedFontName = GetSelectedFontName(index);

            Symbol = Chars[index];

            // Every click sets Symbol; only a double click also raises the selected notification.
            if (e.Clicks > 1)
            {
                NotifySymbolSelected();
            }
        }
    }

    #endregion Action Methods

    #region Native painting.

    private static bool DrawThemed => Theme.ThemesEnabled;

    private void WMNCPaint(ref Message m)
    {
        //http://support.microsoft.com/kb/828973
        var rect = new RECT();
        user32.GetWindowRect(Handle, ref rect);
        // Turns the screen rectangle into a zero-origin one of the same size. Example: Left 100,
        // Right 300 becomes 0 to 200.
        rect.Right -= rect.Left;
        rect.Bottom -= rect.Top;
        rect.Top = rect.Left = 0;

        var hdc = user32.GetWindowDC(Handle);

        var rect2 = rect;
        rect2.Inflate(-2, -2);

        // Clipping out the inner area inset by 2 pixels limits drawing to the border ring,
        // matching the 2 pixels removed in WMNCCalcSize.
        gdi32.ExcludeClipRect(hdc, rect2.Left, rect2.Top, rect2.Right, rect2.Bottom);

        var crect = (Rectangle)rect;

        // With themes, the edit-box border for the enabled or disabled state is drawn over the
        // parent's background; without them, a CadetBlue rectangle on white is drawn.
        if (DrawThemed)
        {
            var details = Theme.GetElementDetails(Enabled ? ThemedEdit.EditTextNormal : ThemedEdit.EditTextDisabled);

            var borderRect = (RECT)Bounds;

            Theme.DrawParentBackground(Handle, hdc, details, true, ref borderRect);

            Theme.DrawElement(hdc, details, crect, crect);
        }
        else
        {
            gdi32.DrawRectangle(hdc, crect, Pens.CadetBlue, Color.White);
        }

        // The window DC from GetWindowDC is released here, once per paint.
        user32.ReleaseDC(Handle, hdc);
        m.Result = IntPtr.Zero;
    }

    private static void WMNCCalcSize(ref Message m)
    {
        // With FALSE, lParam is a single RECT; with TRUE, it is NCCALCSIZE_PARAMS whose first
        // rectangle is the proposed client area. Both are shrunk by 2 pixels on each side and
        // written back.
        if (m.WParam == user32.FALSE)
        {
            var r = (RECT)m.GetLParam(typeof(RECT));
            r.Inflate(-2, -2);
            Marshal.StructureToPtr(r, m.LParam, false);
        }
        else if (m.WParam == user32.TRUE)
        {
            var r = (NCCALCSIZE_PARAMS)m.GetLParam(typeof(NCCALCSIZE_PARAMS));
            r.rgrc0.Inflate(-2, -2);
            Marshal.StructureToPtr(r, m.LParam, false);
        }

        m.Result = IntPtr.Zero;
    }

    protected override CreateParams CreateParams
    {
        get
        {
            var cp = base.CreateParams;
            // The client edge is cleared only when set, so the XOR always removes it and never
            // adds it; the border comes from WMNCPaint instead.
            if ((cp.ExStyle & (int)ExtendedWindowStyles.WS_EX_CLIENTEDGE) > 0)
            {
                cp.ExStyle ^= (int)ExtendedWindowStyles.WS_EX_CLIENTEDGE;
            }

            return cp;
        }
    }

    protected override void WndProc(ref Message m)
    {
        // The default handling runs first, so the custom border painting and client-size changes
        // are applied after it.
        base.WndProc(ref m);
        switch (m.Msg)
        {
            case (int)Messages.WM_NCPAINT:
                WMNCPaint(ref m);
                break;
            case (int)Messages.WM_NCCALCSIZE:
                WMNCCalcSize(ref m);
                break;
            case (int)Messages.WM_THEMECHANGED:
                UpdateStyles();
                break;
            // Cells are offset by the scroll position, so every scroll needs a full repaint.
            case (int)Messages.WM_VSCROLL:
                Invalidate();
                break;
        }
    }

    #endregion Native painting.

    #region Painting Methods

    private void PaintSymbolsCore(Graphics graphics)
    {
        graphics.FillRectangle(Brushes.White, ClientRectangle);

        var colCount = ColCount;

        using (var sf = new StringFormat(StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap))
        {
            sf.LineAlignment = StringAlignment.Center;
            sf.Alignment = StringAlignment.Center;
            // Painting covers only the visible rows plus up to two more, to include partly visible
            // ones.
            int endRow = TopRow + VisibleRowCount + 1;
            for (var row = TopRow; row <= endRow; row++)
            {
                for (var col = 0; col < colCount; col++)
                {
                    var index = (row * colCount) + col;
                    var cellRect = new RectangleF(col * cellwidth, row * cellheight, cellwidth, cellheight);

                    var symbol = ' ';
                    if (index < Chars.Length)
                    {
                        symbol = Chars[index];
                    }

                    // Cell rectangles are computed in content coordinates and then shifted by the
                    // scroll offset.
                    cellRect.Offset(0, AutoScrollPosition.Y);

                    if (symbol == this.symbol)
                    {
                        // The index check stops blank cells past the end of Chars from being
                        // highlighted while Symbol is the default space; every cell holding the
                        // current symbol is highlighted.
                        if (index < Chars.Length && Selected)
                        {
                            var itemState = DrawItemState.Selected;
                            if (Focused)
                            {
                                itemState |= DrawItemState.Focus;
                            }

                            var buttonBounds = Rectangle.Round(cellRect);
                            buttonBounds.Offset(1, 1);
                            buttonBounds.Width -= 1;
                            buttonBounds.Height -= 1;

                            Painter.DrawToolButton(graphics, buttonBounds, null, Color.White, itemState, ToolButtonGroup.None, false);
                        }
                    }

                    if (symbol != ' ')
                    {
                        // SymbolFont is used without a null check, so it must be assigned before
                        // Chars holds any non-space character.
                        SymbolFont.DrawString(graphics, symbol.ToString(), Color.Black, cellRect, sf);
                    }

                    // Each cell draws its right and bottom edges, building the grid lines.
                    graphics.DrawLines(Pens.Black, [new PointF(cellRect.Right, cellRect.Top), new PointF(cellRect.Right, cellRect.Bottom), new PointF(cellRect.Left, cellRect.Bottom)]);
                }
            }
        }
    }

    #endregion Painting Methods
}
