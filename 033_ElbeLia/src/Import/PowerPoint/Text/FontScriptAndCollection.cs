/*
 * Turns theme font references into a script-and-collection pair, merges those pairs down a style
 * chain, and looks up the resulting typeface in a font scheme. FromPowerPointThemeCode parses a
 * reference, Inherited combines a parent and child pair field by field, and Name picks one of six
 * font-scheme names. Either field may be null. Name treats a missing script as Latin, and any
 * collection other than Major as Minor.
 */
using System;
using DocumentFormat.OpenXml.Drawing;

namespace ElbeLia.Import.PowerPoint.Text;

internal record FontScriptAndCollection(ScriptType? ScriptType, FontCollectionIndexValues? Collection)
{
    /// <summary>
    /// Each of these expression-bodied properties builds a new instance on every read. Because this
    /// is a record, those instances still compare equal by value.
    /// </summary>
    public static FontScriptAndCollection LatinMajor =>
        new(ElbeLia.Import.PowerPoint.Text.ScriptType.Latin, FontCollectionIndexValues.Major);
    public static FontScriptAndCollection LatinMinor =>
        new(ElbeLia.Import.PowerPoint.Text.ScriptType.Latin, FontCollectionIndexValues.Minor);
    public static FontScriptAndCollection EastAsianMajor =>
        new(ElbeLia.Import.PowerPoint.Text.ScriptType.EastAsian, FontCollectionIndexValues.Major);
    public static FontScriptAndCollection EastAsianMinor =>
        new(ElbeLia.Import.PowerPoint.Text.ScriptType.EastAsian, FontCollectionIndexValues.Minor);
    public static FontScriptAndCollection ComplexScriptMajor =>
        new(ElbeLia.Import.PowerPoint.Text.ScriptType.ComplexScript, FontCollectionIndexValues.Major);
    public static FontScriptAndCollection ComplexScriptMinor =>
        new(ElbeLia.Import.PowerPoint.Text.ScriptType.ComplexScript, FontCollectionIndexValues.Minor);

    /// <summary>
    /// Checks the prefix first, then the suffix. For example, "+mn-ea" passes the "+mn" test and
    /// matches "-ea", so it returns EastAsianMinor. Any other text, such as a plain font name,
    /// falls through and returns null, which callers use to detect "not a theme code". A null code
    /// throws on the first StartsWith call.
    /// </summary>
    public static FontScriptAndCollection FromPowerPointThemeCode(string code)
    {
        if (code.StartsWith("+mj", StringComparison.Ordinal))
        {
            if (code.EndsWith("-lt", StringComparison.Ordinal)) return LatinMajor;
            if (code.EndsWith("-ea", StringComparison.Ordinal)) return EastAsianMajor;
            if (code.EndsWith("-cs", StringComparison.Ordinal)) return ComplexScriptMajor;
        }
        if (code.StartsWith("+mn", StringComparison.Ordinal))
        {
            if (code.EndsWith("-lt", StringComparison.Ordinal)) return LatinMinor;
            if (code.EndsWith("-ea", StringComparison.Ordinal)) return EastAsianMinor;
            if (code.EndsWith("-cs", StringComparison.Ordinal)) return ComplexScriptMinor;
        }
        return null;
    }

    /// <summary>
    /// A null side yields the other side unchanged, so both being null yields null.
    /// </summary>
    public static FontScriptAndCollection Inherited(FontScriptAndCollection parent, FontScriptAndCollection child)
    {
        if (parent == null) return child;
        if (child == null) return parent;

        // A child collection of None counts as unset. Parent Major with child None therefore
        // resolves to Major, not None.
        var collection = child.Collection is not null and not FontCollectionIndexValues.None
            ? child.Collection
            : parent.Collection;

        // The script type follows the same child-first rule, but with no None case. Only null
        // defers to the parent.
        return new FontScriptAndCollection(
            child.ScriptType ?? parent.ScriptType,
            collection);
    }

    public string Name(FontSchemeImport fontSchemeImport)
    {
        // See "IV-5.6.3 Use of typeface and font attributes" for how to search the font collection
        // From ECMA-376, Fourth Edition, Part 1 - Fundamentals And Markup Language Reference
        string fontName = (ScriptType, Collection) switch
        {
            (ElbeLia.Import.PowerPoint.Text.ScriptType.Latin, FontCollectionIndexValues.Major) => fontSchemeImport.LatinMajorFontName,
            (ElbeLia.Import.PowerPoint.Text.ScriptType.Latin, _) => fontSchemeImport.LatinMinorFontName,
            (ElbeLia.Import.PowerPoint.Text.ScriptType.EastAsian, FontCollectionIndexValues.Major) => fontSchemeImport.EastAsianMajorFontName,
            (ElbeLia.Import.PowerPoint.Text.ScriptType.EastAsian, _) => fontSchemeImport.EastAsianMinorFontName,
            (ElbeLia.Import.PowerPoint.Text.ScriptType.ComplexScript, FontCollectionIndexValues.Major) => fontSchemeImport.ComplexScriptMajorFontName,
            (ElbeLia.Import.PowerPoint.Text.ScriptType.ComplexScript, _) => fontSchemeImport.ComplexScriptMinorFontName,
            (_, FontCollectionIndexValues.Major) => fontSchemeImport.LatinMajorFontName,
            _ => fontSchemeImport.LatinMinorFontName
        };
        return fontName;
    }
}
