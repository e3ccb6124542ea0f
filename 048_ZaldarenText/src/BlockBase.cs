/*
 * Base for text blocks built from spans. Length, text and character access are all derived from
 * the Spans sequence. Equality compares length, block style, spans in order and the end-of-block
 * span style, and Sub returns a SubBlock view over a range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Zaldaren.Text
{
    public abstract class BlockBase : IBlock
    {
        public virtual int Length => Spans.Sum(s => s.Length);

        /// <summary>
        ///     Gets the sub block.
        /// </summary>
        /// <param name="range">The range.</param>
        public virtual IBlock Sub(Range range) => new SubBlock(this, range);

        public virtual string Text
        {
            get
            {
                var stringBuilder = new StringBuilder(Length);
                AppendTextTo(stringBuilder);
                return stringBuilder.ToString();
            }
        }

        public abstract IEnumerable<ISpan> Spans { get; }
        public abstract IBlockStyle Style { get; }

        public abstract ISpanStyle EndBlockSpanStyle { get; }

        /// <summary>
        /// Rebuilds the whole text on each call, so a loop over characters pays for one full text
        /// build per index. Out-of-range indices throw from the string indexer.
        /// </summary>
        public virtual char CharAt(int index) => Text[index];

        public virtual void AppendTextTo(StringBuilder stringBuilder)
        {
            foreach (var span in Spans)
            {
                span.AppendTextTo(stringBuilder);
            }
        }

        /// <summary>
        /// Routes the IContentPart call to the virtual Sub, so overrides apply through either
        /// interface.
        /// </summary>
        IContentPart IContentPart.Sub(Range range) => Sub(range);

        public bool Equals(IBlock other) =>
            other != null
            && Equals(Length, other.Length)
            && Equals(Style, other.Style)
            && Spans.SequenceEqual(other.Spans)
            && EndBlockSpanStyle.Equals(other.EndBlockSpanStyle);

        public override bool Equals(object obj) => Equals(obj as IBlock);

        /// <summary>
        /// Length is left out of the hash because it is derived from the spans, which are already
        /// hashed.
        /// </summary>
        public override int GetHashCode() =>
            (((Spans.GetSequenceHashCode()) * 397) ^ Style.GetHashCode()) * 397 ^ EndBlockSpanStyle.GetHashCode();
    }
}
