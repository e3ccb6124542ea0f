/*
 * Run of text carrying one span style, sliceable by Range.
 */
using System;

namespace Zaldaren.Text {
    public interface ISpan : IContentPart, IEquatable<ISpan> {
        ISpanStyle Style { get; }
        ISpan Sub(Range range);
    }
}
