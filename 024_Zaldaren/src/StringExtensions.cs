using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren;

public static class StringExtensions
{
    public static bool EqualsIgnoreCase(this string value, string other) => string.Equals(value, other, StringComparison.OrdinalIgnoreCase);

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
