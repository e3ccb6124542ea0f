/*
 * Builds a fixed snapshot of one span's formatting for DirectWrite layout. Flags, elevation,
 * spacing, shadow and image are copied from the source style. The font comes from the font cache
 * or, on a miss, is matched through the font loader and written back to the cache. Colors are
 * produced by the color factory, and the box colors are chosen from the brightness of the final
 * text color. The font is held in a counted reference, which Dispose releases before the base
 * class is disposed.
 */
using Zaldaren.Drawing.Text;
using Zaldaren.Enums;
using Zaldaren.Model.Text;

namespace Zaldaren.Text.Platform.DirectWrite
{
    using System.Drawing;

    using SharpDX.DirectWrite;

    internal sealed class LayoutSpanStyle : Zaldaren.Text.ReferenceCounted
    {
        /// <summary>
        /// When neither the cache nor the loader yields a font, this still wraps the null cache
        /// result, so Font returns null.
        /// </summary>
        private readonly CountedReference<LayoutFont> font;

        public LayoutFont Font => this.font.Get();

        // Colors are immutable
        public Color ForegroundColor { get; }

        // Colors are immutable
        public Color BackgroundColor { get; }

        public Elevation Elevation { get; }

        public float SpacingFactor { get; }

        public IShadowStyle Shadow { get; }

        public IImageGlyph Image { get; }

        // Colors are immutable
        public Color WavyUnderlineColor { get; }

        public Color BoxedBorderColor { get; }

        // Colors are immutable
        public Color BoxedBackColor { get; }
        public BoxedStyle BoxedStyle { get; }
        public string BoxedId { get; }

        public bool IsHyperlink { get; }

        public bool Underlined { get; }

        public bool Strikeout { get; }

        public bool AllCaps { get; }

        public bool IsBold { get; }

        public bool IsItalic { get; }

        public LayoutSpanStyle(
            ISpanStyle source,
            IFontCache fontCache,
            IColorFactory colorFactory,
            FontLoader fontLoader)
        {
            this.Elevation = source.Elevation.Value;
            this.SpacingFactor = source.Spacing.Value;
            // A shadow for which IsNullOrNone holds is stored as null; any other shadow is kept as
            // given.
            this.Shadow = source.Shadow.IsNullOrNone() ? null : source.Shadow;
            this.Image = source.Image;
            this.WavyUnderlineColor = source.WavyUnderlineColor.Value;
            this.Underlined = source.FontIsUnderline.Value;
            this.Strikeout = source.FontIsStrikeout.Value;
            this.AllCaps = source.DisplayCase == TextCase.Upper;
            this.IsBold = source.FontIsBold.GetValueOrDefault();
            this.IsItalic = source.FontIsItalic.GetValueOrDefault();
            this.IsHyperlink = source.IsHyperlink();

            // A layout font cached on the source for this font cache is reused. Only on a miss is
            // a GDI font built and matched to a DirectWrite font. The result, which may still be
            // null, is then written back with CacheLayoutFont.
            this.font = new CountedReference<LayoutFont>((LayoutFont)source.GetLayoutFont(fontCache));
            if (this.font.Get() == null)
            {
                using (GdiFont font = source.GetFont(fontCache))
                using (SharpDX.DirectWrite.Font wrappedFont = fontLoader.FindFont(font))
                {
                    if (wrappedFont != null)
                    {
                        // The new LayoutFont pairs the matched DirectWrite font with the span's
                        // font size and the GDI face name.
                        this.font = new CountedReference<LayoutFont>(new LayoutFont(wrappedFont, source.FontSize.Value, 0, font.Name));
                    }
                }

                source.CacheLayoutFont(fontCache, this.font);
            }

            this.ForegroundColor = colorFactory.GetColor(source.ForegroundColor.Value);
            // With a dark boxed background the text takes the light box color instead of the plain
            // foreground.
            if (source.BoxedStyle.GetValueOrDefault().HasFlag(BoxedStyle.DarkBack) && source.BoxedLightColor.HasValue)
            {
                this.ForegroundColor = colorFactory.GetColor(source.BoxedLightColor.Value);
            }

            this.BackgroundColor = colorFactory.GetColor(source.BackgroundColor.Value);

            // Brightness is read from the final foreground, which may already be the box light
            // color. For example, black text (0) is below 0.85, so the box gets the light back and
            // the dark border. White text (1.0) gets the dark back and the light border. A box
            // color the source lacks becomes Color.Empty.
            bool useLightText = this.ForegroundColor.GetBrightness()
                                < .85f;
            Color lightColor = source.BoxedLightColor.HasValue
                                   ? colorFactory.GetColor(source.BoxedLightColor.Value)
                                   : Color.Empty;
            Color darkColor = source.BoxedDarkColor.HasValue
                                  ? colorFactory.GetColor(source.BoxedDarkColor.Value)
                                  : Color.Empty;
            this.BoxedBackColor = useLightText
                                    ? lightColor
                                    : darkColor;
            this.BoxedBorderColor = useLightText
                                    ? darkColor
                                    : lightColor;
            this.BoxedId = source.VariableName;
            // When the source has no boxed style, GetValueOrDefault gives the enum's zero value.
            this.BoxedStyle = source.BoxedStyle.GetValueOrDefault();
        }

        public override void Dispose()
        {
            this.font.Dispose();
            base.Dispose();
        }
    }
}
