/*
 * Wraps a GDI+ Font built from a family name, size and style, and works out at construction its
 * character set, whether it is a symbol font, and whether it covers Basic Latin. The constructor
 * reads the charset from a LOGFONT, asks Fonts.IsSymbolFont, then scans the font's Unicode ranges.
 * Dispose releases the font, but the finalizer path does not.
 */
using System;
using System.Drawing;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Drawing.Text
{
    public class FontNameDefinition : IDisposable
    {
        private Font font;
        private int charset = FontCharSet.DEFAULT_CHARSET;
        private bool symbolfont;
        private bool basiclatin;
        private string sample = string.Empty;

        public Font Font
        {
            get { return font; }
        }

        public bool SymbolFont
        {
            get { return symbolfont; }
        }

        public int Charset
        {
            get { return charset; }
        }

        public bool BasicLatin
        {
            get { return basiclatin; }
        }
        
        public string Sample
        {
            get { return sample; }
        }

        public FontNameDefinition(string familyName, float emSize, FontStyle style)
        {
            font = new Font(familyName, emSize, style);
            sample = string.Empty;

            LOGFONT lf = LOGFONT.FromFont(font);
            charset = lf.lfCharSet;

            // A font counts as a symbol font if the helper says so or its charset is
            // SYMBOL_CHARSET; sample is passed by ref so the helper can fill it.
            symbolfont = Fonts.IsSymbolFont(font, ref sample) || charset == FontCharSet.SYMBOL_CHARSET;

            FontRange[] fontRanges = gdi32.GetFontUnicodeRanges(font);

            UnicodeSubsetAttribute basicLatin;

            // Only the first range whose low end falls inside Basic Latin decides basiclatin, and
            // then the constructor returns; if no range qualifies, basiclatin stays false.
            foreach (FontRange fr in fontRanges)
            {
                basicLatin = UnicodeSubsetAttribute.GetUnicodeSubset(UnicodeSubset.BasicLatin);
                if (fr.Low >= basicLatin.subRangeLow && fr.Low <= basicLatin.subRangeHi)
                {
                    string family = gdi32.TrimUnsupportedGlyphs(familyName, font);
                    // True only when trimming unsupported glyphs leaves the family name unchanged
                    // under a case-sensitive comparison.
                    basiclatin = string.Compare(family, familyName) == 0;
                    return;
                }
            }
        }

        public override string ToString()
        {
            // After Dispose, font is null, so this returns an empty string.
            if (font != null)
            {
                return font.Name;
            }
            return string.Empty;
        }

        #region IDisposable

        private bool disposed;

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing && font != null)
                {
                    font.Dispose();
                    font = null;
                }
            }
            // Set on every call, so a second Dispose does nothing.
            disposed = true;
        }

        ~FontNameDefinition()
        {
            Dispose(false);
        }

        #endregion
    }
}
