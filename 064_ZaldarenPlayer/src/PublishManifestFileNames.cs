using System.Collections.Generic;

namespace Zaldaren.Player;

/// <summary>
/// The manifest names here are fixed, so the other manifest code and the publish output must use
/// the same spelling.
/// </summary>
public static class PublishManifestFileNames
{
    /// <summary>
    ///     The embedded font manifest for HTML5 published presentations
    /// </summary>
    public static string EmbeddedFontManifestFilename => "embedded font manifest.xml";

    /// <summary>
    ///     The manifest file for HTML5 font character data
    /// </summary>
    public static string FontCharacterManifestFilename => "font character manifest.xml";

    /// <summary>
    ///     The manifest file for HTML5 text data
    /// </summary>
    public static string TextDataListManifestFilename => "text manifest.xml";

    /// <summary>
    ///     The manifest file for HTML5 publish properties (eg transparent =true/false)
    /// </summary>
    public static string PublishPropertiesManifestFilename => "publish properties manifest.xml";

    /// <summary>
    /// Variable manifest file. Should be located within the resources folder during publish.
    /// </summary>
    public static string VariableManifestFilename => "variable manifest.xml";

    /// <summary>
    /// File manifest file. Should be located within the resources folder during publish.
    /// </summary>
    public static string FileManifestFilename => "file manifest.xml";

    /// <summary>
    /// Slide manifest file. Should be located within the resources folder during publish.
    /// </summary>
    public static string SlideManifestFilename => "slide manifest.xml";

    /// <summary>
    /// Quality manifest file. Should be located within the resources folder during publish.
    /// </summary>
    public static string QualityManifestFilename => "quality manifest.xml";

    /// <summary>
    /// This is a static field and not a read-only one, so any caller can add or remove names, and
    /// every later reader then sees the change.
    /// </summary>
    public static IList<string> AllManifestFiles = new List<string>
    {
        EmbeddedFontManifestFilename,
        FontCharacterManifestFilename,
        TextDataListManifestFilename,
        VariableManifestFilename,
        FileManifestFilename,
        SlideManifestFilename,
        PublishPropertiesManifestFilename,
        QualityManifestFilename,
    };
}
