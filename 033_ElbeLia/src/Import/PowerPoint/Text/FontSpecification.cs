/*
 * Describes a text run's font as either a literal typeface name or a theme script-and-collection
 * reference that is resolved against a font scheme only when Name is called. Each public
 * constructor sets exactly one of the two properties and leaves the other null. Inherited merges
 * parent and child specifications, and Name turns the result into a typeface string.
 */
using System;

namespace ElbeLia.Import.PowerPoint.Text;

internal record FontSpecification
{
    public const string DefaultLatinMajorFontName = "Calibri Light";
    public const string DefaultLatinMinorFontName = "Calibri";
    public const string DefaultSymbolFontName = "Symbol";

    /// <summary>
    /// Anything that is not a recognised theme code is kept as a literal name. An empty string
    /// reaches the name constructor and throws ArgumentNullException.
    /// </summary>
    public static FontSpecification FromNameOrPowerPointThemeCode(string nameOrCode)
    {
        var fontScriptAndCollection = FontScriptAndCollection.FromPowerPointThemeCode(nameOrCode);
        if (fontScriptAndCollection != null)
        {
            return new FontSpecification(fontScriptAndCollection);
        }
        return new FontSpecification(nameOrCode);
    }

    /// <summary>
    /// A child with a literal name replaces the parent outright. Otherwise the
    /// script-and-collection pairs are merged. If the parent holds only a literal name, its pair is
    /// null, so the child's pair is kept as it is.
    /// </summary>
    public static FontSpecification Inherited(FontSpecification parent, FontSpecification child)
    {
        if (parent == null) return child;
        if (child == null) return parent;

        if (child.ExplicitName != null) return child;

        return new FontSpecification(
            FontScriptAndCollection.Inherited(parent.FontScriptAndCollection, child.FontScriptAndCollection));
    }

    public string? ExplicitName { get; }
    public FontScriptAndCollection FontScriptAndCollection { get; }

    public FontSpecification(string explicitName)
    {
        if (string.IsNullOrEmpty(explicitName)) throw new ArgumentNullException(nameof(explicitName));
        ExplicitName = explicitName;
    }

    public FontSpecification(FontScriptAndCollection fontScriptAndCollection)
    {
        if (fontScriptAndCollection == null) throw new ArgumentNullException(nameof(fontScriptAndCollection));
        FontScriptAndCollection = fontScriptAndCollection;
    }

    public string Name(FontSchemeImport fontSchemeImport)
    {
        if (ExplicitName != null) return ExplicitName;

        // Without a font scheme, a theme reference cannot be resolved, so the code reports an
        // assertion failure and returns the minor Latin default.
        if (fontSchemeImport != null) return FontScriptAndCollection.Name(fontSchemeImport);

        PowerPointImportLog.AssertFail("Invalid FontSpecification instance");
        return DefaultLatinMinorFontName;
    }
}
