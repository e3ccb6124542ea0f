namespace Zaldaren.Design;

/// <summary>
/// Maps a font name for use in a different configuration.
/// </summary>
public interface IFontFaceTranslator
{
    #region methods
    /// <summary>
    /// Translates a font name from one configuration to another
    /// </summary>
    string Translate(string fontName);
    #endregion
}
