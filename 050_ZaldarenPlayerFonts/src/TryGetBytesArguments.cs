using System.Collections.Generic;

namespace Zaldaren.Player.Fonts;

/// <summary>
///     Describes the command line arguments used by the Xbap Console Application to obtain a WOFF font.
/// </summary>
public sealed class TryGetBytesArguments : CommandLineArguments
{
    /// <summary>
    /// The parameterless form lets the properties be set with init.
    /// </summary>
    public TryGetBytesArguments()
    {
    }

    /// <summary>
    /// Parsing of the given arguments is done by the base class.
    /// </summary>
    public TryGetBytesArguments(IEnumerable<string> commandLineArgs) : base(commandLineArgs)
    {
    }

    /// <summary>
    ///     A file path to the font file to load. This can be a file inside of a .zip file; however, no other
    ///     characters can preceed the actual path of the zip folder.
    /// </summary>
    public string FontFilePath { get; init; }

    /// <summary>
    ///     Index of font face in font file.
    /// </summary>
    public int FontFaceIndex { get; init; }

    public string FontFamilyName { get; init; }

    /// <summary>
    ///     Font weight property as specified by OpenType specification.
    /// </summary>
    public int FontOpenTypeWeight { get; init; }

    /// <summary>
    ///     Font stretch property as specified by OpenType specification.
    /// </summary>
    public int FontOpenTypeStretch { get; init; }

    public string FontInvariantStyleString { get; init; }

    public string FontLocaleName { get; init; }

    /// <summary>
    ///     Optional parameter postscriptName that indicates the exact font face being authored.
    /// </summary>
    public string FontPostscriptName { get; init; }

    /// <summary>
    ///     Optional parameter win32FamilyName that overrides the font family name.
    /// </summary>
    public string FontWin32Name { get; init; }

    /// <summary>
    ///     Optional parameter win32FaceName that overrides the font subfamily name.
    /// </summary>
    public string FontWin32SubName { get; init; }

    /// <summary>
    ///     A file that contains a range of glyph indices that need to be embedded in the font, one by one. Separated by
    ///     Environment.NewLine
    /// </summary>
    public string GlyphIndexFilePath { get; init; }

    /// <summary>
    ///     A parameter that instructs the console application to write the output font file, in WOFF format.
    /// </summary>
    public string OutPath { get; init; }

    /// <summary>
    ///     A file that contains the cMap that needs to be inserted into the font so it is ready to be browsed after the font
    ///     is extracted. It is 2 lines of text. First a comma seperated set of Cid indices, and next a comma seperated list of glyph
    ///     indices that match the position of the cid indices, mapping the Unicode index to the glyph. Separated by
    ///     Environment.NewLine
    /// </summary>
    public string GlyphMapFilePath { get; init; }

    /// <summary>
    ///     Whether to embed a new cMap table into the font...
    /// </summary>
    public bool UpdateCMap { get; init; }

    /// <summary>
    /// Passed to the helper as one of its command line arguments.
    /// </summary>
    public bool IsDebuggerAttached { get; init; }


    /// <summary>
    /// Whether the application using this should run as a developer, as determined from configuration.
    /// </summary>
    public bool IsDeveloperConfiguration { get; init; }

    /// <summary>
    /// A comma separated string of OpenType feature tags for enabling additional OpenType shaping features.
    /// This is relevant when <see cref="GlyphIndexFilePath"/> is used to specify glyphs that are ligature-forming sequences.
    /// </summary>
    public string EnabledFeatures { get; init; }
}
