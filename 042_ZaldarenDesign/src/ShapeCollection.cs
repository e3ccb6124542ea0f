using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Zaldaren.Design;

/// <summary>
/// The shapes of a slide or state. This piece holds the numbering of names (shape names, asset
/// display names) shared by the model.
/// </summary>
public partial class ShapeCollection
{
    /// <summary>
    /// The highest number N among the strings of the exact form "searchString N" (searchString
    /// taken literally), or 0 when there is none: "Rect 3" gives 3 for "Rect", "Rect3" and
    /// "Rect 3a" don't count.
    /// </summary>
    internal static int FindLastNumberedString(string searchString, IEnumerable<string> strings)
    {
        var escapedSearchString = Regex.Escape(searchString);
        return strings.Select(str => Regex.Match(str, "^" + escapedSearchString + " (\\d+)$"))
            .Where(match => match.Success)
            .Select(match => int.Parse(match.Groups[1].Value)).DefaultIfEmpty(0).Max();
    }
}
