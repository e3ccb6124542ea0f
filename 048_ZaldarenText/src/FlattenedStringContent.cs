/*
 * String content that takes its text from another content and copies its styles, then reworks the
 * copied styles. One constructor copies styles under a new AppliedBlockStyle and then converts
 * them from a source text base format to a destination format, using a scale factor. The other
 * copies them under either no block style or a given base style, then flattens colours, fonts or
 * text styles as the options request.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Text
{
    [Serializable]
    public class FlattenedStringContent : StringContentBase
    {
        private readonly string content;

        public FlattenedStringContent(IContent that, IEnumerable<ITextStyle> sourceTextStyles, ITextBaseFormat sourceTextBaseFormat, ITextBaseFormat destinationTextBaseFormat, float sourceScaleFactor) : base(true)
        {
            // The source text is captured once; Length and Text both read this stored string.
            this.content = that.Text;

            this.CopyStyles(new StyledUnderContent(that, new AppliedBlockStyle()));
            this.ApplyStyleDelta(sourceTextStyles, sourceTextBaseFormat, destinationTextBaseFormat, sourceScaleFactor);
        }

        public FlattenedStringContent(IContent that, IBlockStyle baseStyle, IFontCache fontCache, IColorFactory colorFactory,
            FlattenStateOptions flattenStateOptions,
            ITextStyleFactory textStyleFactory,
            bool simplify = true) : base(simplify)
        {
            this.content = that.Text;

            // When text styles are flattened, styles are copied under BlockStyles.None instead of
            // baseStyle, and baseStyle is then handed to FlattenTextStyles.
            if (flattenStateOptions == FlattenStateOptions.FlattenTextStyles)
            {
                this.CopyStyles(new StyledUnderContent(that, BlockStyles.None));
            }
            else
            {
                this.CopyStyles(new StyledUnderContent(that, baseStyle));
            }

            // Every branch runs after CopyStyles, and text styles are flattened before colours and
            // fonts. An undefined option throws only after the styles have already been copied.
            switch (flattenStateOptions)
            {
                case FlattenStateOptions.FlattenAll:
                    this.FlattenColors(colorFactory);
                    this.FlattenFonts(fontCache);
                    break;
                case FlattenStateOptions.FlattenColors:
                    this.FlattenColors(colorFactory);
                    break;
                case FlattenStateOptions.FlattenFonts:
                    this.FlattenFonts(fontCache);
                    break;
                case FlattenStateOptions.FlattenTextStyles:
                    this.FlattenTextStyles(textStyleFactory, baseStyle);
                    this.FlattenColors(colorFactory);
                    this.FlattenFonts(fontCache);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(flattenStateOptions), flattenStateOptions, null);
            }
        }

        public override int Length => this.content.Length;

        public override string Text => this.content;
    }
}
