using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Configuration;

namespace Zaldaren.Windows.Forms.Metro;

/// <summary>
/// ListBox drawn in the Metro colours of the current theme: a flat border, the text box
/// background, and the selected item filled with the item hover colour of the combo boxes.
/// </summary>
public class MetroListBox : ListBoxEx
{
    /// <summary>Raised when an item's text is edited in place; setting Cancel keeps the old text.</summary>
    public new event EventHandler<MetroListBoxEventArgs> ItemTextChanged;

    private const int ItemPadding = 4;

    public MetroListBox()
    {
        DrawMode = DrawMode.OwnerDrawFixed;
        BorderStyle = BorderStyle.FixedSingle;
        ItemHeight = Font.Height + ItemPadding;
        UpdateColors();
    }

    /// <summary>Gets or sets whether the items can not be edited in place (the inverse of InlineEditable).</summary>
    [System.ComponentModel.DefaultValue(true)]
    public bool ReadOnly
    {
        get => !InlineEditable;
        set => InlineEditable = !value;
    }

    protected IMetroColorTable ColorTable => MetroTheme.ColorTable;

    protected override void OnEnabledChanged(EventArgs e)
    {
        base.OnEnabledChanged(e);
        UpdateColors();
    }

    protected override void OnItemTextChanged(ListBoxExEventArgs e)
    {
        var args = new MetroListBoxEventArgs(e.ItemIndex) { Item = e.Item, Text = e.Text };
        ItemTextChanged?.Invoke(this, args);
        e.Cancel = args.Cancel;
        base.OnItemTextChanged(e);
    }

    private void UpdateColors()
    {
        // The designer keeps its own default colours.
        if (!IDE.DesignMode)
        {
            BackColor = ColorTable.TextBoxBackgroundColor;
            ForeColor = Enabled ? ColorTable.WindowTextColor : ColorTable.TextBoxForegroundDisabledColor;
        }
    }

    protected override void OnDrawItem(DrawItemEventArgs e)
    {
        if (e.Index < 0 || e.Index >= Items.Count)
        {
            base.OnDrawItem(e);
            return;
        }

        bool selected = (e.State & DrawItemState.Selected) != 0;
        using (var brush = new SolidBrush(selected ? ColorTable.ComboBoxItemHoverColor : BackColor))
            e.Graphics.FillRectangle(brush, e.Bounds);

        var textBounds = new Rectangle(e.Bounds.Left + ItemPadding, e.Bounds.Top, Math.Max(0, e.Bounds.Width - ItemPadding), e.Bounds.Height);
        Color textColor = !Enabled ? ColorTable.TextBoxForegroundDisabledColor
            : selected ? ColorTable.ComboBoxSelectedTextColor : ForeColor;
        TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), Font, textBounds, textColor,
            TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);

        // DrawItem handlers of the users still run after the default drawing.
        base.OnDrawItem(e);
    }
}
