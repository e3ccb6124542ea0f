namespace ElbeLia.AI.Chat.Dev;

internal class ChatCopyHelper
{

    internal static string FormatForCsv(string input)
    {
        // Each row must stay on one line, so "a\r\nb" becomes "a b" and a lone "\r" is dropped.
        string newLine = input.Replace("\n", " "); // Replace newlines with space
        newLine = newLine.Replace("\r", ""); // Remove carriage returns

        // Escape quotes and wrap in quotes
        return "\"" + newLine.Replace("\"", "\"\"") + "\"";
    }
}
