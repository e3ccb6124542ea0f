/*
 * Converts integers into list-style labels: Format sends the codes M and m to Roman numerals and A
 * and a to repeated-letter labels, lowercasing for the lowercase codes, and hands any other format
 * string to the integer's culture-aware ToString.
 */
using System;
using System.Globalization;
using System.Text;

namespace Zaldaren.Text
{
    public static class IntFormatter
    {
        public static string Format(int i, string format)
        {
            if (Equals(format, "M")) return FormatRoman(i);
            if (Equals(format, "m")) return FormatRoman(i).ToLower(CultureInfo.InvariantCulture);
            if (Equals(format, "A")) return FormatAlpha(i);
            if (Equals(format, "a")) return FormatAlpha(i).ToLower(CultureInfo.InvariantCulture);
            return i.ToString(format, CultureInfo.CurrentCulture);
        }

        public static string FormatRoman(int i)
        {
            if (i < 1) throw new ArgumentOutOfRangeException();
            // Greedy subtraction from the largest value down, where pairs such as 900 "CM" keep
            // their place in the order; 1994 gives M, CM, XC, IV. There is no upper bound, so 5000
            // yields MMMMM.
            StringBuilder sb = new StringBuilder();
            AppendRoman(sb, 1000, "M", ref i);
            AppendRoman(sb, 900, "CM", ref i);
            AppendRoman(sb, 500, "D", ref i);
            AppendRoman(sb, 400, "CD", ref i);
            AppendRoman(sb, 100, "C", ref i);
            AppendRoman(sb, 90, "XC", ref i);
            AppendRoman(sb, 50, "L", ref i);
            AppendRoman(sb, 40, "XL", ref i);
            AppendRoman(sb, 10, "X", ref i);
            AppendRoman(sb, 9, "IX", ref i);
            AppendRoman(sb, 5, "V", ref i);
            AppendRoman(sb, 4, "IV", ref i);
            AppendRoman(sb, 1, "I", ref i);
            return sb.ToString();
        }

        public static void AppendRoman(StringBuilder sb, int value, String notation, ref int i)
        {
            while (i >= value)
            {
                sb.Append(notation);
                i -= value;
            }
        }

        public static string FormatAlpha(int i)
        {
            if (i < 1) throw new ArgumentOutOfRangeException();
            // Labels cycle every 780 values (26 letters times up to 30 repeats); 27 gives i=26,
            // n=1, so "AA", and 781 wraps back to "A".
            i = (i - 1) % 780;
            int n = i / 26;
            return new string((char) ('A' + (i - (n * 26))), n + 1);
        }
    }
}
