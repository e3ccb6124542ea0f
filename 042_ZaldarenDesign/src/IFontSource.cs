using System.Collections.Generic;
namespace Zaldaren.Design;

/// <summary>
/// Used for font substitution. GetFontFaces lists the faces in use, and ReplaceFont swaps every
/// reference to one of them.
/// </summary>
public interface IFontSource
{
    #region methods
    /// <summary>
    /// Gets a list of font faces that are being used by the font source.
    /// </summary>
    IEnumerable<string> GetFontFaces();

    /// <summary>
    ///  Replaces all references to oldFontName to new fontName.
    /// </summary>
    void ReplaceFont(string oldFontName, string newFontName);
    #endregion
}
