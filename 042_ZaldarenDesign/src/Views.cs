/*
 * Defines integer view identifiers, plus a lookup from each identifier to its constant name that
 * is built by reflection over the public static int fields.
 */
using System.Collections;
using System.Collections.Frozen;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Zaldaren.Collections;

namespace Zaldaren.Design;

public static class Views
{
    public const int None = 0;
    public const int Start = 1;
    public const int Project = 2;
    public const int Preview = 3;
    public const int Slide = 11;
    public const int Master = 12;
    public const int QuickTab = 13;
    public const int ThreeSixtyDegreeMediaEditor = 14;
    public const int UserView = 20;

    /// <summary>
    /// Unmapped values give a fixed text: 11 gives "Slide", and 5 gives "Unknown view".
    /// </summary>
    public static string GetViewName(int view) => !ViewMap.TryGetValue(view, out var name) ? "Unknown view" : name;

    /// <summary>
    /// Two constants with the same value would make ToDictionary throw during type initialization.
    /// </summary>
    public static readonly IDictionary<int, string> ViewMap = typeof(Views)
        .GetFields(BindingFlags.Static | BindingFlags.Public)
        .Where(info => info.FieldType == typeof(int))
        .ToDictionary(info => (int)info.GetValue(null), info => info.Name).ToFrozenDictionary();
}
