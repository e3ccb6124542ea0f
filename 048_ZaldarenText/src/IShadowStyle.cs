/*
 * Shadow described by a SizeF offset and a colour, with equality.
 */
using System;
using System.Drawing;

namespace Zaldaren.Text {
    public interface IShadowStyle : IEquatable<IShadowStyle> {
        SizeF Offset { get; }
        Color Color { get; }
    }
}
