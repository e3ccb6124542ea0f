/*
 * Small settable parts of a frame definition: a color scheme's name and file, font styles for
 * three text areas, characters to embed per style, sounds by id and URL, and string definitions
 * with style and uppercase flags.
 */
namespace Zaldaren.Design.Publish.Player;

public interface IPlayerFrameColorSchemeDefinition
{
    string Name { get; set; }
    string Filename { get; set; }
}

public interface IPlayerFrameFonts
{
    IPlayerFrameFontStyle Links { get; set; }
    IPlayerFrameFontStyle ProjectTitle { get; set; }
    IPlayerFrameFontStyle SlideTitles { get; set; }
}

public interface IPlayerFrameEmbedChars
{
    IPlayerFrameChars Bold { get; set; }
    IPlayerFrameChars Italic { get; set; }
    IPlayerFrameChars Regular { get; set; }
}

public interface IPlayerFrameSound
{
    string Id { get; set; }
    string Url { get; set; }
}

/// <summary>
/// Three separate bools, so any mix of styles, including none, can be set.
/// </summary>
public interface IPlayerFrameFontStyle
{
    bool Bold { get; set; }
    bool Italic { get; set; }
    bool Regular { get; set; }
}

public interface IPlayerFrameChars
{
    string Chars { get; set; }
}

public interface IPlayerFrameStringDefinition
{
    bool Bold { get; set; }
    string Id { get; set; }
    bool Italic { get; set; }
    bool Regular { get; set; }
    bool UnifiedUppercase { get; set; }
}
