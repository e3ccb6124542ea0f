/*
 * Holds one glyph: its outline shape, its advance (which FontUtility fills after multiplying by
 * 20), and the character code it stands for.
 */
using Zaldaren.AxInterop.ShockwaveFlashObjects.SwfSource.Tags.Shapes;

namespace Zaldaren.AxInterop.ShockwaveFlashObjects.SwfSource.Tags.Fonts;
public sealed class Glyph {
    private short _advance;

    private Shape _shape;

    private char _code;

    public short Advance {
        get => _advance;
        set => _advance = value;
    }

    public Shape Shape {
        get => _shape;
        set => _shape = value;
    }

    public char charCode {
        get => _code;
        set => _code = value;
    }
}
