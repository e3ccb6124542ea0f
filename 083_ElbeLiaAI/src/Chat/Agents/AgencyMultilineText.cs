using System.Linq;

namespace ElbeLia.AI.Chat.Agents;

/// <summary>
/// Text prepared for a YAML literal block: one kind of line break, and no whitespace at a line's
/// end (which a literal block cannot keep).
/// </summary>
internal static class AgencyMultilineText
{
    /// <summary>
    /// CR LF and lone CR become LF.
    /// </summary>
    public static string NormalizeLineBreaks(string text) =>
        text.Replace("\r\n", "\n").Replace('\r', '\n');

    public static string TrimTrailingWhitespacePerLine(string text) =>
        string.Join("\n", text.Split('\n').Select(line => line.TrimEnd()));
}
