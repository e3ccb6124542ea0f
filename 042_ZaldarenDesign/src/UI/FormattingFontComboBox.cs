/*
 * Lists the fonts in Fonts.Definitions, loading them as items and as append-style autocomplete
 * names the first time the control is created. Each item is drawn by filling its bounds with the
 * base class's fill color, then passing its GdiFont to FontIcon.DrawItem with the base class's
 * text color.
 */
using System.ComponentModel;
using System.Drawing;

using Zaldaren.Drawing.Text;

namespace Zaldaren.Design.UI;

public sealed class FormattingFontComboBox : FormattingComboBox
{
    /// <summary>
    /// Set on the first OnCreateControl so the font list and autocomplete names are added only
    /// once.
    /// </summary>
    private bool isInitialized;

    public FormattingFontComboBox()
    {
        DropDownWidth = 285;
        MaxDropDownItems = 20;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string SelectedFontName
    {
        get
        {
            if (SelectedItem == null)
            {
                return null;
            }

            GdiFont item = (GdiFont)SelectedItem;
            if (item is null)
            {
                return null;
            }

            return item.Name;
        }
    }

    protected override void OnMeasureItem(System.Windows.Forms.MeasureItemEventArgs e)
    {
        base.OnMeasureItem(e);
        // Index -1 is measured at 17 pixels, every list entry at 19.
        e.ItemHeight = e.Index == -1 ? 17 : 19;
    }

    protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e)
    {
        base.OnDrawItem(e);

        // DrawItem can arrive with index -1, so only the base drawing runs then.
        if (e.Index < 0 || e.Index >= Items.Count)
        {
            return;
        }

        GdiFont font = (GdiFont)Items[e.Index];

        Color backgroundColor = GetItemFillColor(e);
        using (SolidBrush brush = new(backgroundColor))
        {
            e.Graphics.FillRectangle(brush, e.Bounds);
        }

        Color textColor = GetItemTextColor(e);
        // New event args carry the computed text and fill colors in place of those in e.
        FontIcon.DrawItem(font, new System.Windows.Forms.DrawItemEventArgs(e.Graphics, e.Font, e.Bounds, e.Index, e.State, textColor, backgroundColor), textColor);
    }

    protected override void OnCreateControl()
    {
        base.OnCreateControl();
        if (!isInitialized)
        {
            isInitialized = true;
            SetItemsCore(Fonts.Definitions.ToArray());
            EnableAutoComplete();
        }
    }

    private void EnableAutoComplete()
    {
        AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
        AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
        string[] names = new string[Fonts.Definitions.Count];
        int i = 0;
        foreach (GdiFont fnt in Fonts.Definitions.ToArray())
        {
            names[i++] = fnt.Name;
        }
        AutoCompleteCustomSource.AddRange(names);
    }
}
