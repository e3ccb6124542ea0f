using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.Toast;

/// <summary>
/// Whether a value is one of a few given values, as <c>type.In(ToastType.AppUpdate)</c>.
/// </summary>
internal static class InExtensions
{
    public static bool In<T>(this T value, params T[] values) =>
        values.Contains(value, EqualityComparer<T>.Default);
}
