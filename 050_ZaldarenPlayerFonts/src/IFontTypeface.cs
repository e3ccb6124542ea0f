/*
 * Contract for emitting a typeface limited to chosen glyph indices, remapped through glyphMap,
 * either as a file or as bytes.
 */
using System.Collections.Generic;

namespace Zaldaren.Player.Fonts;
public interface IFontTypeface
{
    string TrySaveTypeface(string woffFolder, string targetFileName, IList<ushort> glyphIndices, IDictionary<ushort, ushort> glyphMap);
    byte[] TryGetBytes(IList<ushort> glyphIndices, IDictionary<ushort, ushort> glyphMap, bool updateCmap);
}
