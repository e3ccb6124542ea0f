using System;
using System.Text;

namespace Zaldaren;

/// <summary>
/// <c>string.Replace(string, string, StringComparison)</c> of newer .NET, which net48 and the
/// served polyfill packages lack: replaces every match found with the given comparison.
/// </summary>
public static class StringPolyfill
{
    public static string Replace(this string text, string oldValue, string newValue, StringComparison comparisonType)
    {
        var result = new StringBuilder();
        var start = 0;
        int index;
        while ((index = text.IndexOf(oldValue, start, comparisonType)) >= 0)
        {
            result.Append(text, start, index - start).Append(newValue);
            start = index + oldValue.Length;
        }

        return result.Append(text, start, text.Length - start).ToString();
    }
}
