using System.Collections.Generic;
using Zaldaren.Globalization.Internal.Xliff.V1_2.ObjectModel;

namespace Zaldaren.Globalization.Internal.Xliff;

/// <summary>
///     A helper class which collapses all unsupported elements that don't have nested children of U/G elements
///     and converts them to a simple string. Currently these elements are the "mrk"-elements, because the
///     Zaldaren Motion Player cannot handle meta markers appearing within the translation source.
/// </summary>
internal static class XliffTranslationUnitTagHelper
{
    /// <summary>
    /// Recursively flattens collapsible elements into their children, keeping the order, so nested
    /// markers are removed at any depth. A null input gives an empty array, and null items are kept
    /// as they are.
    /// </summary>
    public static object[] CollapseUnsupportedElements(object?[]? items)
    {
        var result = new List<object?>();
        if (items == null)
        {
            return result.ToArray();
        }
        foreach (var item in items)
        {
            switch (item)
            {
                case ICollapsibleElement markupElement:
                    result.AddRange(CollapseUnsupportedElements(markupElement.Items));
                    break;
                default:
                    result.Add(item);
                    break;
            }
        }
        return result.ToArray();
    }
}
