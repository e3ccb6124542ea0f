/*
 * Queries and rewrites font face names inside a document state held as a string. Replacements come
 * back as returned strings, since strings are immutable. Overloads add flags for including or
 * replacing placeholder fonts.
 */
using System.Collections.Generic;

namespace Zaldaren.Text {
    public interface IDocumentStateHelper {
        IEnumerable<string> GetFontFaces(string documentState);
        IEnumerable<string> GetFontFaces(string documentState, bool includePlaceholderFonts);
        IEnumerable<string> GetFontFacesForUsage(string documentState, bool includePlaceholderFonts);
        string ReplaceFontFace(string documentState, string oldFontFaceName, string newFontFaceName);
        string ReplaceFontFace(string documentState, string oldFontFaceName, string newFontFaceName, bool replacePlaceholderConstants);
    }
}
