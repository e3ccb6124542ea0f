using System;
using System.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Text {
    public interface ISpanStyle : IEquatable<ISpanStyle>, IBoxedStyle {
        /// <summary>
        /// Gets the name of the font. An emptry string indicates
        /// un-initialized, and is resolved to the font of
        /// <see cref="Editor.DefaultSpan"/>.
        /// </summary>
        string? FontFamily { get; }

        /// <summary>
        /// A null value in the nullable properties means not set, so the value comes from the
        /// parent style.
        /// </summary>
        float? FontSize { get; }
        bool? FontIsBold { get; }
        bool? FontIsItalic { get; }
        bool? FontIsUnderline { get; }
        bool? FontIsStrikeout { get; }
        TextUnderlineStyle? UnderlineStyle { get; }
        TextColor? ForegroundColor { get; }
        TextColor? BackgroundColor { get; }

        TextColor? UnderlineColor { get; }

        TextColor? LinkColor { get; }

        IShadowStyle? Shadow { get; }

        /// <summary>
        /// Gets the baseline/line offset.
        /// </summary>
        Elevation? Elevation { get; }

        /// <summary>
        /// Extra space between characters, in points.
        /// </summary>
        float? Spacing { get; }

        // For OpenType Font Feature
        bool? IgnoreKerningTable { get; }
        TextCase? DisplayCase { get; }

        int? LanguageId { get; }

        /// <summary>
        /// Gets the link Id.
        /// </summary>
        Guid? LinkId { get; }

        IImageGlyph? Image { get; }

        Color? WavyUnderlineColor { get; }

        ITextStyleRef TextStyle { get; set; }

        ITextStyleFactory TextStyleFactory { get; set; }

        IThemeTextStyleFactory ThemeTextStyleFactory { get; set; }

        /// <summary>
        /// Gets a style instance containing just the formatting
        /// properties that have been explicitly set on this instance.
        /// Note the style can be null or have either FontName or PointSize
        /// non-default values, in spite of which this property returns
        /// null if only FontName and/or PointSize are set explicitly;
        /// this handles the Span.Format* cases properly.
        /// </summary>
        ISpanStyle ExplicitProperties { get; }

        /// <summary>
        /// This is a form of "apply" where only properties with non-default values set in
        /// spanStyle are applied to the current instance.
        /// </summary>
        /// <param name="spanStyle"></param>
        void ResetMatchingProperties(ISpanStyle spanStyle);

        void ResetMatchingProperties(ITextStyleSpanStyle textStyleSpanStyle);

        /// <summary>
        /// With preserveFont set, the font settings are kept while the other formatting is reset.
        /// </summary>
        void ResetFormatting(bool preserveFont);
    }
}
