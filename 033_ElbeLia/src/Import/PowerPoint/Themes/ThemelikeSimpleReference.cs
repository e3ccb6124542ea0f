/*
 * Holds a theme style index, where 0 means none, and an optional color that replaces the style's
 * placeholder color.
 */
using System;

namespace ElbeLia.Import.PowerPoint.Themes;

using Colors;

internal abstract class ThemelikeSimpleReference {
    protected ThemelikeSimpleReference(int index, ColorImport replaceColorImport) {
        Index = index;
        ReplaceColorImport = replaceColorImport;
    }

    public int Index { get; }

    public ColorImport ReplaceColorImport { get; }
}
