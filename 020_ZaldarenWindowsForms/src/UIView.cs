/*
 * Gives numeric view identifiers and maps each back to its constant's name, for display or
 * logging.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reflection;

namespace Zaldaren.Windows.Forms;

public static class UIView
{
    public const int None = 0,
        Start = 1,
        Project = 2,
        Preview = 3,
        UserView = 10;

    /// <summary>
    /// Built once by reflection over the public static int fields, so any new int constant is
    /// picked up; ViewMap itself is skipped because its type is not int. Two constants with the
    /// same value would make ToDictionary throw when the class is first used.
    /// </summary>
    public static readonly IDictionary<int, string> ViewMap = typeof(UIView).GetFields(BindingFlags.Static | BindingFlags.Public)
                                                                            .Where(info => info.FieldType == typeof(int))
                                                                            .ToDictionary(info => (int)info.GetValue(null)!, info => info.Name)
                                                                            .ToImmutableDictionary();

    /// <summary>
    /// Example: 10 yields "UserView", while 5 is not in the map and yields "Unknown view".
    /// </summary>
    public static string GetViewName(int view)
        => ViewMap.TryGetValue(view, out var viewName)
               ? viewName
               : "Unknown view";
}
