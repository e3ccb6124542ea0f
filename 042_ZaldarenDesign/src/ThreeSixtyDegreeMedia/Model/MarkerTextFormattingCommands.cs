namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

/// <summary>
/// Contains the command names for formatting commands sent to the host editor.
/// </summary>
public static class MarkerTextFormattingCommands
{
    /// <summary>Apply or toggle bold on the selected text.</summary>
    public const string Bold = "bold";

    /// <summary>Apply or toggle italic on the selected text.</summary>
    public const string Italic = "italic";

    /// <summary>Apply or toggle underline on the selected text.</summary>
    public const string Underline = "underline";

    /// <summary>Apply a font size to the selected text.</summary>
    public const string FontSize = "fontSize";

    /// <summary>Apply a font family to the selected text.</summary>
    public const string FontFamily = "fontFamily";

    /// <summary>Insert or toggle an ordered (numbered) list on the selection.</summary>
    public const string OrderedList = "insertOrderedList";

    /// <summary>Insert or toggle an unordered (bulleted) list on the selection.</summary>
    public const string UnorderedList = "insertUnorderedList";
}
