/*
 * Shared size defaults: a default size of 74 by 74, with minimum and maximum sizes both zero.
 */
using System.Drawing;

namespace Zaldaren.Design;

internal static class CommonProperties
{
    internal static readonly Size DefaultSize = new(74, 74);
    internal static readonly Size DefaultMinimumSize = new(0, 0);
    internal static readonly Size DefaultMaximumSize = new(0, 0);
}
