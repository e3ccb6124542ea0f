/*
 * Holds the paragraph and font styles for one text-style source: one style for non-list paragraphs
 * plus nine per-level styles, indexed by list level 1 to 9. The static factories read the title,
 * body, other and notes styles from slide or notes masters and return null when a part or its
 * style element is missing. Inherited layers a child over a parent slot by slot. StyleByListLevel
 * then selects the slot for a paragraph's level. Any slot can be null when the source omits that
 * level, and the TextBodylike constructor never sets the non-list slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Presentation;
using DocumentFormat.OpenXml.Packaging;

namespace ElbeLia.Import.PowerPoint.Text;

internal class NonListAndListStyles
{
    public static NonListAndListStyles TitleStyles(SlideMasterPart slideMasterPart) =>
        slideMasterPart?.SlideMaster.TextStyles?.TitleStyle is { } style
            ? new NonListAndListStyles(style)
            : null;

    public static NonListAndListStyles BodyStyles(SlideMasterPart slideMasterPart) =>
        slideMasterPart?.SlideMaster.TextStyles?.BodyStyle is { } style
            ? new NonListAndListStyles(style)
            : null;

    public static NonListAndListStyles NotesBodyStyles(NotesMasterPart notesMasterPart) =>
        notesMasterPart?.NotesMaster.NotesStyle is { } style
            ? new NonListAndListStyles(style)
            : null;

    public static NonListAndListStyles OtherStyles(SlideMasterPart slideMasterPart) =>
        slideMasterPart?.SlideMaster.TextStyles?.OtherStyle is { } style
            ? new NonListAndListStyles(style)
            : null;

    /// <summary>
    /// Null on either side returns the other instance itself, not a copy. Otherwise the non-list
    /// slot and each level slot are merged through ParagraphAndFontStyle.Inherited, with the parent
    /// first and the child second.
    /// </summary>
    public static NonListAndListStyles Inherited(NonListAndListStyles parent, NonListAndListStyles child)
    {
        if (parent == null) return child;
        if (child == null) return parent;
        
        var paragraphAndFontStyle = ParagraphAndFontStyle.Inherited(
            parent.NonListParagraphAndFontStyle, child.NonListParagraphAndFontStyle);

        var lists = new List<ParagraphAndFontStyle>();
        // Zip pairs the levels positionally and stops at the shorter list. Both public
        // constructors always produce exactly nine entries, so the result keeps all nine levels.
        foreach (var (parentStyle, childStyle) in parent.ListParagraphAndFontStyles.Zip(child.ListParagraphAndFontStyles, (left, right) => (left, right)))
        {
            var style = ParagraphAndFontStyle.Inherited(parentStyle, childStyle);
            lists.Add(style);
        }

        return new NonListAndListStyles(paragraphAndFontStyle, lists);
    }

    private ParagraphAndFontStyle NonListParagraphAndFontStyle { get; }
    private List<ParagraphAndFontStyle> ListParagraphAndFontStyles { get; }

    /// <summary>
    /// Levels are one-based, so level 3 reads index 2. A null level means a paragraph with no list
    /// level and returns the non-list style. Zero, negative or values above 9 throw. The returned
    /// style may itself be null.
    /// </summary>
    public ParagraphAndFontStyle StyleByListLevel(int? listLevel)
    {
        var result = (listLevel is 1 or 2 or 3 or 4 or 5 or 6 or 7 or 8 or 9)
            ? ListParagraphAndFontStyles[listLevel.Value - 1]
            : (listLevel == null
                ? NonListParagraphAndFontStyle
                : throw new ArgumentException($"Unexpected level '{listLevel}'"));
        return result;
    }

    private NonListAndListStyles(ParagraphAndFontStyle nonListParagraphAndFontStyle,
        List<ParagraphAndFontStyle> listParagraphAndFontStyles)
    {
        NonListParagraphAndFontStyle = nonListParagraphAndFontStyle;
        ListParagraphAndFontStyles = listParagraphAndFontStyles;
    }

    public NonListAndListStyles(DocumentFormat.OpenXml.Presentation.TextListStyleType textListStyleType)
    {
        var defaultParagraphProperties = textListStyleType?.DefaultParagraphProperties;
        // Without default paragraph properties, the non-list slot stays null.
        if (defaultParagraphProperties != null) NonListParagraphAndFontStyle = StyleFromParagraphProperties(defaultParagraphProperties);

        var listDepths = 9;
        var lists = new List<ParagraphAndFontStyle>(listDepths);
        // SetCount grows the list to nine null entries without adding items one by one. AsSpan
        // then exposes the backing array so each slot can be assigned by index. The list must not
        // be resized while the span is in use.
        CollectionsMarshal.SetCount(lists, listDepths);
        var span = CollectionsMarshal.AsSpan(lists);
        // When the style element itself is null, every level receives null through the
        // null-conditional access.
        span[0] = StyleFromParagraphProperties(textListStyleType?.Level1ParagraphProperties!);
        span[1] = StyleFromParagraphProperties(textListStyleType?.Level2ParagraphProperties!);
        span[2] = StyleFromParagraphProperties(textListStyleType?.Level3ParagraphProperties!);
        span[3] = StyleFromParagraphProperties(textListStyleType?.Level4ParagraphProperties!);
        span[4] = StyleFromParagraphProperties(textListStyleType?.Level5ParagraphProperties!);
        span[5] = StyleFromParagraphProperties(textListStyleType?.Level6ParagraphProperties!);
        span[6] = StyleFromParagraphProperties(textListStyleType?.Level7ParagraphProperties!);
        span[7] = StyleFromParagraphProperties(textListStyleType?.Level8ParagraphProperties!);
        span[8] = StyleFromParagraphProperties(textListStyleType?.Level9ParagraphProperties!);
        ListParagraphAndFontStyles = lists;
}

    /// <summary>
    /// Fills only the nine level slots from the body-like source. NonListParagraphAndFontStyle is
    /// left null, so StyleByListLevel(null) on such an instance returns null.
    /// </summary>
    public NonListAndListStyles(TextBodylike textBodylike)
    {
        var listDepths = 9;
        var lists = new List<ParagraphAndFontStyle>(listDepths);
        CollectionsMarshal.SetCount(lists, listDepths);
        var span = CollectionsMarshal.AsSpan(lists);
        span[0] = StyleFromParagraphProperties(textBodylike?.Level1ParagraphProperties!);
        span[1] = StyleFromParagraphProperties(textBodylike?.Level2ParagraphProperties!);
        span[2] = StyleFromParagraphProperties(textBodylike?.Level3ParagraphProperties!);
        span[3] = StyleFromParagraphProperties(textBodylike?.Level4ParagraphProperties!);
        span[4] = StyleFromParagraphProperties(textBodylike?.Level5ParagraphProperties!);
        span[5] = StyleFromParagraphProperties(textBodylike?.Level6ParagraphProperties!);
        span[6] = StyleFromParagraphProperties(textBodylike?.Level7ParagraphProperties!);
        span[7] = StyleFromParagraphProperties(textBodylike?.Level8ParagraphProperties!);
        span[8] = StyleFromParagraphProperties(textBodylike?.Level9ParagraphProperties!);
        ListParagraphAndFontStyles = lists;
    }

    /// <summary>
    /// Pairs the paragraph properties with their first DefaultRunProperties child, which may be
    /// absent and is passed on as null. Null paragraph properties produce a null style rather than
    /// an empty one.
    /// </summary>
    internal static ParagraphAndFontStyle StyleFromParagraphProperties(TextParagraphPropertiesType paragraphProperties)
    {
        if (paragraphProperties == null) return null;

        var defaultRunProperties = paragraphProperties.GetFirstChild<DefaultRunProperties>();
        var properties = new ParagraphAndFontStyle(paragraphProperties, defaultRunProperties);
        return properties;
    }
}
