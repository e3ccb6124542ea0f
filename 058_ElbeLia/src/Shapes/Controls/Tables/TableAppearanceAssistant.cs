namespace ElbeLia.Shapes.Controls.Tables;

using System;
using System.Drawing;

using Zaldaren.Design;
using Zaldaren.Drawing.Theme;

/// <summary>
/// Turns a table quick style into drawing colours and lazily creates brushes. It owns every brush
/// and pen it creates and frees them in Dispose.
/// </summary>
internal sealed class TableAppearanceAssistant : IDisposable
{
    private SolidBrush? bandedRowFillBrush;

    private SolidBrush? headerRowFillBrush;

    private Pen? horizontalCellBorderPen;

    private Pen? horizontalTableBorderPen;

    private SolidBrush? rowFillBrush;

    private Pen? verticalCellBorderPen;

    private Pen? verticalTableBorderPen;

    private readonly Color bandedRowFillColor;

    private readonly Color defaultFillColor;

    private readonly Color headerRowColor;

    private readonly Color rowFillColor;

    /// <summary>
    /// Gets the banded row fill brush.
    /// </summary>
    /// <remarks>
    ///   <para>
    ///     This member supports the <see cref="TableAppearanceAssistant"/> infrastructure, and is
    ///     not intended for use in application code.
    ///   </para>
    /// </remarks>
    public SolidBrush BandedRowFillBrush
    {
        get
        {
            // Created on first use and kept until Dispose. Callers must not dispose the brush
            // themselves.
            return bandedRowFillBrush ??= new(bandedRowFillColor);
        }
    }

    /// <summary>
    /// Gets the banded row fill theme color.
    /// </summary>
    /// <remarks>
    ///   <para>
    ///     This member supports the <see cref="TableAppearanceAssistant"/> infrastructure, and is
    ///     not intended for use in application code.
    ///   </para>
    /// </remarks>
    public ThemeColor BandedRowFillThemeColor { get; }

    /// <summary>
    /// Gets the header row fill brush.
    /// </summary>
    /// <remarks>
    ///   <para>
    ///     This member supports the <see cref="TableAppearanceAssistant"/> infrastructure, and is
    ///     not intended for use in application code.
    ///   </para>
    /// </remarks>
    public SolidBrush HeaderRowFillBrush
    {
        get
        {
            return headerRowFillBrush ??= new(headerRowColor);
        }
    }

    /// <summary>
    /// Gets the header row theme color.
    /// </summary>
    /// <remarks>
    ///   <para>
    ///     This member supports the <see cref="TableAppearanceAssistant"/> infrastructure, and is
    ///     not intended for use in application code.
    ///   </para>
    /// </remarks>
    public ThemeColor HeaderRowThemeColor { get; }

    /// <summary>
    /// Gets the row fill brush.
    /// </summary>
    /// <remarks>
    ///   <para>
    ///     This member supports the <see cref="TableAppearanceAssistant"/> infrastructure, and is
    ///     not intended for use in application code.
    ///   </para>
    /// </remarks>
    public SolidBrush RowFillBrush
    {
        get
        {
            return rowFillBrush ??= new(rowFillColor);
        }
    }

    /// <summary>
    /// Gets the row fill theme color.
    /// </summary>
    /// <remarks>
    ///   <para>
    ///     This member supports the <see cref="TableAppearanceAssistant"/> infrastructure, and is
    ///     not intended for use in application code.
    ///   </para>
    /// </remarks>
    public ThemeColor RowFillThemeColor { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="TableAppearanceAssistant"/> class.
    /// </summary>
    /// <remarks>
    ///   <para>
    ///     This member supports the <see cref="TableAppearanceAssistant"/> infrastructure, and is
    ///     not intended for use in application code.
    ///   </para>
    /// </remarks>
    public TableAppearanceAssistant(TableQuickStyle? tableStyle, DrawingTheme drawingTheme)
    {
        // Color.Empty stands for no fill when there is no table style.
        defaultFillColor = Color.Empty;

        bandedRowFillColor = tableStyle?.BandedRowColor.ToColor(drawingTheme) ?? defaultFillColor;
        // The theme colour keeps the original style reference for saving or re-theming, while the
        // Color field is already resolved against drawingTheme.
        BandedRowFillThemeColor = tableStyle?.BandedRowColor ?? ThemeColor.Empty;

        headerRowColor = tableStyle?.HeaderColor.ToColor(drawingTheme) ?? defaultFillColor;
        HeaderRowThemeColor = tableStyle?.HeaderColor ?? ThemeColor.Empty;

        rowFillColor = tableStyle?.RowColor.ToColor(drawingTheme) ?? defaultFillColor;
        RowFillThemeColor = tableStyle?.RowColor ?? ThemeColor.Empty;
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    /// <remarks>
    ///   <para>
    ///     This member supports the <see cref="TableAppearanceAssistant"/> infrastructure, and is
    ///     not intended for use in application code.
    ///   </para>
    /// </remarks>
    public void Dispose()
    {
        // Fields are nulled after disposal, so a later getter call makes a new brush rather than
        // returning a disposed one. Calling Dispose more than once is harmless.
        bandedRowFillBrush?.Dispose();
        bandedRowFillBrush = null;

        headerRowFillBrush?.Dispose();
        headerRowFillBrush = null;

        horizontalCellBorderPen?.Dispose();
        horizontalCellBorderPen = null;

        horizontalTableBorderPen?.Dispose();
        horizontalTableBorderPen = null;

        rowFillBrush?.Dispose();
        rowFillBrush = null;

        verticalCellBorderPen?.Dispose();
        verticalCellBorderPen = null;

        verticalTableBorderPen?.Dispose();
        verticalTableBorderPen = null;
    }
}
