using SharpDX.DirectWrite;

namespace Zaldaren.Text.Platform.DirectWrite
{
    /// <summary>
    /// Font metrics scaled to DIPs from the font's design units, with cached sub- and superscript
    /// variants.
    /// </summary>
    internal sealed class LayoutFont : Zaldaren.Text.ReferenceCounted
    {
        /// <summary>
        /// Sub- and superscripts use 60% of the base point size.
        /// </summary>
        private const float SubSuperscriptRatio = 0.6f; //Suitable for most fonts but maybe not all.

        private readonly float yOffset;
        private readonly float? fullAscent;
        private readonly float? fullDescent;

        /// <summary>
        /// The font's metrics in DirectWrite design units.
        /// </summary>
        private FontMetrics1 metrics;
        private FontFace baseFontFace;

        /// <summary>
        /// Gets the recommended total line spacing for this font.
        /// </summary>
        /// <value>The height.</value>
        public float Height
        {
            get
            {
                // Values are in design units, so every metric is multiplied by size in DIPs and
                // divided by units per em; e.g. ascent 1854 at 2048 units per em and 16 DIP gives
                // about 14.5.
                return FontSizeInDip * (this.metrics.Ascent + this.metrics.Descent + this.metrics.LineGap) / this.metrics.DesignUnitsPerEm;
            }
        }

        /// <summary>
        /// Gets the ascent, i.e., the distance between the baseline and the top of any glyph in this font.
        /// </summary>
        /// <value>The ascent.</value>
        public float Ascent
        {
            get
            {
                return FontSizeInDip * this.metrics.Ascent / this.metrics.DesignUnitsPerEm;
            }
        }

        /// <summary>
        /// Gets the descent, i.e., the distance between the baseline and the bottom of any glyph in this font.
        /// </summary>
        /// <value>The descent.</value>
        public float Descent
        {
            get
            {
                return FontSizeInDip * this.metrics.Descent / this.metrics.DesignUnitsPerEm;
            }
        }

        /// <summary>
        /// Gets the line gap, i.e., the recommended distance to be added between lines of text (the extra leading).
        /// </summary>
        /// <value>The line gap.</value>
        public float LineGap
        {
            get
            {
                return FontSizeInDip * this.metrics.LineGap / this.metrics.DesignUnitsPerEm;
            }
        }

        /// <summary>
        /// Gets the y offset.
        /// </summary>
        /// <value>The offset.</value>
        public float YOffset
        {
            get
            {
                return yOffset;
            }
        }

        /// <summary>
        /// Gets the full ascent.
        /// </summary>
        public float FullAscent
        {
            get
            {
                // Variants report the parent's ascent and descent so lines containing them keep
                // the parent's full height.
                return fullAscent ?? Ascent;
            }
        }

        /// <summary>
        /// Gets the full descent.
        /// </summary>
        public float FullDescent
        {
            get
            {
                return fullDescent ?? Descent;
            }
        }

        public float FullHeight
        {
            get
            {
                return FullAscent + FullDescent + LineGap;
            }
        }

        /// <summary>
        /// Retrieve underline information.
        /// </summary>
        public float UnderlinePosition
        {
            get
            {
                return FontSizeInDip * this.metrics.UnderlinePosition / this.metrics.DesignUnitsPerEm;
            }
        }

        public float UnderlineSize
        {
            get
            {
                return FontSizeInDip * this.metrics.UnderlineThickness / this.metrics.DesignUnitsPerEm;
            }
        }

        /// <summary>
        /// Retrieve strikeout information.
        /// </summary>
        public float StrikeoutPosition
        {
            get
            {
                return FontSizeInDip * this.metrics.StrikethroughPosition / this.metrics.DesignUnitsPerEm;
            }
        }

        public float StrikeoutSize
        {
            get
            {
                return FontSizeInDip * this.metrics.StrikethroughThickness / this.metrics.DesignUnitsPerEm;
            }
        }
        /// <summary>
        /// Gets the height of the lower case letters in dips.
        /// </summary>
        public float XHeight
        {
            get
            {
                return FontSizeInDip * this.metrics.XHeight / this.metrics.DesignUnitsPerEm;
            }
        }

        public string GdiFontName { get; }

        public LayoutFont Superscript
        {
            get
            {
                // Created on first use and held in a counted reference, which is disposed with
                // this font.
                if (superscript.Get() == null)
                {
                    // A negative offset raises superscripts by 40% of the parent's ascent, and
                    // subscripts are lowered by 40% of its descent.
                    var superscriptYOffset = -0.4f * Ascent;
                    superscript.Reset(new LayoutFont(this, FontSize * SubSuperscriptRatio, superscriptYOffset, Ascent, Descent, GdiFontName));
                }

                return superscript.Get();
            }
        }

        public LayoutFont Subscript
        {
            get
            {
                if (subscript.Get() == null)
                {
                    subscript.Reset(new LayoutFont(this, FontSize * SubSuperscriptRatio, 0.4f * Descent, Ascent, Descent, GdiFontName));
                }

                return subscript.Get();
            }
        }

        public FontFace1 FontFace { get; }

        public float FontSize { get; }

        public FontWeight FontWeight { get; }

        public FontStretch FontStretch { get; }

        public FontStyle FontStyle { get; }

        public float FontSizeInDip
        {
            get
            {
                return DirectWriteUtils.ConvertPointToDIP(this.FontSize);
            }
        }

        public LayoutFont(Font font, float fontSize, float yOffset = 0, string gdiFontName = null)
            :
            this(new FontFace(font), font.Weight, font.Stretch, font.Style, fontSize, yOffset, gdiFontName)
        { }

        private readonly CountedReference<LayoutFont> superscript = new CountedReference<LayoutFont>();
        private readonly CountedReference<LayoutFont> subscript = new CountedReference<LayoutFont>();
        /// <summary>
        /// Stores both the given face and its FontFace1 interface; both are disposed in Dispose.
        /// </summary>
        public LayoutFont(FontFace fontFace, FontWeight fontWeight, FontStretch fontStretch, FontStyle fontStyle, float fontSize, float yOffset = 0, string gdiFontName = null)
        {
            FontSize = fontSize;
            baseFontFace = fontFace;
            FontFace = baseFontFace.QueryInterface<SharpDX.DirectWrite.FontFace1>();
            this.yOffset = yOffset;
            FontWeight = fontWeight;
            FontStretch = fontStretch;
            FontStyle = fontStyle;
            this.metrics = FontFace.Metrics;
            this.GdiFontName = gdiFontName;
        }

        /// <summary>
        /// Variant constructor: queries its own FontFace1 from the parent and keeps no base face,
        /// so disposing it leaves the parent's faces alone.
        /// </summary>
        public LayoutFont(LayoutFont font, float fontSize, float yOffset, float fullAscent, float fullDescent, string gdiFontName)
        {
            FontSize = fontSize;
            FontFace = font.FontFace.QueryInterface<SharpDX.DirectWrite.FontFace1>();
            this.yOffset = yOffset;
            this.fullAscent = fullAscent;
            this.fullDescent = fullDescent;
            this.metrics = FontFace.Metrics;
            FontWeight = font.FontWeight;
            FontStretch = font.FontStretch;
            FontStyle = font.FontStyle;
            this.GdiFontName = gdiFontName;
        }

        public override void Dispose()
        {
            base.Dispose();
            FontFace.Dispose();
            this.baseFontFace?.Dispose();
            this.superscript.Dispose();
            this.subscript.Dispose();
        }

        public override string ToString()
        {
            return string.Format("GdiFontName: '{0}', FontSize: {1}, FontWeight: {2}, FontStretch: {3}, FontStyle: {4}", this.GdiFontName, this.FontSize, this.FontWeight, this.FontStretch, this.FontStyle);
        }
    }
}
