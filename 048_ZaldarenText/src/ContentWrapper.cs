/*
 * Wraps another IContent and forwards every member to it. All members are virtual except the
 * equality members, so subclasses can replace single members and keep the rest of the inner
 * behaviour.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Text.Xml;
using Zaldaren.Text;

namespace Zaldaren.Text
{
    public class ContentWrapper : IContent, IEquatable<IContent>
    {
        readonly IContent inner;
        /// <summary>
        /// The inner content is required: null throws ArgumentNullException, so Inner is never null
        /// afterwards.
        /// </summary>
        protected ContentWrapper(IContent inner)
        {
            if (inner == null)
                throw new ArgumentNullException(nameof(inner));
            this.inner = inner;
        }

        protected IContent Inner { get { return this.inner; } }

        #region Basic properties and methods

        public virtual int Length => this.Inner.Length;

        public virtual string Text => this.Inner.Text;

        public virtual char CharAt(int index)
        {
            return this.Inner.CharAt(index);
        }

        public virtual void AppendTextTo(StringBuilder stringBuilder)
        {
            this.Inner.AppendTextTo(stringBuilder);
        }

        IContentPart IContentPart.Sub(Range range)
        {
            return this.Sub(range);
        }
        #endregion

        public virtual IEnumerable<IBlock> Blocks => this.Inner.Blocks;

        /// <summary>
        /// A range covering the whole content returns this wrapper itself. Any other range passes
        /// this wrapper, not the inner content, to SubContent.
        /// </summary>
        public virtual IContent Sub(Range range)
        {
            if (range.Begin == 0 && range.Length == this.Length)
                return this;
            else
                return new SubContent(this, range);
        }

        /// <summary>
        /// Equality is structural: same length and equal blocks in order, with the hash taken from
        /// the block sequence. The wrapped object itself is not compared.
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
