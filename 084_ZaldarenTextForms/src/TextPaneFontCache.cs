/*
 * Wraps the default font cache so that the placeholder family names "+major" and "+minor" become
 * the text format's major and minor font names. Each font lookup and each layout-font caching call
 * resolves the name this way before it reaches the base cache, and any other name passes through
 * unchanged.
 */
using System;
using System.Drawing;
using Zaldaren.Drawing.Text;
using Zaldaren.Model.Text;

namespace Zaldaren.Text.Forms
{
    public class TextPaneFontCache : DefaultFontCache
    {
        private readonly ITextBaseFormat textBaseFormat;

        public TextPaneFontCache(IFontFactory inner, ITextBaseFormat textBaseFormat)
            : base(inner)
        {
            this.textBaseFormat = textBaseFormat;
        }

        public override string FamilyNameFromPlaceholder(string familyName)
        {
            // Matching is ordinal and case-sensitive, so "+Major" is not replaced, and a null name
            // is returned as it is.
            if (StringComparer.Ordinal.Equals(familyName, "+major"))
            {
                familyName = textBaseFormat.MajorFontName;
            }
            else if (StringComparer.Ordinal.Equals(familyName, "+minor"))
            {
                familyName = textBaseFormat.MinorFontName;
            }

            return familyName;
        }

        public override GdiFont GetFont(string familyName, float emSize, FontStyle style)
        {
            return base.GetFont(FamilyNameFromPlaceholder(familyName), emSize, style);
        }

        public override IntPtr GetHFont(string familyName, float emSize, FontStyle style)
        {
            return base.GetHFont(FamilyNameFromPlaceholder(familyName), emSize, style);
        }

        public override object GetLayoutFont(string familyName, float emSize, FontStyle style)
        {
            return base.GetLayoutFont(FamilyNameFromPlaceholder(familyName), emSize, style);
        }

        public override void CacheLayoutFont(string familyName, float emSize, FontStyle style, IDisposable layoutFont)
        {
            // The name is resolved the same way as in GetLayoutFont, so a font cached here and a
            // later lookup reach the base cache with the same family name.
            base.CacheLayoutFont(FamilyNameFromPlaceholder(familyName), emSize, style, layoutFont);
        }
    }
}
