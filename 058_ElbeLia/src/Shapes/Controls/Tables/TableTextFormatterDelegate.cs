/*
 * Wraps a text formatter so the table's cell editor can use it, forwarding most members and events
 * unchanged. The wrapped object must also be the table objects provider, font mapper, history data
 * and serializable object, since those members are reached by casting it. SetContextForCell
 * selects a cell and derives its bounds from the region provider. While a cell is selected,
 * LayoutBounds changes resize its height and per-cell properties use its style, and NotifyEdited
 * clears the selection.
 */
namespace ElbeLia.Shapes.Controls.Tables;

using Collections = Zaldaren.Collections;
using Drawing = Zaldaren.Drawing;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing.Text;
using Zaldaren.Undo;
using System;
using System.Drawing;
using System.Linq;

using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Enums;
using ElbeLia.Shapes.Controls.Tables.Model;
using Zaldaren.Translation;

internal sealed class TableTextFormatterDelegate : ITableTextFormatterDelegate
{
    private readonly ITextFormatter textFormatterImpl;
    private readonly string defaultEmptyCellText;
    /// <summary>
    /// Null means no cell is being edited. It is kept as a location and resolved through the table
    /// on each access.
    /// </summary>
    private TableCellLocation? cellBeingEditedLocation;
    private Rectangle layoutBounds;
    /// <summary>
    /// Cell size captured by SetContextForCell; the edited cell never gets shorter than this height
    /// while typing.
    /// </summary>
    private SizeF originalCellSize;

    public TableTextFormatterDelegate(ITextFormatter textFormatter)
    {
        this.textFormatterImpl = textFormatter;
        // The state of a reader built with no input is taken once and used as the edit text for
        // empty cells.
        using var reader = new TextReader(null, (string)null);
        this.defaultEmptyCellText = reader.Document.State;
    }

    #region ITextFormatter Delegation

    /// <summary>
    /// Handlers attach to the wrapped formatter itself, so events are raised by that object and not
    /// by this wrapper.
    /// </summary>
    public event AppearanceChangeEventHandler AppearanceChanged
    {
        add => this.textFormatterImpl.AppearanceChanged += value;
        remove => this.textFormatterImpl.AppearanceChanged -= value;
    }

    /// <inheritdoc />
    public bool ScrollOnOverflowForLanguage(ILanguage language) => this.textFormatterImpl.ScrollOnOverflowForLanguage(language);

    public event AppearanceChangeEventHandler AppearanceChanging
    {
        add => this.textFormatterImpl.AppearanceChanging += value;
        remove => this.textFormatterImpl.AppearanceChanging -= value;
    }

    public event EventHandler EditingContextStateChanging
    {
        add => this.textFormatterImpl.EditingContextStateChanging += value;
        remove => this.textFormatterImpl.EditingContextStateChanging -= value;
    }

    public event EventHandler LocationChanged
    {
        add => this.textFormatterImpl.LocationChanged += value;
        remove => this.textFormatterImpl.LocationChanged -= value;
    }

    public event EventHandler Painted
    {
        add => this.textFormatterImpl.Painted += value;
        remove => this.textFormatterImpl.Painted -= value;
    }

    public event EventHandler TextChanged
    {
        add => this.textFormatterImpl.TextChanged += value;
        remove => this.textFormatterImpl.TextChanged -= value;
    }

    public IAppearance Appearance => this.textFormatterImpl.Appearance;

    public Autofit Autofit => this.textFormatterImpl.Autofit;

    public bool ScrollOnOverflow => this.textFormatterImpl.ScrollOnOverflow;

    public bool CanFormatText => this.textFormatterImpl.CanFormatText;

    public ThemeColorScheme ColorScheme => this.textFormatterImpl.ColorScheme;

    public float DocumentScaleFactor => this.textFormatterImpl.DocumentScaleFactor;

    public IUndoManager UndoManager => this.textFormatterImpl.UndoManager;

    public ShapeLayer Layer => this.textFormatterImpl.Layer;

    public Size MinimumSize => this.textFormatterImpl.MinimumSize;

    public IShape Parent => this.textFormatterImpl.Parent;

    public IShapeCollection Shapes => this.textFormatterImpl.Shapes;

    public ISlideBase Slide => this.textFormatterImpl.Slide;

    public bool SpellCheck => this.textFormatterImpl.SpellCheck;

    public Drawing.Theme.IThemeColors ThemeColors => this.textFormatterImpl.ThemeColors;

    public CapitalizationType DefaultCapitalizationType { get => this.textFormatterImpl.DefaultCapitalizationType; set => this.textFormatterImpl.DefaultCapitalizationType = value; }

    public ITextStyleRef DefaultTextStyle { get => this.textFormatterImpl.DefaultTextStyle; set => this.textFormatterImpl.DefaultTextStyle = value; }

    public float DefaultFirstLineMargin { get => this.textFormatterImpl.DefaultFirstLineMargin; set => this.textFormatterImpl.DefaultFirstLineMargin = value; }

    public GdiFont DefaultFont { get => this.textFormatterImpl.DefaultFont; set => this.textFormatterImpl.DefaultFont = value; }

    public string DefaultFontName { get => this.textFormatterImpl.DefaultFontName; set => this.textFormatterImpl.DefaultFontName = value; }

    public ThemeColor DefaultForeColor { get => this.textFormatterImpl.DefaultForeColor; set => this.textFormatterImpl.DefaultForeColor = value; }

    public HorizontalAlign DefaultHorizontalAlign { get => this.textFormatterImpl.DefaultHorizontalAlign; set => this.textFormatterImpl.DefaultHorizontalAlign = value; }

    public float DefaultLeadingMargin { get => this.textFormatterImpl.DefaultLeadingMargin; set => this.textFormatterImpl.DefaultLeadingMargin = value; }

    public float DefaultLineSpacing { get => this.textFormatterImpl.DefaultLineSpacing; set => this.textFormatterImpl.DefaultLineSpacing = value; }

    public LineSpacingRule DefaultLineSpacingRule { get => this.textFormatterImpl.DefaultLineSpacingRule; set => this.textFormatterImpl.DefaultLineSpacingRule = value; }

    public float DefaultSpacingAfter { get => this.textFormatterImpl.DefaultSpacingAfter; set => this.textFormatterImpl.DefaultSpacingAfter = value; }

    public float DefaultSpacingBefore { get => this.textFormatterImpl.DefaultSpacingBefore; set => this.textFormatterImpl.DefaultSpacingBefore = value; }

    public TextDirection DefaultTextDirection { get => this.textFormatterImpl.DefaultTextDirection; set => this.textFormatterImpl.DefaultTextDirection = value; }

    public bool DefaultTextShadow { get => this.textFormatterImpl.DefaultTextShadow; set => this.textFormatterImpl.DefaultTextShadow = value; }

    public VerticalAlign DefaultVerticalAlign { get => this.textFormatterImpl.DefaultVerticalAlign; set => this.textFormatterImpl.DefaultVerticalAlign = value; }

    public bool IsEditing { get => this.textFormatterImpl.IsEditing; set => this.textFormatterImpl.IsEditing = value; }

    public bool HideText { get => this.textFormatterImpl.HideText; set => this.textFormatterImpl.HideText = value; }

    public HorizontalAlign HorizontalAlign { get => this.textFormatterImpl.HorizontalAlign; set => this.textFormatterImpl.HorizontalAlign = value; }

    public RectangleF Location { get => this.textFormatterImpl.Location; set => this.textFormatterImpl.Location = value; }

    public Collections.Generic.IThreadSafeList Owner { get => this.textFormatterImpl.Owner; set => this.textFormatterImpl.Owner = value; }

    public float Rotation { get => this.textFormatterImpl.Rotation; set => this.textFormatterImpl.Rotation = value; }

    public bool WrapText { get => this.textFormatterImpl.WrapText; set => this.textFormatterImpl.WrapText = value; }

    /// <summary>
    /// Looks the cell up again on every access, so it follows the table's current contents at that
    /// location.
    /// </summary>
    public ITableCell? CellBeingEdited => this.cellBeingEditedLocation.HasValue ? this.Table.ElementAt(this.cellBeingEditedLocation.Value) : null;

    public RectangleF CellBounds { get; private set; }

    /// <summary>
    /// Drawing always shrinks the text to the cell, whatever Autofit the wrapped formatter reports.
    /// </summary>
    public Autofit DrawAutofit => Autofit.Shrink;

    public string EditText
    {
        get
        {
            var text = this.TableShape.EditText;
            // An empty or null table text yields the captured default instead.
            return string.IsNullOrEmpty(text) ? this.defaultEmptyCellText : text;
        }
    }

    public Rectangle LayoutBounds
    {
        get => this.layoutBounds;
        set
        {
            if (this.layoutBounds == value)
            {
                return;
            }

            // Without a cell the value is only stored. NotifyEdited relies on this to reset the
            // bounds without resizing anything.
            if (this.CellBeingEdited == null)
            {
                this.layoutBounds = value;
                return;
            }

            this.layoutBounds = value;
            // Layout size plus the cell's margins gives the cell size. The whole size is used only
            // when its height exceeds the original, otherwise the original size is restored. With
            // an original height of 40 and top and bottom margins of 5, a layout height of 50
            // gives 60, while 20 gives 30 and falls back to 40.
            var newCellsize = this.GetCellSizeFromFromLayoutBounds(this.layoutBounds);
            newCellsize = originalCellSize.Height < newCellsize.Height ? newCellsize : originalCellSize;
            // The table and CellBounds are changed only when the height really differs. Width
            // changes alone do not resize the cell.
            if (this.Table.GetCellSize(this.Table.IndexOf(this.CellBeingEdited)).Height != newCellsize.Height)
            {
                this.TableShape.AdjustCellSizeForEditor(this.CellBeingEdited, newCellsize.Height);
                this.CellBounds = new RectangleF(this.CellBounds.Location, newCellsize);
            }
        }
    }

    /// <summary>
    /// Set to the layout bounds computed when the cell context is established.
    /// </summary>
    public Rectangle MinimumLayoutBounds { get; private set; }

    /// <summary>
    /// Always empty; assignments are ignored.
    /// </summary>
    public string PlainText { get => string.Empty; set { } }

    /// <summary>
    /// With a cell being edited the value comes from that cell's style. Otherwise it is read from
    /// the wrapped formatter, and the setter does nothing.
    /// </summary>
    public TextDirection TextDirection { get => this.CellBeingEdited?.Style.TextDirection ?? this.textFormatterImpl.TextDirection; set { if (this.CellBeingEdited != null) { this.CellBeingEdited.Style.TextDirection = value; } } }

    /// <summary>
    /// Same fallback as TextDirection, but read from the cell itself instead of its style.
    /// </summary>
    public bool TextShadow { get => this.CellBeingEdited?.TextShadow ?? this.textFormatterImpl.TextShadow; set { if (this.CellBeingEdited != null) { this.CellBeingEdited.TextShadow = value; } } }

    /// <summary>
    /// Same fallback and no-op setter as TextDirection, applied to vertical alignment.
    /// </summary>
    public VerticalAlign VerticalAlign { get => this.CellBeingEdited?.Style.VerticalAlign ?? this.textFormatterImpl.VerticalAlign; set { if (this.CellBeingEdited != null) { this.CellBeingEdited.Style.VerticalAlign = value; } } }
    #endregion

    private ITable Table => this.TableObjectsProvider.Table;
    /// <summary>
    /// The cast throws if the wrapped formatter is not a table objects provider. Table, TableShape
    /// and the region provider all depend on it.
    /// </summary>
    private ITableObjectsProvider TableObjectsProvider => (ITableObjectsProvider)this.textFormatterImpl;
    private Region.ITableRegionProvider TableRegionProvider => this.TableObjectsProvider.TableRegionProvider;
    private ITableShape TableShape => this.TableObjectsProvider.TableShape;

    public void ApplyDefaultsToPlaceholder(ITextControl control)
    {
        textFormatterImpl.ApplyDefaultsToPlaceholder(control);
    }

    public ITextRange GetRangeToFormat(ITextReader textControl)
    {
        return textFormatterImpl.GetRangeToFormat(textControl);
    }

    public float GetDefaultFontSize()
    {
        return textFormatterImpl.GetDefaultFontSize();
    }

    public IMargins GetMargins(RectangleF bounds)
    {
        return textFormatterImpl.GetMargins(bounds);
    }

    /// <summary>
    /// Serialization is handed to the wrapped formatter, which must implement ISerializable.
    /// </summary>
    public void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
    {
        ((System.Runtime.Serialization.ISerializable)textFormatterImpl).GetObjectData(info, context);
    }
    
    public IMargins GetTextMargins()
    {
        return textFormatterImpl.GetTextMargins();
    }

    public void MakeDirty(bool visualChange)
    {
        textFormatterImpl.MakeDirty(visualChange);
    }

    /// <summary>
    /// Both font-mapping methods cast the wrapped formatter to ITextFontMapper.
    /// </summary>
    public string MapFontNameToPlaceholder(string fontName)
    {
        return ((ITextFontMapper)this.textFormatterImpl).MapFontNameToPlaceholder(fontName);
    }

    public string MapPlaceholderToFontName(string fontName, bool includeThemeFontSuffix = false)
    {
        return ((ITextFontMapper)this.textFormatterImpl).MapPlaceholderToFontName(fontName, includeThemeFontSuffix);
    }

    /// <summary>
    /// The location is cleared before LayoutBounds is reset, so the setter takes its no-cell path
    /// and leaves the table's cell sizes alone.
    /// </summary>
    public void NotifyEdited()
    {
        textFormatterImpl.NotifyEdited();
        this.cellBeingEditedLocation = null;
        this.CellBounds = RectangleF.Empty;
        this.LayoutBounds = Rectangle.Empty;
    }

    public void NotifyEditing()
    {
        textFormatterImpl.NotifyEditing();
    }

    /// <summary>
    /// Undo state is saved and restored by the wrapped formatter through IHistoryData.
    /// </summary>
    public void Restore(IHistoryState state)
    {
        ((IHistoryData)textFormatterImpl).Restore(state);
    }

    public IHistoryState Save()
    {
        return ((IHistoryData)textFormatterImpl).Save();
    }

    public void Select(ulong reason)
    {
        textFormatterImpl.Select(reason);
    }

    /// <summary>
    /// Resolves the cell to its location, then follows the same path as the location overload.
    /// </summary>
    public void SetContextForCell(ITableCell tableCell) => this.SetContextForCell(this.Table.IndexOf(tableCell));

    public void SetContextForCell(TableCellLocation tableCellLocation)
    {
        // Must be set first, because the CellBeingEdited lookup below depends on it.
        this.cellBeingEditedLocation = tableCellLocation;
        // Needs the TableCellRegion for this location. First throws when regions have not been
        // built or the location belongs to a merged continuation cell.
        var bounds = this.TableRegionProvider.TableRegions.Where(region => region is Region.TableCellRegion)
            .Cast<Region.TableCellRegion>().Where(region => region.TableCellLocation == tableCellLocation).First().Region;
        // Moves the rectangle from table coordinates by this formatter's Location, so CellBounds
        // and the layout share the editor's coordinates.
        bounds.Offset(this.Location.Location);
        this.originalCellSize = bounds.Size;
        this.CellBounds = bounds;
        // Writes the field directly, bypassing the setter so that entering a cell never resizes
        // it.
        this.layoutBounds = TextBoxBase.CalculateLayoutBounds(bounds, Margins.Empty, this.CellBeingEdited!.Style.Margins);
        this.MinimumLayoutBounds = layoutBounds;
    }

    /// <summary>
    /// Reverses the margin inset: layout width plus left and right margins, and layout height plus
    /// top and bottom margins.
    /// </summary>
    private SizeF GetCellSizeFromFromLayoutBounds(Rectangle bounds)
    {
        return new SizeF(bounds.Width + this.CellBeingEdited!.Style.Margins.Left + this.CellBeingEdited.Style.Margins.Right,
            bounds.Height + this.CellBeingEdited.Style.Margins.Top + this.CellBeingEdited.Style.Margins.Bottom);
    }

    /// <summary>
    /// Writes only when a cell is being edited; a null text is stored as empty. The table shape is
    /// notified after every write.
    /// </summary>
    public void SetEditText(string text, Color? defaultForeColor = null, Drawing.Theme.IThemeColors? themeColors = null, ThemeColorScheme colorScheme = ThemeColorScheme.Default)
    {
        if (this.CellBeingEdited != null)
        {
            ((ITextObject)this.CellBeingEdited).Text = text ?? string.Empty;
            this.TableShape.NotifyTableCellTextChanged();
        }
    }

    public void SetPlaceholder(IPlaceholder placeHolder)
    {
        textFormatterImpl.SetPlaceholder(placeHolder);
    }
}
