using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

namespace Zaldaren.Text
{
    /// <summary>
    /// Represents embedded image content.
    /// </summary>
    /// <seealso cref="Zaldaren.Text.IContent" />
    /// <seealso cref="System.IEquatable{Zaldaren.Text.IContent}" />
    /// <seealso cref="Zaldaren.Text.IBlock" />
    /// <seealso cref="System.IEquatable{Zaldaren.Text.IBlock}" />
    /// <seealso cref="Zaldaren.Text.ISpan" />
    /// <seealso cref="System.IEquatable{Zaldaren.Text.ISpan}" />
    /// <seealso cref="System.IEquatable{Zaldaren.Text.ImageContent}" />
    public class ImageContent : IContent, IContentPart, IEquatable<IContent>, IBlock, IEquatable<IBlock>, ISpan, IEquatable<ISpan>, IEquatable<ImageContent>
    {
        // Although there is no graphical text, the range of text in that span is tracked for selections.
        private static readonly string ImageText = new string('\uFFFC', 1);
        private readonly Bitmap image;
        private readonly ISpanStyle style;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageContent"/> class.
        /// </summary>
        /// <param name="image">The image.</param>
        public ImageContent(Bitmap image)
        {
            this.image = image;
            // The span style wraps the bitmap in a glyph sized to the bitmap, so the image is both
            // the content and its rendered appearance.
            style = new SpanStyle { Image = new ImageGlyph(this.image) };
        }

        /// <summary>
        /// Gets a sub-range of the span.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        [NotNull]
        public ImageContent Sub(Range range)
        {
            // Only the whole one-character range [0, 1) is accepted, so an image is never split;
            // the same instance is returned because it holds nothing to copy.
            if (range.Begin != 0 || 1 != range.End) throw new ArgumentOutOfRangeException();
            return this;
        }

        public int Length => 1;
        public string Text => ImageText;

        /// <summary>
        /// Index 0 is the only valid index; any other index throws from the string indexer.
        /// </summary>
        public virtual char CharAt(int index) => ImageText[index];

        /// <summary>
        /// Appends the same object replacement character as Text, so built strings keep one
        /// character per image.
        /// </summary>
        public void AppendTextTo(StringBuilder stringBuilder) => stringBuilder.Append('\uFFFC');

        IContentPart IContentPart.Sub(Range range) => Sub(range);

        IContent IContent.Sub(Range range) => Sub(range);

        public IEnumerable<IBlock> Blocks
        {
            // The image acts as its own single block, so content-level comparison reduces to block
            // comparison.
            get { yield return this; }
        }

        /// <summary>
        /// Length and block sequence must both match; SequenceEqual calls back into the block
        /// Equals below.
        /// </summary>
        public bool Equals(IContent other) => other != null && Equals(Length, other.Length) && Blocks.SequenceEqual(other.Blocks);

        IBlock IBlock.Sub(Range range) => Sub(range);

        /// <summary>
        /// An image block carries no block styling, so it only equals blocks whose style is also
        /// BlockStyles.None.
        /// </summary>
        IBlockStyle IBlock.Style => BlockStyles.None;

        public ISpanStyle EndBlockSpanStyle => SpanStyles.None;

        public IEnumerable<ISpan> Spans
        {
            get { yield return this; }
        }

        /// <summary>
        /// Block equality adds the block style to the length check and then compares spans in
        /// order.
        /// </summary>
        public bool Equals(IBlock other) => other != null && Equals(Length, other.Length) && Equals(((IBlock)this).Style, other.Style)
                                            && Spans.SequenceEqual(other.Spans);

        ISpan ISpan.Sub(Range range) => Sub(range);

        ISpanStyle ISpan.Style => style;

        /// <summary>
        /// Span equality goes by text and span style; since the style wraps the bitmap, two images
        /// with equal pixels and size compare equal here.
        /// </summary>
        public bool Equals(ISpan other) => other != null && Equals(Text, other.Text) && Equals(((ISpan)this).Style, other.Style);

        public bool Equals(ImageContent other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Compares the bitmap field with object equality and the style separately; the style's
            // own comparison decides how the image glyph inside it is matched.
            return Equals(image, other.image) && Equals(style, other.style);
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The most specific type is tested first, so a plain ImageContent uses field equality
            // rather than the interface comparisons.
            if (obj is ImageContent imageContent) return Equals(imageContent);
            if (obj is IContent content) return Equals(content);
            if (obj is IBlock block) return Equals(block);
            if (obj is ISpan span) return Equals(span);
            return false;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Hashes the bitmap reference, so two instances that are equal by pixels can still
                // produce different hash codes.
                return ((image != null ? image.GetHashCode() : 0) * 397) ^ (style != null ? style.GetHashCode() : 0);
            }
        }

        /// <summary>
        /// Implements the == operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static bool operator ==(ImageContent left, ImageContent right) => Equals(left, right);

        /// <summary>
        /// Implements the != operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static bool operator !=(ImageContent left, ImageContent right) => !Equals(left, right);
    }
}
