/*
 * Builds the paragraph and font style a piece of text ends up with by stacking layers. The stack
 * starts from a built-in default, adds the presentation's styles for the list level, and, for
 * placeholders only, adds slide master or notes master styles. Inherited merges two layers by
 * passing the later one as the child to ParagraphStyle.Inherited and FontImport.Inherited. Either
 * part of a style may be null when the source XML has no paragraph or run properties.
 */
using System.Linq;
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Import.PowerPoint.Placeholders;
using ElbeLia.Import.PowerPoint.Shapes;
using ElbeLia.Import.PowerPoint.Slides;

using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using TextParagraph = DocumentFormat.OpenXml.Drawing.Paragraph;

namespace ElbeLia.Import.PowerPoint.Text;

internal class ParagraphAndFontStyle
{
    /// <summary>
    /// If one side is null, the other side is returned as the same instance, and two nulls give
    /// null. Only when both sides exist is a new instance built, with each part merged by its own
    /// Inherited method.
    /// </summary>
    public static ParagraphAndFontStyle? Inherited(ParagraphAndFontStyle? parent, ParagraphAndFontStyle? child)
    {
        if (parent == null)
        {
            return child;
        }
        if (child == null)
        {
            return parent;
        }

        return new ParagraphAndFontStyle(
            ParagraphStyle.Inherited(parent.ParagraphStyle, child.ParagraphStyle),
            FontImport.Inherited(parent.FontImport, child.FontImport));
    }

    public static ParagraphAndFontStyle PowerPointDefault() =>
        new(ParagraphStyle.PowerPointDefault(), FontImport.PowerPointDefault);

    /// <summary>
    /// Title and Body each pick their own style set from the master, and every other category falls
    /// back to the "other" styles. The result is null when the master part is absent or the chosen
    /// style set is missing.
    /// </summary>
    public static ParagraphAndFontStyle? SlideMasterStyles(
        SlideMasterPart? slideMasterPart, 
        PlaceholderStyleCategory placeholderStyleCategory,
        int? listLevel)
    {
        if (slideMasterPart == null)
        {
            return null;
        }

        var nonListAndListStyles = placeholderStyleCategory switch
        {
            PlaceholderStyleCategory.Title => NonListAndListStyles.TitleStyles(slideMasterPart),
            PlaceholderStyleCategory.Body => NonListAndListStyles.BodyStyles(slideMasterPart),
            _ => NonListAndListStyles.OtherStyles(slideMasterPart)
        };

        return nonListAndListStyles?.StyleByListLevel(listLevel);
    }

    public static ParagraphAndFontStyle? NotesMasterStyles(
        NotesMasterPart? notesMasterPart, 
        int? listLevel)
    {
        if (notesMasterPart == null)
        {
            return null;
        }

        var nonListAndListStyles = NonListAndListStyles.NotesBodyStyles(notesMasterPart);
        return nonListAndListStyles?.StyleByListLevel(listLevel);
    }

    /// <summary>
    /// The layers are applied in this order: default, then presentation styles, then slide master
    /// styles for placeholders. Each later layer is passed as the child.
    /// </summary>
    public static ParagraphAndFontStyle NonLocal(
        PresentationImport presentationImport,
        SlidelikePart slidelikePart,
        Shapelike shapelike,
        int? listLevel)
    {
        var paragraphAndFontStyle = PowerPointDefault();

        var presentationParagraphAndFontStyle = presentationImport.NonListAndListStyles.StyleByListLevel(listLevel);
        // The null-forgiving operator holds because the parent is the non-null default, and
        // Inherited returns the parent when the child is null.
        paragraphAndFontStyle = Inherited(paragraphAndFontStyle, presentationParagraphAndFontStyle)!;
        
        // Non-placeholder shapes and shapes that hold a table stop at the presentation level and
        // never receive master styles.
        if (shapelike.IsPlaceholder == false || shapelike.Table != null)
        {
            return paragraphAndFontStyle;
        }

        var placeholderStyleCategory = shapelike.GetPlaceholderStyleCategory(slidelikePart);
        var slideMasterPartStyles = SlideMasterStyles(slidelikePart.AssociatedSlideMasterPart, placeholderStyleCategory, listLevel);

        // Still non-null, because the parent built above is non-null.
        return Inherited(paragraphAndFontStyle, slideMasterPartStyles)!;
    }

    /// <summary>
    /// Works like NonLocal for notes pages, but tables are not excluded, and the notes master
    /// supplies the last layer. A null notesMasterPart leaves the presentation-level result
    /// unchanged.
    /// </summary>
    public static ParagraphAndFontStyle NotesNonLocal(
        PresentationImport presentationImport,
        NotesMasterPart? notesMasterPart,
        Shapelike shapelike,
        int? listLevel)
    {
        var paragraphAndFontStyle = PowerPointDefault();

        var presentationParagraphAndFontStyle = presentationImport.NonListAndListStyles.StyleByListLevel(listLevel);
        paragraphAndFontStyle = Inherited(paragraphAndFontStyle, presentationParagraphAndFontStyle)!;

        if (shapelike.IsPlaceholder == false)
        {
            return paragraphAndFontStyle;
        }

        var notesMasterPartStyles = NotesMasterStyles(notesMasterPart, listLevel);

        return Inherited(paragraphAndFontStyle, notesMasterPartStyles)!;
    }

    /// <summary>
    /// Font settings come from the first DefaultRunProperties inside the paragraph properties. When
    /// either element is absent, the matching part stays null.
    /// </summary>
    public static ParagraphAndFontStyle FromParagraph(TextParagraph paragraph)
    {
        var paragraphProperties = paragraph.ParagraphProperties;
        var runProperties = paragraph.ParagraphProperties?.Elements<DefaultRunProperties>().FirstOrDefault();

        return new ParagraphAndFontStyle(paragraphProperties, runProperties);
    }

    public ParagraphStyle? ParagraphStyle { get; }

    public FontImport? FontImport { get; }

    /// <summary>
    /// Wraps parts that are already built; Inherited and PowerPointDefault use it.
    /// </summary>
    ParagraphAndFontStyle(ParagraphStyle? paragraphStyle, FontImport? fontImport)
    {
        ParagraphStyle = paragraphStyle;
        FontImport = fontImport;
    }

    /// <summary>
    /// Each part is created only when its XML element is given, and is otherwise left null.
    /// </summary>
    public ParagraphAndFontStyle(
        TextParagraphPropertiesType? paragraphProperties,
        TextCharacterPropertiesType? runProperties)
    {
        if (paragraphProperties != null)
        {
            ParagraphStyle = new ParagraphStyle(paragraphProperties);
        }
        if (runProperties != null)
        {
            FontImport = new FontImport(runProperties);
        }
    }
}
