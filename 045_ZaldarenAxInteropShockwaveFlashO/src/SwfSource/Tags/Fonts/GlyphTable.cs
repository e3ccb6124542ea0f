/*
 * Maps character codes to glyphs on top of DictionaryBase. Keys, IndexOf and GetCharAtIndex all
 * work on codes sorted ascending, so a glyph's index is its rank by code, not its insertion order.
 */
using System.Collections;

namespace Zaldaren.AxInterop.ShockwaveFlashObjects.SwfSource.Tags.Fonts;
public sealed class GlyphTable : DictionaryBase {
    private ArrayList _keys = [];

    public void Add(char code, Glyph glyph) {
        _keys.Add(code);
        Dictionary.Add(code, glyph);
    }

    public void Remove(char code) {
        _keys.Remove(code);
        Dictionary.Remove(code);
    }

    public int IndexOf(char code) {
        return ((IList)Keys).IndexOf(code);
    }

    public char GetCharAtIndex(int index) {
        return (char)((IList)Keys)[index];
    }

    public Glyph this[char code] {
        // Returns null for a code not in the table.
        get => (Glyph)Dictionary[code];
        set {
            if (Dictionary[code] is null)
                _keys.Add(code);
            Dictionary[code] = value;
        }
    }

    public bool Contains(char code) {
        return Dictionary.Contains(code);
    }

    /// <summary>
    /// Builds a new sorted copy on every access, so code that reads Keys repeatedly sorts each
    /// time.
    /// </summary>
    public ICollection Keys => new SortedList(this).GetKeyList();

    public ICollection Values => Dictionary.Values;
}
