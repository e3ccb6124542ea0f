using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren;

public static class StringExtensions
{
    public static bool EqualsIgnoreCase(this string value, string other) => string.Equals(value, other, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Each part between <paramref name="separator"/>s with its first letter in upper case.
    /// </summary>
    public static string ToTitleCase(this string value, string separator) =>
        string.Join(separator, value.Split(new[] { separator }, StringSplitOptions.None)
            .Select(part => part.Length == 0 ? part : char.ToUpperInvariant(part[0]) + part.Substring(1)));

    /// <summary>
    /// Each part between any of <paramref name="separators"/> with its first letter in upper case.
    /// </summary>
    public static string ToTitleCase(this string value, string[] separators)
    {
        var builder = new System.Text.StringBuilder(value.Length);
        var startOfPart = true;
        for (var i = 0; i < value.Length; i++)
        {
            var separator = separators.FirstOrDefault(s => s.Length > 0 && string.CompareOrdinal(value, i, s, 0, s.Length) == 0);
            if (separator is not null)
            {
                builder.Append(separator);
                i += separator.Length - 1;
                startOfPart = true;
                continue;
            }

            builder.Append(startOfPart ? char.ToUpperInvariant(value[i]) : value[i]);
            startOfPart = false;
        }

        return builder.ToString();
    }

    public static bool EndsWithIgnoreCase(this string value, string suffix) => value.EndsWith(suffix, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// The MD5 of the string's UTF-8 bytes as 32 lowercase hex characters, as StreamExtensions.CalculateMd5 gives for a stream.
    /// </summary>
    public static string GetMd5(this string value)
    {
        using var md5 = System.Security.Cryptography.MD5.Create();
        byte[] hash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(value));
        return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
    }

    /// <summary>
    /// The value with every <paramref name="oldValue"/> replaced; a null value, or an empty or null
    /// <paramref name="oldValue"/>, gives the value back unchanged.
    /// </summary>
    public static string ReplaceIfPossible(this string value, string oldValue, string newValue) =>
        string.IsNullOrEmpty(value) || string.IsNullOrEmpty(oldValue) ? value : value.Replace(oldValue, newValue);

    /// <summary>
    /// Whether <paramref name="value"/> occurs in <paramref name="source"/> under the comparison
    /// (the framework's own overload stands only in later runtimes); false for a null source.
    /// </summary>
    public static bool Contains(this string source, string value, StringComparison comparisonType) =>
        source != null && source.IndexOf(value, comparisonType) >= 0;

    /// <summary>
    /// The value with its first letter lower-cased: "MyShape" gives "myShape"; a null or empty value
    /// comes back as it is.
    /// </summary>
    public static string ToCamelCase(this string value) =>
        string.IsNullOrEmpty(value) ? value : char.ToLowerInvariant(value[0]) + value.Substring(1);

    /// <summary>
    /// Joins the values that are not null or empty with the separator.
    /// </summary>
    public static string JoinNonEmpty(this IEnumerable<string> values, string separator) =>
        string.Join(separator, values.Where(value => !string.IsNullOrEmpty(value)));

    /// <summary>
    /// Joins the values that are not null or empty, one a line.
    /// </summary>
    public static string JoinNonEmptyWithNewLine(this IEnumerable<string> values) => values.JoinNonEmpty(Environment.NewLine);
}
