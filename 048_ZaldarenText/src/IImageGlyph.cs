/*
 * Inline image glyph with a size and equality, returning scaled glyphs on request.
 */
using System;
using System.Drawing;

namespace Zaldaren.Text {
    public interface IImageGlyph : IEquatable<IImageGlyph> {
        Image Image { get; }
        Size Size { get; }
        IImageGlyph Scaled(float scale);
    }
}
