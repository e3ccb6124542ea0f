using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace Zaldaren.Windows.Forms.Metro;

/// <summary>
/// The Metro combo box: a flat box in the combo box colours with its arrow, the selected item
/// painted by <see cref="PaintDefaultItemCore"/>, and owner-drawn list items (headers, disabled
/// items, an optional description, an image) that report the highlighted item while the list is
/// open.
/// </summary>
public class MetroComboBox : ComboBox, IMetroComboBox
{
    private const int ArrowWidth = 20;

    /// <summary>The width of the arrow part at the right of the box.</summary>
    protected int ArrowContainerWidth { get; set; } = ArrowWidth;

    /// <summary>Where a derived box places its arrow glyph: the distance from the right edge.</summary>
    protected int ArrowRightOffset { get; set; }

    /// <summary>Where a derived box places its arrow glyph: the distance from the top edge.</summary>
    protected int ArrowTopOffset { get; set; }
    private const int ItemPadding = 6;

    private bool mouseIsOver;
    private int highlightIndex = -1;

    public MetroComboBox() : this(MetroTheme.ColorTable)
    {
    }

    public MetroComboBox(IComboBoxColors comboBoxColors)
    {
        ComboBoxColors = comboBoxColors ?? MetroTheme.ColorTable;
        SetStyle(ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
        DrawMode = DrawMode.OwnerDrawVariable;
        DropDownStyle = ComboBoxStyle.DropDownList;
        FlatStyle = FlatStyle.Flat;
        Font = CreateFont();
        TextOffset = ItemPadding;
    }

    protected IComboBoxColors ComboBoxColors { get; }

    protected IMetroColorTable ColorTable => MetroTheme.ColorTable;

    /// <summary>Where the text starts, from the left edge of the box and of each item.</summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int TextOffset { get; set; }

    /// <summary>Whether an ampersand in an item's text underlines the next letter.</summary>
    [DefaultValue(false)]
    public bool ShowMnemonic { get; set; }

    /// <summary>The grey text shown while nothing is selected.</summary>
    [DefaultValue(null)]
    public string PlaceholderText { get; set; }

    /// <summary>Whether the closed box shows the selected item's description instead of its text.</summary>
    [DefaultValue(false)]
    public bool UseItemDescriptionForText { get; set; }

    public int ItemCount => Items.Count;

    /// <summary>The widest the open list may grow to fit its items; 0 keeps it as wide as the box.</summary>
    [DefaultValue(0)]
    public int MaxDropDownWidth { get; set; }

    protected Color TextColor => Enabled ? ComboBoxColors.ComboBoxTextColor : ComboBoxColors.ComboBoxDisabledTextColor;

    protected virtual int EditBoxTopOffset => 3;

    public event EventHandler<HighlightIndexChangedArgs> HighlightIndexChanged;

    public void AddItem(IMetroComboBoxItem item) => Items.Add(item);

    /// <summary>Adds a plain text item (selectable, no value of its own).</summary>
    public void AddItem(string text) => AddItem(new MetroComboBoxItem(text, false));

    /// <summary>
    /// Adds the item under its group's header: the header (a group entry, not selectable) goes in
    /// first when the last header in the list is another one.
    /// </summary>
    public void Add(string header, IMetroComboBoxItem item)
    {
        var lastHeader = Items.OfType<IMetroComboBoxItem>().LastOrDefault(entry => entry.IsHeader);
        if (!string.IsNullOrEmpty(header) && lastHeader?.Description != header)
        {
            Items.Add(new MetroComboBoxItem(header, true));
        }

        Items.Add(item);
    }

    /// <summary>Fills the list with the values of <paramref name="enumType"/> (their descriptions as text).</summary>
    public void LoadEnum(Type enumType) => LoadEnum(enumType, Array.Empty<object>());

    /// <summary>Fills the list with the values of <paramref name="enumType"/> but the excluded ones.</summary>
    public void LoadEnum(Type enumType, System.Collections.Generic.ICollection<object> excluded)
    {
        BeginUpdate();
        try
        {
            ClearItems();
            foreach (object value in Enum.GetValues(enumType))
                if (!excluded.Contains(value))
                    AddItem(new EnumItem(value));
        }
        finally
        {
            EndUpdate();
        }
    }

    /// <summary>
    /// The value of the selected item (an enum value for <see cref="LoadEnum"/>'s items, the
    /// object of a <see cref="MetroComboBoxItem"/>, else the item itself); setting it selects the
    /// item with that value, or nothing.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public object SelectedEnum
    {
        get => SelectedIndex < 0 ? null : ValueOf(Items[SelectedIndex]);
        set
        {
            int index = -1;
            for (int i = 0; i < Items.Count; i++)
            {
                if (Equals(ValueOf(Items[i]), value))
                {
                    index = i;
                    break;
                }
            }
            SelectedIndex = index;
        }
    }

    private static object ValueOf(object item) => item switch
    {
        EnumItem enumItem => enumItem.Value,
        MetroComboBoxItem metroItem => metroItem.Object,
        _ => item,
    };

    public virtual void ClearItems() => Items.Clear();

    protected virtual Font CreateFont() => new Font(MetroTheme.Fontname, MetroTheme.DefaultFontSize, FontStyle.Regular, GraphicsUnit.Pixel);

    /// <summary>The text the closed box shows.</summary>
    protected virtual string CalculateText()
    {
        if (SelectedIndex < 0)
            return PlaceholderText ?? string.Empty;
        object item = Items[SelectedIndex];
        if (UseItemDescriptionForText && item is IMetroComboBoxItem { Description: { } description })
            return description;
        return GetItemText(item);
    }

    /// <summary>The height of the open list; by default the items' heights up to <see cref="ComboBox.MaxDropDownItems"/>.</summary>
    protected virtual int CalcDropDownHeight()
    {
        int count = Math.Min(Items.Count, MaxDropDownItems);
        int height = 0;
        for (int i = 0; i < count; i++)
            height += GetItemHeight(i);
        return Math.Max(height + 2, ItemHeight);
    }

    public TextFormatFlags CreateTextFormatFlags(DrawItemState state) => CreateTextFormatFlags(state, ContentAlignment.MiddleLeft);

    public TextFormatFlags CreateTextFormatFlags(DrawItemState state, ContentAlignment alignment)
    {
        TextFormatFlags flags = MetroRenderer.CreateTextFormatFlags(this, alignment,
            new MetroRendererTextOptions { ShowEllipsis = true, UseMnemonic = ShowMnemonic, ShowKeyboardCues = (state & DrawItemState.NoAccelerator) == 0 });
        return flags;
    }

    protected virtual Color GetItemFillColor(DrawItemEventArgs e)
    {
        if (e.Index >= 0 && Items[e.Index] is IMetroComboBoxItem { IsHeader: true })
            return ComboBoxColors.ComboBoxDropDownHeaderBackgroundColor;
        return (e.State & DrawItemState.Selected) != 0 ? ComboBoxColors.ComboBoxItemHoverColor : ComboBoxColors.ComboBoxDropDownItemBackgroundColor;
    }

    protected virtual Color GetItemTextColor(DrawItemEventArgs e)
    {
        if (e.Index >= 0 && Items[e.Index] is IMetroComboBoxItem { IsEnabled: false })
            return ComboBoxColors.ComboBoxDisabledTextColor;
        return (e.State & DrawItemState.Selected) != 0 ? ComboBoxColors.ComboBoxSelectedTextColor : ComboBoxColors.ComboBoxTextColor;
    }

    protected virtual Color GetItemBorderColor(DrawItemEventArgs e) => GetItemFillColor(e);

    /// <summary>Fills an item's bounds with its fill color.</summary>
    protected void PaintItemBackGround(DrawItemEventArgs e)
    {
        using (var brush = new SolidBrush(GetItemFillColor(e)))
            e.Graphics.FillRectangle(brush, e.Bounds);
    }

    /// <summary>Where an item's description goes: the right part of the item.</summary>
    protected virtual Rectangle GetItemDescriptionRectangle(DrawItemEventArgs e)
    {
        Rectangle b = e.Bounds;
        return new Rectangle(b.Left + b.Width / 2, b.Top, b.Width / 2 - ItemPadding, b.Height);
    }

    protected virtual void PaintDescription(DrawItemEventArgs e)
    {
        if (e.Index >= 0 && Items[e.Index] is IMetroComboBoxItem { Description: { Length: > 0 } description })
            PaintText(e.Graphics, description, GetItemDescriptionRectangle(e), ComboBoxColors.ComboBoxDisabledTextColor, CreateTextFormatFlags(e.State, ContentAlignment.MiddleRight));
    }

    /// <summary>The description of the item being drawn, or an empty string.</summary>
    protected string GetItemDescription(DrawItemEventArgs e) =>
        e.Index >= 0 && Items[e.Index] is IMetroComboBoxItem item ? item.Description ?? string.Empty : string.Empty;

    /// <summary>Paints the closed box's content: the selected item's text.</summary>
    protected virtual void PaintDefaultItemCore(Graphics graphics, Rectangle bounds)
    {
        Color color = SelectedIndex < 0 ? ComboBoxColors.ComboBoxDisabledTextColor : TextColor;
        var textBounds = new Rectangle(bounds.Left + TextOffset, bounds.Top, Math.Max(0, bounds.Width - TextOffset), bounds.Height);
        PaintText(graphics, CalculateText(), textBounds, color, CreateTextFormatFlags(DrawItemState.None));
    }

    /// <summary>The room kept around a text when it is measured into a rectangle.</summary>
    protected int TextBorder { get; set; } = 2;

    /// <summary>Whether the mouse is over the arrow part of the box.</summary>
    protected bool MouseIsOverArrow =>
        mouseIsOver && PointToClient(Cursor.Position).X >= ClientSize.Width - ArrowContainerWidth;

    /// <summary>The closed box's text area: the client area left of the arrow, past the text offset.</summary>
    protected Rectangle TextRectangle =>
        new Rectangle(TextOffset, 0, Math.Max(0, ClientSize.Width - ArrowContainerWidth - TextOffset), ClientSize.Height);

    /// <summary>The item at the index as a combo box item; null when out of range or of another kind.</summary>
    protected IMetroComboBoxItem MetroItemAt(int index) =>
        index >= 0 && index < Items.Count ? Items[index] as IMetroComboBoxItem : null;

    /// <summary>Whether the drawn item is a group header (shown, not selectable).</summary>
    protected bool DrawItemAsHeader(DrawItemEventArgs e) => MetroItemAt(e.Index) is { IsHeader: true };

    protected virtual void PaintText(Graphics graphics) =>
        PaintDefaultItemCore(graphics, new Rectangle(0, 0, Math.Max(0, ClientSize.Width - ArrowContainerWidth), ClientSize.Height));

    protected void PaintText(Graphics graphics, string text, Rectangle bounds, Color color, TextFormatFlags flags) =>
        MetroRenderer.DrawText(graphics, text, Font, bounds, color, flags);

    protected virtual void PaintArrow(Graphics graphics, Rectangle bounds)
    {
        Color background = DroppedDown ? ComboBoxColors.ComboBoxArrowDownBackgroundColor
            : mouseIsOver ? ComboBoxColors.ComboBoxArrowHoverBackgroundColor : ComboBoxColors.ComboBoxArrowBackgroundColor;
        using (var brush = new SolidBrush(background))
            graphics.FillRectangle(brush, bounds);
        Color arrow = mouseIsOver || DroppedDown ? ComboBoxColors.ComboBoxArrowHoverColor : ComboBoxColors.ComboBoxArrowColor;
        MetroRenderer.DrawDropDownArrow(graphics, new Point(bounds.Left + (bounds.Width - 7) / 2, bounds.Top + (bounds.Height - 4) / 2), arrow, ArrowDirection.Down);
    }

    protected virtual void OnHighlightIndexChanged(HighlightIndexChangedArgs e) => HighlightIndexChanged?.Invoke(this, e);

    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics;
        Rectangle bounds = ClientRectangle;
        using (var brush = new SolidBrush(Enabled ? ComboBoxColors.ComboBoxBackgroundColor : ComboBoxColors.ComboBoxDisabledBackColor))
            g.FillRectangle(brush, bounds);
        PaintText(g);
        PaintArrow(g, new Rectangle(bounds.Right - ArrowContainerWidth, bounds.Top + 1, ArrowContainerWidth - 1, bounds.Height - 2));
        MetroRenderer.DrawControlBorder(g, bounds, mouseIsOver, Focused || DroppedDown);
    }

    protected override void OnMeasureItem(MeasureItemEventArgs e)
    {
        base.OnMeasureItem(e);
        if (e.Index >= 0 && e.Index < Items.Count && Items[e.Index] is IMetroComboBoxItem { ItemHeight: > 0 } item)
            e.ItemHeight = item.ItemHeight;
        else
            e.ItemHeight = Math.Max(ItemHeight, Font.Height + 6);
    }

    protected override void OnDrawItem(DrawItemEventArgs e)
    {
        base.OnDrawItem(e);
        if (e.Index < 0 || e.Index >= Items.Count)
            return;

        PaintItemBackGround(e);

        int left = e.Bounds.Left + TextOffset;
        if (Items[e.Index] is IMetroComboBoxItem { Image: { } image })
        {
            e.Graphics.DrawImage(image, new Rectangle(left, e.Bounds.Top + (e.Bounds.Height - image.Height) / 2, image.Width, image.Height));
            left += image.Width + ItemPadding;
        }

        var textBounds = new Rectangle(left, e.Bounds.Top, Math.Max(0, e.Bounds.Right - left), e.Bounds.Height);
        PaintText(e.Graphics, GetItemText(Items[e.Index]), textBounds, GetItemTextColor(e), CreateTextFormatFlags(e.State));
        PaintDescription(e);

        if ((e.State & DrawItemState.Selected) != 0 && DroppedDown && highlightIndex != e.Index)
        {
            highlightIndex = e.Index;
            OnHighlightIndexChanged(new HighlightIndexChangedArgs(this, e.Index));
        }
    }

    protected override void OnDropDown(EventArgs e)
    {
        DropDownHeight = CalcDropDownHeight();
        if (MaxDropDownWidth > 0)
        {
            var widest = Width;
            foreach (var item in Items)
                widest = Math.Max(widest, TextRenderer.MeasureText(GetItemText(item), Font).Width + TextOffset + SystemInformation.VerticalScrollBarWidth);
            DropDownWidth = Math.Min(widest, Math.Max(Width, MaxDropDownWidth));
        }
        highlightIndex = -1;
        base.OnDropDown(e);
        Invalidate();
    }

    protected override void OnDropDownClosed(EventArgs e)
    {
        base.OnDropDownClosed(e);
        highlightIndex = -1;
        Invalidate();
    }

    protected override void OnSelectedIndexChanged(EventArgs e)
    {
        // Items that cannot be chosen (headers, disabled items) are skipped.
        if (SelectedIndex >= 0 && Items[SelectedIndex] is IMetroComboBoxItem { CanSelect: false })
        {
            int? next = Enumerable.Range(SelectedIndex + 1, Items.Count - SelectedIndex - 1)
                .Select(i => (int?)i)
                .FirstOrDefault(i => Items[i.Value] is not IMetroComboBoxItem { CanSelect: false });
            SelectedIndex = next ?? -1;
            return;
        }
        base.OnSelectedIndexChanged(e);
        Invalidate();
    }

    protected override void OnMouseEnter(EventArgs e)
    {
        mouseIsOver = true;
        base.OnMouseEnter(e);
        Invalidate();
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        mouseIsOver = false;
        base.OnMouseLeave(e);
        Invalidate();
    }

    protected override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);
        Invalidate();
    }

    protected override void OnLostFocus(EventArgs e)
    {
        base.OnLostFocus(e);
        Invalidate();
    }
}
