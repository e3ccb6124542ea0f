/*
 * Settings holder for one font: its name, an asset name, a style and a character range, with no
 * logic of its own.
 */
using System.Drawing;

namespace Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen;
public sealed class FontDefinition {
    public string FontName {
        get;
        set;
    }

    public string AssetName {
        get;
        set;
    }

    public FontStyle Style {
        get;
        set;
    }

    public CharacterRange CharacterRange {
        get;
        set;
    }
}
