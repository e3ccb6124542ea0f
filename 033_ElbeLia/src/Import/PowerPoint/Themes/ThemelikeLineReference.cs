/*
 * Converts a theme line reference element into a line style index and an optional replacement
 * color, and returns null for a null element.
 */
using ElbeLia.Import.PowerPoint.Colors;
using Serilog;
using DocumentFormat.OpenXml.Drawing;
using System;

namespace ElbeLia.Import.PowerPoint.Themes;

internal sealed class ThemelikeLineReference : ThemelikeSimpleReference {
    public static ThemelikeLineReference FromLineReference(LineReference reference) {
        if(reference == null) {
            return null;
        }

        // A missing index becomes 0, which the line lookup treats as no line.
        uint index = reference.Index?.Value ?? 0;
        ColorImport replaceColorImport = reference.HasChildren ? ColorImport.FromColorChoiceElement(reference.FirstChild) : null;
        return new ThemelikeLineReference((int)index, replaceColorImport);
    }

    private ThemelikeLineReference(int index, ColorImport replaceColorImport) : base(index, replaceColorImport) {
    }
}
