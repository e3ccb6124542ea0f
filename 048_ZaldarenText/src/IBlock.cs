/*
 * Block of spans with its own block style, equatable, and sliceable by Range.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Text {
    public interface IBlock : IContentPart, IEquatable<IBlock> {
        IEnumerable<ISpan> Spans { get; }
        IBlock Sub(Range range);
        IBlockStyle Style { get; }
        ISpanStyle EndBlockSpanStyle { get; }
    }
}
