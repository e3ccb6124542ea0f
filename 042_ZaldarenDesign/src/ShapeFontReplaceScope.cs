/*
 * Reach of a shape font replacement: the whole project or a single usage.
 */
namespace Zaldaren.Design;

public enum ShapeFontReplaceScope
{
    ProjectWide,
    SingleUsage
}
