namespace Zaldaren;

public static partial class CommonUtils
{
    /// <summary>
    /// The text without its line breaks (CR and LF are removed); null stays null.
    /// </summary>
    public static string StripLineBreaks(this string text) => text?.Replace("\r", string.Empty).Replace("\n", string.Empty);
}
