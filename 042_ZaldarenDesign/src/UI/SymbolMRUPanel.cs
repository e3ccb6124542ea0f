/*
 * A single-row strip of recently used symbols built on SymbolPanel. It keeps (symbol, font) pairs
 * newest first, capped at 35, and copies their characters into Chars so that the base class's
 * keyboard, mouse and index handling work on matching positions. A click stores the font of the
 * hit entry in SelectedFontName, and painting uses it to highlight the right cell when one
 * character appears with several fonts. A double click raises SymbolMRUSelected with the pair's
 * font. Each cell is drawn in its own entry's font, and the constructor loads ten defaults.
 */
#pragma warning disable SA1200 // Using directives should be placed correctly
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Text;
#pragma warning restore SA1200 // Using directives should be placed correctly

namespace Zaldaren.Design.UI;

[ToolboxItem(false)]
public sealed class SymbolMRUPanel : SymbolPanel
{
    /// <summary>
    /// Position i here matches position i in Chars; entry 0 is the newest.
    /// </summary>
    private readonly List<SymbolMRU> symbols = new List<SymbolMRU>();

    public List<SymbolMRU> Symbols => symbols;

    protected override void NotifySymbolSelected()
    {
        // Index is the first position of Symbol in Chars, which mirrors this list, so it picks the
        // matching entry.
        var symbol = symbols[Index];
        OnSymbolMRUSelected(new SymbolMRUEventArgs(symbol.Symbol, symbol.FontName));
    }

    public event SymbolMRUEventHandler SymbolMRUSelected;

    private void OnSymbolMRUSelected(SymbolMRUEventArgs e) => SymbolMRUSelected?.Invoke(this, e);

    #region Constants

    /// <summary>
    /// The list never keeps more than this many entries after Add.
    /// </summary>
    private const int MaxSymbolCount = 35;

    #endregion Constants

    /// <summary>
    /// Removing an equal pair first moves a reused symbol to the front instead of duplicating it;
    /// the same character with a different font is a separate entry.
    /// </summary>
    public void Add(char symbol, string fontName)
    {
        var symbolMRU = new SymbolMRU(symbol, fontName);

        if (symbols.Contains(symbolMRU))
        {
            symbols.Remove(symbolMRU);
        }

        symbols.Insert(0, symbolMRU);

        // This is negative while under the cap but only used when over it. Example: 36 entries
        // give 1, and RemoveRange(35,1) drops the oldest.
        int length = symbols.Count - MaxSymbolCount;

        if (symbols.Count > MaxSymbolCount)
        {
            symbols.RemoveRange(MaxSymbolCount, length);
        }

        // Assigning Chars through the base setter recalculates the scroll size, the scroll
        // position, the repaint and Index.
        Chars = string.Concat(symbols.Select(symbolMru => symbolMru.Symbol));
    }

    /// <summary>
    /// Each Add inserts at the front, so the final order is reversed: the no-break space is entry 0
    /// and the em dash is last.
    /// </summary>
    public void LoadDefaults()
    {
        symbols.Clear();

        Add('—', "Tahoma");
        Add('”', "Tahoma");
        Add('“', "Tahoma");
        Add('€', "Tahoma");
        Add('¥', "Tahoma");
        Add('£', "Tahoma");
        Add('™', "Tahoma");
        Add('®', "Tahoma");
        Add('©', "Tahoma");
        Add('\u00A0', "Tahoma");
    }

    /// <summary>
    /// Indexes past the list fall back to the base, which returns an empty string.
    /// </summary>
    protected override string GetSelectedFontName(int index)
    {
        if (index < symbols.Count)
        {
            return symbols[index].FontName;
        }

        return base.GetSelectedFontName(index);
    }

    public SymbolMRUPanel()
        : base()
            => LoadDefaults();

    /// <summary>
    /// Paints through the buffered painter with this class's own single-row painting instead of the
    /// base grid.
    /// </summary>
    protected override void PaintSymbols(PaintEventArgs e)
    {
        Painter.BufferedPaintWithDefaultContext(e.Graphics, ClientRectangle,
            (graphics, bounds) => PaintSymbolsCore(graphics));
    }

    /// <summary>
    /// Left empty so no vertical scroll range is set for the single row.
    /// </summary>
    protected override void CalcPanelSize()
    {
    }

    protected override void ScrollSymbolIntoView()
    {
        // No need to scroll into view for an MRU panel.  In fact that only causes problems since the MRU control is always focused.
    }

    /// <summary>
    /// The outer loop runs once for row 0. Cells are 30 pixels wide and span the full client
    /// height; ColCount still comes from the base (width / 30), and cells past the list are drawn
    /// blank.
    /// </summary>
    private void PaintSymbolsCore(Graphics graphics)
    {
        var clientRect = ClientRectangle;
        graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
        graphics.FillRectangle(Brushes.White, clientRect);
        var cellHeight = ClientSize.Height;
        var colCount = ColCount;

        using (var sf = new StringFormat(StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap))
        {
            sf.LineAlignment = StringAlignment.Center;
            sf.Alignment = StringAlignment.Center;
            for (var row = 0; row <= 0; row++)
            {
                for (var col = 0; col < colCount; col++)
                {
                    var index = row * colCount + col;
                    var cellRect = new RectangleF(col * 30, row * cellHeight, 30, cellHeight);

                    var symbol = ' ';
                    var symbolFont = string.Empty;
                    if (index < symbols.Count)
                    {
                        symbol = symbols[index].Symbol;
                        symbolFont = symbols[index].FontName;
                    }

                    cellRect.Offset(0, AutoScrollPosition.Y);

                    // Highlighting needs both the same character and a matching font (or no font),
                    // so the same character stored under another font stays unhighlighted.
                    if (symbol == Symbol)
                    {
                        if ((string.IsNullOrEmpty(symbolFont)) || (symbolFont == SelectedFontName))
                        {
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
                    }

                    if (symbol != ' ')
                    {
                        var fontName = Font.Name;
                        if (index >= 0 && index < symbols.Count)
                        {
                            fontName = symbols[index].FontName;
                        }

                        GdiFont symbolGdiFont = null;
                        try
                        {
                            // If creating the entry's font throws, 18-point Arial is used instead;
                            // the finally block disposes whichever font was created.
                            try
                            {
                                symbolGdiFont = Fonts.CreateDefaultFont(fontName, 18);
                            }
                            catch
                            {
                                symbolGdiFont = new GdiFont("Arial", 18);
                            }

                            symbolGdiFont.DrawString(graphics, symbol.ToString(), Color.Black, cellRect, sf);
                        }
                        finally
                        {
                            symbolGdiFont?.Dispose();
                        }
                    }

                    // Only the right-hand divider is drawn, with no bottom line, unlike the base
                    // grid.
                    graphics.DrawLines(Pens.Black, [new PointF(cellRect.Right, cellRect.Top), new PointF(cellRect.Right, cellRect.Bottom)]);
                }
            }
        }
    }
}
