/*
 * Decides value equality: the same reference or both null is equal, only one null is not, two
 * strings match ignoring case ("Abc" equals "ABC"), and anything else uses Equals.
 */
using System;

namespace Zaldaren.Wpf;

internal static class ObjectValueEquality
{
    internal static bool ValuesEqual(object? left, object? right)
    {
        if (ReferenceEquals(left, right))
        {
            return true;
        }

        if (left is null || right is null)
        {
            return false;
        }

        if (left is string leftString && right is string rightString)
        {
            return string.Equals(leftString, rightString, StringComparison.OrdinalIgnoreCase);
        }

        return left.Equals(right);
    }
}
