using System;

namespace Zaldaren;

public static class StringExtensions
{
    public static bool EqualsIgnoreCase(this string value, string other) => string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
}
