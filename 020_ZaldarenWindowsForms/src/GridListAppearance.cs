/*
 * Holds the fonts and colors a grid list paints with, and owns the lifetime of its fonts. The
 * constructor builds seven GdiFont instances through CreateFont from the Metro theme font names.
 * The color fields take their values from field initializers, some of them read from
 * MetroTheme.ColorTable. Extra fonts can be stored under a string key through CustomFonts, and
 * DisposeManagedResources disposes those along with the built-in ones.
 */
using System.Collections.Generic;
using Zaldaren.Windows.Forms.Metro;
using System.Drawing;
using Zaldaren.Drawing.Text;

namespace Zaldaren.Windows.Forms
{

    public sealed class GridListAppearance : DisposableBase
    {

        #region Fonts

        public GdiFont ColumnHeaderFont;
        public GdiFont GroupHeaderFont;
        public GdiFont NumberingColumnFont;
        public GdiFont ItemFont;
        public GdiFont HeaderItemFont;
        public GdiFont TextWithLinksFont;
        public GdiFont HyperlinkFont;
        /// <summary>
        /// Created only on first access to CustomFonts, so an appearance that never uses custom
        /// fonts keeps it null and disposal skips it.
        /// </summary>
        Dictionary<string, GdiFont> customFonts;

        /// <summary>
        /// Builds a ClearType-quality font with string precision in the text mapping mode. If
        /// construction with the requested face throws for any reason, it tries again with the same
        /// size and style but the face name of Control.DefaultFont.
        /// </summary>
        public static Zaldaren.Drawing.Text.GdiFont CreateFont(string name, float size, FontStyle style)
        {
            try
            {
                return new Drawing.Text.GdiFont(name, size, style, 1, FontQuality.ClearTypeNatural, Zaldaren.Runtime.InteropServices.MapMode.Text, FontPrecision.StringPrecision);
            }
            catch
            {                
                // An exception from this second attempt is not caught and reaches the caller.
                return new Drawing.Text.GdiFont(System.Windows.Forms.Control.DefaultFont.Name, size, style, 1, FontQuality.ClearTypeNatural, Zaldaren.Runtime.InteropServices.MapMode.Text, FontPrecision.StringPrecision);
            }
        }

        #endregion

        /// <summary>
        /// Group header and header item text use the smallest size (8), item text the largest
        /// (9.5), and the column header uses the semibold theme face at 9.
        /// </summary>
        public GridListAppearance()
        {
            float bodyfontsize = 9f;
            float headerfontsize = 8f;
            float itemfontsize = 9.5f;
            float linkfontsize = 8.5f;

            ColumnHeaderFont =  CreateFont(MetroTheme.SemiBoldFontname, bodyfontsize, FontStyle.Regular);
            GroupHeaderFont = CreateFont(MetroTheme.Fontname, headerfontsize, FontStyle.Regular);
            NumberingColumnFont =  CreateFont(MetroTheme.Fontname, bodyfontsize, FontStyle.Bold);
            HeaderItemFont = CreateFont(MetroTheme.Fontname, headerfontsize, FontStyle.Bold);
            ItemFont = CreateFont(MetroTheme.Fontname, itemfontsize, FontStyle.Regular);
            TextWithLinksFont = CreateFont(MetroTheme.Fontname, itemfontsize, FontStyle.Italic);
            HyperlinkFont = CreateFont(MetroTheme.Fontname, linkfontsize, FontStyle.Underline);
        }

        #region Colors

        public Color ItemText = MetroTheme.ColorTable.LabelTextColor;
        public Color ItemSelectedText = Color.White;

        /// <summary>
        /// When false, EvenRowColor and OddRowColor both report EveryRowColor. The stored even and
        /// odd colors are kept and come back once this is set to true again.
        /// </summary>
        public bool AlternateRowColors = true;
        Color evenrowcolor = Color.FromArgb(247, 248, 250);
        Color oddrowcolor = Color.White;

        public Color EvenRowColor
        {
            get { return AlternateRowColors ? evenrowcolor : EveryRowColor; }
            // The setter always stores the value, even while alternation is off, so the getter
            // does not show it until AlternateRowColors is true.
            set { evenrowcolor = value; }
        }

        public Color OddRowColor
        {
            get { return AlternateRowColors ? oddrowcolor : EveryRowColor; }
            set { oddrowcolor = value; }
        }

        public Color EveryRowColor = Color.White;

        public Color BorderOuter = MetroTheme.ColorTable.GridListBorderOuterColor;
        public Color BorderMain = MetroTheme.ColorTable.GridListBorderMainColor;
        public Color BorderInner = Color.White;

        public Color ColumnHeaderTop = Color.FromArgb(228, 232, 239);
        public Color ColumnHeaderBottomUpperGradient = Color.FromArgb(207, 213, 225);
        public Color ColumnHeaderBottomLowerGradient = Color.FromArgb(226, 230, 237);

        public Color NumberingColumnTop = Color.FromArgb(235, 238, 243);
        public Color NumberingColumnBottomUpperGradient = Color.FromArgb(224, 228, 237);
        public Color NumberingColumnBottomLowerGradient = Color.FromArgb(234, 237, 242);

        public Color GroupHeader = Color.FromArgb(213, 219, 231);
        public Color GroupHeaderSelected = Color.FromArgb(179, 188, 200);

        public Color BackgroundGradientTop = Color.White;
        public Color BackgroundGradientBottom = Color.FromArgb(173, 180, 188);
        
        public Color LastItemBottomBorder = Color.FromArgb(62, 70, 79);

        public Color DragWindowColor = MetroTheme.ColorTable.GridListDragWindowColor;

        public Color ColorHover = MetroTheme.ColorTable.ControlHoverColor;
        public Color ColorSelected = MetroTheme.ColorTable.GridListSelectedColor;
  
        #endregion

        public bool SuppressSelectedBorder { set; get; }
        #region DisposableBase 
        /// <summary>
        /// Each font is disposed and its field set to null, so a repeated call finds nothing left
        /// to release and the font fields read as null afterwards.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            if (ColumnHeaderFont != null)
            {
                ColumnHeaderFont.Dispose();
                ColumnHeaderFont = null;
            }

            if (GroupHeaderFont != null)
            {
                GroupHeaderFont.Dispose();
                GroupHeaderFont = null;
            }

            if (NumberingColumnFont != null)
            {
                NumberingColumnFont.Dispose();
                NumberingColumnFont = null;
            }

            if (ItemFont != null)
            {
                ItemFont.Dispose();
                ItemFont = null;
            }

            if (HeaderItemFont != null)
            {
                HeaderItemFont.Dispose();
                HeaderItemFont = null;
            }


            if (TextWithLinksFont != null)
            {
                TextWithLinksFont.Dispose();
                TextWithLinksFont = null;
            }

            if (HyperlinkFont != null)
            {
                HyperlinkFont.Dispose();
                HyperlinkFont = null;
            }

            // Fonts placed in CustomFonts are disposed here too. The dictionary is then dropped,
            // so a later CustomFonts read would create a new, empty one.
            if (customFonts != null)
            {
                foreach (GdiFont e in customFonts.Values)
                {
                    e.Dispose();
                }

                customFonts.Clear();
                customFonts = null;
            }
            
        }

        /// <summary>
        /// Nothing is released here, because every font is handled in DisposeManagedResources.
        /// </summary>
        protected override void DisposeUnmanagedResources()
        {
      
        }

        public IDictionary<string, GdiFont> CustomFonts
        {
            get
            {
                // Creates the dictionary on first read. Its keys use the default ordinal,
                // case-sensitive string comparison.
                return customFonts ?? (customFonts = new Dictionary<string, GdiFont>());
            }
        }
        #endregion
    }
}
