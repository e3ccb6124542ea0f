/*
 * Shows a dropdown-only list of font names, drawing each installed font in its own face and each
 * missing one as red text in the control's font. Setting InUseFonts releases the previous items'
 * GdiFont objects, builds one FontItem per name from a size-12 GdiFont and an install check, then
 * selects the first entry. Reading InUseFonts returns those names in list order. The GdiFont
 * objects are released again on the next assignment or when the control is disposed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Drawing.Text;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI
{
    public sealed class ReplaceFontComboBox : MetroComboBox
    {
        protected override Size DefaultSize => new(195, 21);

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string[] InUseFonts
        {
            // Names come from each item's GdiFont, so they follow the sorted order the setter
            // produced.
            get => Items.OfType<FontItem>().Select(item => item.Name).ToArray();

            set
            {
                // Runs while the old items are still in Items; once SetItemsCore replaces the
                // list, their GdiFont objects could no longer be reached to release them.
                DisposeFontItems();
                // Sorted with the default string comparer, so "Tahoma" and "Arial" end up as
                // "Arial", "Tahoma".
                SetItemsCore(value
                    .OrderBy(s => s)
                    .Select(fontName =>
                        new FontItem(
                            new GdiFont(fontName, 12, FontStyle.Regular, 1,
                            FontQuality.CLEARTYPE_NATURAL_QUALITY,
                            Zaldaren.Runtime.InteropServices.MapMode.MM_TEXT,
                            FontPrecision.OUT_TT_PRECIS),
                        Fonts.IsInstalled(fontName)))
                    .ToList());

                SelectedItem = Items[0];
            }
        }

        private static readonly Color MissingFontColor = Color.Red;

        private void DisposeFontItems()
        {
            foreach (var item in Items.OfType<FontItem>())
            {
                item.GdiFont.Dispose();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Items are walked only on the disposing path, while the managed item list is
                // still usable.
                DisposeFontItems();
            }
            base.Dispose(disposing);
        }

        public ReplaceFontComboBox()
        {
            DropDownWidth = 285;
            MaxDropDownItems = 20;
            AutoCompleteSource = AutoCompleteSource.None;
            AutoCompleteMode = AutoCompleteMode.None;
            // While the draw mode is either OwnerDrawFixed or OwnerDrawVariable, the DropDownStyle property is ignored
            // and MUST be specified in the constructor.
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Skips indexes past the end of the list and the edit-area pass, so only dropdown
            // entries are painted here.
            if (e.Index < Items.Count && (e.State & DrawItemState.ComboBoxEdit) != DrawItemState.ComboBoxEdit)
            {
                var item = (FontItem)Items[e.Index];
                {
                    var backgColor = GetItemFillColor(e);
                    using (var brush = new SolidBrush(backgColor))
                    {
                        e.Graphics.FillRectangle(brush, e.Bounds);
                    }

                    var textColor = item.IsInstalled ? GetItemTextColor(e) : MissingFontColor;
                    if (item.IsInstalled)
                    {
                        // Passes fresh event args carrying the chosen colors, so FontIcon draws
                        // against the same background just filled.
                        FontIcon.DrawItem(item.GdiFont, new DrawItemEventArgs(e.Graphics, e.Font, e.Bounds, e.Index, e.State, textColor, backgColor), textColor);
                    }
                    else
                    {
                        using (var brush = new SolidBrush(textColor))
                        {
                            e.Graphics.DrawString(item.Name, Font, brush, e.Bounds);
                        }
                    }
                }
            }
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);
            // Index -1 is the closed edit area, giving 22 pixels; each dropdown entry gets 24.
            e.ItemHeight = e.Index == -1 ? 22 : 24;
        }

        /// <summary>
        /// ToString returns the font name, which the combo box uses as the item's text.
        /// </summary>
        private sealed class FontItem
        {
            public string Name => GdiFont.Name;

            public bool IsInstalled { get; private set; }

            public GdiFont GdiFont { get; private set; }

            public FontItem(GdiFont gdiFont, bool isInstalled)
            {
                IsInstalled = isInstalled;
                GdiFont = gdiFont;
            }

            public override string ToString()
            {
                return Name;
            }
        }
    }
}
