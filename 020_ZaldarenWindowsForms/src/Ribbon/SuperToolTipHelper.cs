/*
 * Formats tooltip text. Feature names get two fixed leading characters built from hex code points.
 * Word wrapping inserts a line break before a space wherever the text, measured with TextRenderer
 * in the given font, grows wider than the wrap width.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using SWLib = System.Windows.Forms;
using Font = System.Drawing.Font;

namespace Zaldaren.Windows.Forms.Ribbon;

[SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "<Pending>")]
public sealed class SuperToolTipHelper
{
    public static string IndentFeatureName(string featureName)
    {
        var unicharonecharpoint = char.ConvertFromUtf32(int.Parse("205f", NumberStyles.HexNumber));
        var unicharthreecharpoint = char.ConvertFromUtf32(int.Parse("2009", NumberStyles.HexNumber));
        return unicharonecharpoint + unicharthreecharpoint + featureName;
    }

    public static string WordWrap(string text, Font font, int wrapWidth)
    {
        var breakIndices = BreakIndices(text, font, wrapWidth);

        // Inserting from the highest index down keeps the lower indices valid: with breaks at 5
        // and 12, inserting at 12 first leaves position 5 untouched.
        var indicesDesc = (from idx in breakIndices
            orderby idx descending
            select idx).ToList();

        foreach (var idx in indicesDesc)
        {
            text = text.Insert(idx, Environment.NewLine);
        }

        return text;
    }

    private static IEnumerable<int> BreakIndices(string? val, Font font, int wrapWidth)
    {
        var spaceIndices = new List<int>();

        var lastIndex = -1;
        while (true)
        {
            lastIndex = val.IndexOf(" ", lastIndex + 1, StringComparison.Ordinal);
            if (lastIndex == -1) break;

            spaceIndices.Add(lastIndex);
        }

        // Text without spaces is never wrapped.
        if (!spaceIndices.Any()) yield break;

        var frag = 0;
        foreach (var idx in spaceIndices)
        {
            // Each fragment runs from the last break up to the current space; after a break it
            // starts with that space, which then begins the new line.
            if (NeedsWrap(val.Substring(frag, idx - frag), font, wrapWidth))
            {
                yield return idx;
                frag = idx;
            }
        }

        // When the tail is still too wide, the break goes at the last space, unless a break is
        // already there.
        if (NeedsWrap(val.Substring(frag), font, wrapWidth) && frag != spaceIndices.Last())
        {
            yield return spaceIndices.Last();
        }
    }

    private static bool NeedsWrap(string text, Font font, int wrapWidth)
    {
        return SWLib.TextRenderer.MeasureText(text, font).Width > wrapWidth;
    }
}
