using System;

namespace Zaldaren.Core;

/// <summary>
/// Applies a function to a value inside an expression, so that a null-conditional chain can convert
/// the value it reaches (x?.Map(v => (float)v)).
/// </summary>
public static class MapExtensions
{
    public static TResult Map<T, TResult>(this T value, Func<T, TResult> map) => map(value);
}
