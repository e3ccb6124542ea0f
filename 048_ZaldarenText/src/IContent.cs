/*
 * Content made of blocks, with equality and a Range-based Sub.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Text {
    public interface IContent : IContentPart, IEquatable<IContent> {
        IEnumerable<IBlock> Blocks { get; }
        IContent Sub(Range range);
    }
}
