/*
 * Implements IDocumentStateHelper by forwarding each call to the matching static
 * DocumentStateHelper method, so code that depends on the interface can be given a test double
 * instead.
 */
using System.Collections.Generic;

namespace Zaldaren.Text;

/// <summary>
/// Wraps the static <see cref="DocumentStateHelper"/> methods so that they can be mocked.
/// </summary>
public class DocumentStateHelperWrapper : IDocumentStateHelper
{
    #region Methods

    public IEnumerable<string> GetFontFaces(string documentState)
    {
        return DocumentStateHelper.GetFontFaces(documentState);
    }

    public IEnumerable<string> GetFontFaces(string documentState, bool includePlaceholderFonts)
    {
        return DocumentStateHelper.GetFontFaces(documentState, includePlaceholderFonts);
    }

    /// <summary>
    /// Unlike GetFontFaces, this leaves out BulletFont values and fonts of empty spans in blocks
    /// that have text.
    /// </summary>
    public IEnumerable<string> GetFontFacesForUsage(string documentState, bool includePlaceholderFonts)
    {
        return DocumentStateHelper.GetFontFacesForUsage(documentState, includePlaceholderFonts);
    }

    public string ReplaceFontFace(string documentState, string oldFontFaceName, string newFontFaceName)
    {
        // Passing false leaves placeholder font constants unchanged, the same as the static
        // method's default.
        return ReplaceFontFace(documentState, oldFontFaceName, newFontFaceName, false);
    }

    public string ReplaceFontFace(string documentState, string oldFontFaceName, string newFontFaceName, bool replacePlaceholderConstants)
    {
        return DocumentStateHelper.ReplaceFontFace(documentState, oldFontFaceName, newFontFaceName, replacePlaceholderConstants);
    }

    #endregion Methods
}
