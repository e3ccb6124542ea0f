using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Triggers;

/// <summary>
/// Orders names as people read them: runs of digits compare by their number, so "Button 2" comes
/// before "Button 10"; the rest compares by the current culture, ignoring case.
/// </summary>
public sealed class NaturalStringComparer : IComparer<string>
{
    public int Compare(string x, string y)
    {
        if (ReferenceEquals(x, y)) return 0;
        if (x == null) return -1;
        if (y == null) return 1;

        int i = 0, j = 0;
        while (i < x.Length && j < y.Length)
        {
            if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
            {
                int startX = i, startY = j;
                while (i < x.Length && char.IsDigit(x[i])) i++;
                while (j < y.Length && char.IsDigit(y[j])) j++;
                var digitsX = x.Substring(startX, i - startX).TrimStart('0');
                var digitsY = y.Substring(startY, j - startY).TrimStart('0');
                if (digitsX.Length != digitsY.Length) return digitsX.Length.CompareTo(digitsY.Length);
                var byDigits = string.CompareOrdinal(digitsX, digitsY);
                if (byDigits != 0) return byDigits;
            }
            else
            {
                int startX = i, startY = j;
                while (i < x.Length && !char.IsDigit(x[i])) i++;
                while (j < y.Length && !char.IsDigit(y[j])) j++;
                var byText = string.Compare(x.Substring(startX, i - startX), y.Substring(startY, j - startY), StringComparison.CurrentCultureIgnoreCase);
                if (byText != 0) return byText;
            }
        }
        return (x.Length - i).CompareTo(y.Length - j);
    }
}
