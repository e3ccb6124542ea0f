/*
 * Base for content types that supply only their blocks: length, text, character access, sub-ranges
 * and equality are all derived from the Blocks sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zaldaren.Text.Xml;
using Zaldaren.Text;

namespace Zaldaren.Text
{
    [Serializable]
    public abstract class ContentBase : IContent, IEquatable<IContent>
    {
        public abstract IEnumerable<IBlock> Blocks { get; }

        /// <summary>
        /// Recomputed from the block lengths on every call.
        /// </summary>
        public virtual int Length => Blocks.Sum(block => block.Length);

        public virtual string Text
        {
            get
            {
                var stringBuilder = new StringBuilder(Length);
                AppendTextTo(stringBuilder);
                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Builds the whole Text on each call, so looping over characters with CharAt costs the
        /// full text length per index.
        /// </summary>
        public virtual char CharAt(int index)
        {
            return Text[index];
        }

        public virtual void AppendTextTo(StringBuilder stringBuilder)
        {
            foreach (var block in Blocks)
                block.AppendTextTo(stringBuilder);
        }

        IContentPart IContentPart.Sub(Range range)
        {
            return Sub(range);
        }

        public virtual IContent Sub(Range range)
        {
            return new SubContent(this, range);
        }

        /// <summary>
        /// Content is equal when the lengths match and the blocks are equal in order. The hash uses
        /// the same block sequence so it agrees with Equals.
        /// </summary>
        public bool Equals(IContent other)
        {
            return other != null &&
                Equals(this.Length, other.Length) &&
                this.Blocks.SequenceEqual(other.Blocks);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as IContent);
        }

        public override int GetHashCode()
        {
            return this.Blocks.GetSequenceHashCode();
        }
    }
}
