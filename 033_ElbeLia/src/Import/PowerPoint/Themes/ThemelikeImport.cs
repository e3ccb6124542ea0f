/*
 * Builds lookup tables from a theme, possibly overridden, and from the presentation's table
 * styles, then resolves style references from shapes and tables against them. The constructor
 * turns the format scheme's fill, background fill, line and effect style lists into import objects
 * in document order. A list stays null when its scheme or list is absent. The ByReference methods
 * treat index 0 as "none" and index n as the nth list entry, and they put the reference's color,
 * or a fallback color, in place of the style's placeholder color. Table styles are keyed by style
 * ID, and unknown IDs get a fallback style.
 */
using ElbeLia.Import.PowerPoint.Colors;
using ElbeLia.Import.PowerPoint.Fills;
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Import.PowerPoint.Shapes;
using ElbeLia.Import.PowerPoint.Tables;
using ElbeLia.Import.PowerPoint.Text;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.Import.PowerPoint.Themes;

internal sealed class ThemelikeImport {
    public ThemelikeImport(PresentationImport presentationImport, ThemelikePart themelikePart) {
        if(themelikePart == null) {
            throw new ArgumentNullException(nameof(themelikePart));
        }

        ColorSchemeImport = new ColorSchemeImport(themelikePart.ColorScheme);
        FontSchemeImport = new FontSchemeImport(themelikePart.FontScheme);

        // Entries keep their document order because references address them by position; the same
        // holds for the other style lists below.
        if(themelikePart.FormatScheme?.FillStyleList is FillStyleList fillStyleList) {
            FillImports = fillStyleList.Elements().Select(element => FillImport.FromFillPropertiesElement(presentationImport.MediaStore, themelikePart.ThemePart, element, false)).ToList();
        }

        if(themelikePart.FormatScheme?.BackgroundFillStyleList is BackgroundFillStyleList backgroundFillStyleList) {
            BackgroundFillImports = backgroundFillStyleList.Elements().Select(element => FillImport.FromFillPropertiesElement(presentationImport.MediaStore, themelikePart.ThemePart, element, false)).ToList();
        }

        if(themelikePart.FormatScheme?.LineStyleList is LineStyleList lineStyleList) {
            LineImports = lineStyleList.Elements<Outline>().Select(outline => new LineImport(outline)).ToList();
        }

        if(themelikePart.FormatScheme?.EffectStyleList is EffectStyleList effectStyleList) {
            List<EffectImport> effectImports = [];
            foreach(EffectStyle effectStyle in effectStyleList.Elements<EffectStyle>()) {
                effectImports.Add(EffectImport.FromAnyChild(effectStyle));
            }
            EffectImports = effectImports;
        }

        // Table styles are read from the presentation part rather than the theme part, and each
        // one receives this instance. This block runs last, so the fill, line and effect lists are
        // already set if a table style uses this instance while it is built.
        if(presentationImport.PresentationPart.TableStylesPart is TableStylesPart tableStylesPart &&
           tableStylesPart.TableStyleList.Elements<TableStyleEntry>() is var tableStyleEntries) {
            Dictionary<string, TableCellStylesImport> tableStyleImportsByStyleId = [];
            foreach(TableStyleEntry tableStyleEntry in tableStyleEntries) {
                // Entries without a style ID are logged and skipped, since they could never be
                // looked up.
                if(tableStyleEntry.StyleId?.Value is not string styleId) {
                    PowerPointImportLog.AssertFail("Cannot get table style ID");
                    continue;
                }

                TableCellStylesImport tableStyleImport = new(presentationImport.MediaStore, this, tableStylesPart, tableStyleEntry);
                // Add throws on a duplicate style ID, which aborts the whole constructor.
                tableStyleImportsByStyleId.Add(styleId, tableStyleImport);
            }
            TableStyleImportsByStyleId = tableStyleImportsByStyleId;
        }
    }

    public ColorSchemeImport ColorSchemeImport { get; }

    public FontSchemeImport FontSchemeImport { get; }

    private IReadOnlyList<FillImport> FillImports { get; }

    private IReadOnlyList<FillImport> BackgroundFillImports { get; }

    private IReadOnlyList<LineImport> LineImports { get; }

    private IReadOnlyList<EffectImport> EffectImports { get; }

    private IReadOnlyDictionary<string, TableCellStylesImport> TableStyleImportsByStyleId { get; }

    public FillImport FillImportByReference(ThemelikeFillReference reference) {
        if(reference == null) {
            return null;
        }

        // The style's placeholder color is replaced by the reference's color, or by a
        // FallbackColorImport when the reference carries none.
        ColorImport replaceColorImport = reference.ReplaceColorImport ?? new FallbackColorImport();

        // A fill index is tried before a background fill index, and a reference with neither
        // yields null.
        if(reference.FillIndex is int fillIndex) {
            if(FillImports == null) {
                PowerPointImportLog.AssertFail("FillImports not set");
                return null;
            }

            // Indexes are one-based with 0 reserved for no fill, so Count itself is valid. With
            // three fills, index 3 returns FillImports[2], and index 4 is logged and returns null.
            if(fillIndex < 0 || fillIndex > FillImports.Count) {
                PowerPointImportLog.AssertFail("Invalid FillIndex");
                return null;
            }

            if(fillIndex == 0) {
                return new NoFillImport();
            }

            return FillImports[fillIndex - 1].ReplaceColorPlaceholder(replaceColorImport);
        }

        if(reference.BackgroundFillIndex is int backgroundFillIndex) {
            if(BackgroundFillImports == null) {
                PowerPointImportLog.AssertFail("BackgroundFillImports not set");
                return null;
            }

            if(backgroundFillIndex < 0 || backgroundFillIndex > BackgroundFillImports.Count) {
                PowerPointImportLog.AssertFail("Invalid BackgroundFillIndex");
                return null;
            }

            if(backgroundFillIndex == 0) {
                return new NoFillImport();
            }

            return BackgroundFillImports[backgroundFillIndex - 1].ReplaceColorPlaceholder(replaceColorImport);
        }

        return null;
    }

    public LineImport LineImportByReference(ThemelikeLineReference reference) {
        ColorImport replaceColorImport = reference.ReplaceColorImport ?? new FallbackColorImport();

        if(LineImports == null) {
            PowerPointImportLog.AssertFail("LineImports not set");
            return null;
        }

        // This uses the same one-based scheme as fills: 0 gives an empty line, and n gives
        // LineImports[n - 1].
        if(reference.Index < 0 || reference.Index > LineImports.Count) {
            PowerPointImportLog.AssertFail("Invalid LineIndex");
            return null;
        }

        if(reference.Index == 0) {
            return LineImport.None();
        }

        return LineImports[reference.Index - 1].ReplaceColorPlaceholder(replaceColorImport);
    }

    public EffectImport EffectImportByReference(ThemelikeEffectReference reference) {
        ColorImport replaceColorImport = reference.ReplaceColorImport ?? new FallbackColorImport();

        if(EffectImports == null) {
            PowerPointImportLog.AssertFail("EffectImports not set");
            return null;
        }

        if(reference.Index < 0 || reference.Index > EffectImports.Count) {
            PowerPointImportLog.AssertFail("Invalid EffectIndex");
            return null;
        }

        if(reference.Index == 0) {
            return EffectImport.None();
        }

        // A null effect entry yields null rather than an exception.
        return EffectImports[reference.Index - 1]?.ReplaceColorPlaceholder(replaceColorImport);
    }

    public TableCellStylesImport TableCellStylesImportByStyleId(PresentationImport presentationImport, string styleId) {
        var importsByTableStyleId = TableStyleImportsByStyleId;
        // This covers both a presentation without table styles and a style ID that is not in the
        // dictionary.
        TableCellStylesImport tableCellStylesImport = importsByTableStyleId != null && importsByTableStyleId.TryGetValue(styleId, out TableCellStylesImport value) ? value : null;
        if(tableCellStylesImport == null) {
            PowerPointImportLog.Logger.Warning("Style ID '{StyleId}' not found. This happens when a table is copied from one presentation to another.", styleId);
            // Unknown IDs never fail the import; the table gets the presentation import's fallback
            // cell style.
            return PresentationImport.FallbackCellTableStyleImport;
        }

        return tableCellStylesImport;
    }
}
