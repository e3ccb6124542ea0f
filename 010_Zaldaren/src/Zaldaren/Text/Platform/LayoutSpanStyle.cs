// Plain stand-in for the natively compiled half of the GDI/Uniscribe text engine: a span style resolved for
// layout, its font taken from the font cache (made and cached there, holding one reference, when the cache
// has none) and its colors from the color factory.
using Zaldaren.Model.Text;

namespace Zaldaren.Text.Platform
{
    public partial class LayoutSpanStyle
    {
        public LayoutSpanStyle(ISpanStyle source, IFontCache fontCache, IColorFactory colorFactory)
        {
            elevation = source.Elevation.Value;
            spacingFactor = source.Spacing.Value;
            shadow = source.Shadow.IsNullOrNone() ? null : source.Shadow;
            image = source.Image;
            wavyUnderlineColor = source.WavyUnderlineColor.Value;
            underlined = source.FontIsUnderline.Value;
            strikeout = source.FontIsStrikeout.Value;
            isHyperlink = source.IsHyperlink();
            var layoutFont = source.GetLayoutFont(fontCache) as LayoutFont;
            if (layoutFont == null)
            {
                using (var gdiFont = source.GetFont(fontCache))
                {
                    layoutFont = new LayoutFont(gdiFont.Name, source.FontSize.Value, source.GetFontStyle());
                }
                if (source.GetLayoutFont(fontCache) == null)
                {
                    layoutFont.AdjustReferenceCount(+1);
                    source.CacheLayoutFont(fontCache, layoutFont);
                }
            }
            font = new CountedReference<LayoutFont>(layoutFont);
            foregroundColor = colorFactory.GetColor(source.ForegroundColor.Value);
            backgroundColor = colorFactory.GetColor(source.BackgroundColor.Value);
        }
    }
}
