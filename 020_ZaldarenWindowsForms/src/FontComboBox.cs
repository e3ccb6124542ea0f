/*
 * Owner-drawn combo box that lists every entry of Fonts.Definitions as GdiFont items and draws
 * each with FontIcon in the state colors the base class computes. It also gives the font names as
 * an append-mode autocomplete source. SelectedFontName reads the Name of the selected GdiFont.
 */
namespace Zaldaren.Windows.Forms
{
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using Drawing.Text;
  using Metro;

  public class FontComboBox : MetroComboBox
  {
    protected override Size DefaultSize { get; } = new Size(195, 21);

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

        // Items come only from Fonts.Definitions in the constructor, so the cast assumes any item
        // added later is also a GdiFont.
        var font = (GdiFont)SelectedItem;

        return font?.Name;
      }
    }

    protected override void OnMeasureItem(MeasureItemEventArgs e)
    {
      base.OnMeasureItem(e);
      // Index -1 is the edit portion of the box, measured at 22 pixels; list entries are 24.
      e.ItemHeight = e.Index == -1 ? 22 : 24;
    }

    protected override void OnDrawItem(DrawItemEventArgs e)
    {
      base.OnDrawItem(e);

      // Skips the edit area when nothing is selected (index -1) and any index past the current
      // items.
      if (e.Index < 0 || e.Index >= Items.Count)
      {
        return;
      }

      var fontItem = (GdiFont)Items[e.Index];
      var fillColor = this.GetItemFillColor(e);

      using (var fillBrush = new SolidBrush(fillColor))
      {
        e.Graphics.FillRectangle(fillBrush, e.Bounds);
      }

      var textColor = this.GetItemTextColor(e);

      // A new DrawItemEventArgs carries the computed text and fill colors, so FontIcon draws with
      // them rather than the originals.
      FontIcon.DrawItem(fontItem, new DrawItemEventArgs(e.Graphics, e.Font, e.Bounds, e.Index, e.State, textColor, fillColor), textColor);
    }

    public FontComboBox()
    {
      DropDownWidth = 285;
      MaxDropDownItems = 20;
      // Takes a snapshot of Fonts.Definitions at construction time; later changes to it are not
      // reflected.
      this.SetItemsCore(Fonts.Definitions.ToArray());
      this.EnableAutoComplete();
    }

    private void EnableAutoComplete()
    {
      AutoCompleteMode = AutoCompleteMode.Append;
      AutoCompleteSource = AutoCompleteSource.CustomSource;

      // The array is sized from Count and filled from ToArray, so both must see the same number of
      // definitions.
      var fonts = new string[Fonts.Definitions.Count];

      var index = 0;
      foreach (var font in Fonts.Definitions.ToArray())
      {
        fonts[index++] = font.Name;
      }

      this.AutoCompleteCustomSource.AddRange(fonts);
    }
  }
}
