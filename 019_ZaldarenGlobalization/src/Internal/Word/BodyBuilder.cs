/*
 * Turns a traversal of translation nodes into Word body content: a visitor receives each node
 * through Visit, writes rows into Open XML tables, and Finish flushes whatever is still pending.
 * In single-table mode one four-column table is appended to the body at once and receives every
 * text unit. In multi-table mode each displayed, non-suppressed node opens a fresh table and a
 * lazily built section header, and both reach the body only if at least one text unit followed.
 * Rich source text is split into rows, with vertically merged type and source cells, hyperlink
 * relationships, numbering definitions and embedded PNG previews.
 */
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing.Wordprocessing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Zaldaren.Globalization.Internal.Word;

using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Globalization.Properties;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.ProjectVisitor;
using Zaldaren.Text;
using Zaldaren.Text.Xml;
using A = DocumentFormat.OpenXml.Drawing;
using PIC = DocumentFormat.OpenXml.Drawing.Pictures;
using Color = DocumentFormat.OpenXml.Wordprocessing.Color;
using Drawing = DocumentFormat.OpenXml.Wordprocessing.Drawing;
using ParagraphProperties = DocumentFormat.OpenXml.Wordprocessing.ParagraphProperties;
using Paragraph = DocumentFormat.OpenXml.Wordprocessing.Paragraph;
using Hyperlink = DocumentFormat.OpenXml.Wordprocessing.Hyperlink;
using Numbering = DocumentFormat.OpenXml.Wordprocessing.Numbering;
using NumberingFormat = DocumentFormat.OpenXml.Wordprocessing.NumberingFormat;
using Text = DocumentFormat.OpenXml.Wordprocessing.Text;
using Picture = DocumentFormat.OpenXml.Drawing.Pictures.Picture;

/// <summary>
/// Visitor that owns the table being filled between calls, so Visit must be called in traversal
/// order and Finish exactly once at the end, or the last multi-table section is lost.
/// </summary>
internal sealed class BodyBuilder : IProjectNodeVisitor<ITranslationNode>
{
    /// <summary>
    /// Border width in the Open XML unit of eighths of a point, so 4 gives half-point lines; it
    /// also sizes the border of the row-number runs.
    /// </summary>
    private const int TableBorderSize = 4;
    private const string TableBorderColor = "AEAAAA";
    /// <summary>
    /// Cell margin in twentieths of a point (dxa): 72 is 0.05 inch.
    /// </summary>
    private const short TableMarginWidth = 72;
    private const string SpanIdentifierShadingColor = "E7E6E6";
    /// <summary>
    /// Column widths in dxa; 825 + 1706 + 3910 + 2991 = 9432, the same total as the 1800 + 7632
    /// section header table, so both line up.
    /// </summary>
    private const int IdWidth = 825;
    private const int TypeWidth = 1706;
    private const int SourceWidth = 3910;
    internal const int TranslationWidth = 2991;

    /// <summary>
    /// Table currently receiving rows. In single-table mode it is already in the body; in
    /// multi-table mode it stays detached until AppendTableIfNeeded.
    /// </summary>
    private Table? table;
    /// <summary>
    /// Deferred iterator from CreateSectionHeader; its elements, including any image part, are only
    /// built when Body.Append enumerates it.
    /// </summary>
    private IEnumerable<OpenXmlElement> sectionHeader;
    /// <summary>
    /// Set by the first text unit of a section so that sections without units are dropped instead
    /// of emitted as empty tables.
    /// </summary>
    private bool tableHasContent;
    /// <summary>
    /// Counter for DocProperties ids; incremented before use, so the first picture gets id 1 and
    /// each later picture a new one.
    /// </summary>
    private uint lastDocPropertiesId;

    private readonly MainDocumentPart mainPart;
    private readonly IGlobalizationExportSettings options;
    private readonly ITranslationPropertiesHelper levelCalculator;
    /// <summary>
    /// Id length handed to CreateId for rows in multi-table mode.
    /// </summary>
    private readonly int idSize;

    public Body Body { get; }

    public BodyBuilder(
        MainDocumentPart mainPart,
        Body body,
        IGlobalizationExportSettings options,
        ITranslationPropertiesHelper levelCalculator, int idSize)
    {
        // This mutates the caller's settings object, so after construction the settings report
        // multi-table export whenever the original text column is requested.
        if (options.WordExportSingleTable && options.WordIncludeOriginalTextColumn)
        {
            // will break the indexing
            options.WordExportSingleTable = false;
        }

        this.Body = body;
        this.mainPart = mainPart;
        this.options = options;
        this.levelCalculator = levelCalculator;
        this.idSize = idSize;
    }

    public void OnTraversalStart()
    {
    }

    /// <summary>
    /// Chooses the layout per node from the settings, which the constructor may already have
    /// switched off for single-table mode.
    /// </summary>
    public void Visit(ITranslationNode node)
    {
        if (options.WordExportSingleTable)
        {
            BuildSingleTableBody(node);
        }
        else
        {
            BuildMultiTableBody(node);
        }
    }

    /// <summary>
    /// Needed only for multi-table mode: the last section's table is still detached when traversal
    /// ends.
    /// </summary>
    public void Finish()
    {
        AppendTableIfNeeded();
    }

    /// <summary>
    /// Creates the table and its repeating header row on the first call only, whatever the node
    /// type, then adds a row only for text units; section headers are ignored in this layout.
    /// </summary>
    private void BuildSingleTableBody(ITranslationNode top)
    {
        if (table is null)
        {
            // Appended to the body immediately, unlike the multi-table path, so later rows land
            // directly in the document.
            table = Body.AppendChild(CreateStyledTable(IdWidth, TypeWidth, SourceWidth, TranslationWidth));

            var tr = table.AppendChild(new TableRow());
            // TableHeader makes Word repeat this row on every page; CantSplit keeps a row from
            // breaking across pages.
            tr.AppendChild(new TableRowProperties(new TableHeader(), new CantSplit()));

            tr.AppendChild(CreateTableHeaderCell(Resources.IdColumnHeader, IdWidth));
            tr.AppendChild(CreateTableHeaderCell(Resources.Type, TypeWidth));
            tr.AppendChild(CreateTableHeaderCell(Resources.SourceContext, SourceWidth));
            tr.AppendChild(CreateTableHeaderCell(Resources.Translation, TranslationWidth));
        }

        if (top is ITranslationTextUnit item)
        {
            // The single table has no section GUIDs: its ids are whole GUIDs (16 bytes), as the
            // single-table import (SingleTranslationLoader) looks them up.
            AddUnitToTable(item, 4 * TableBorderSize);
        }
    }

    /// <summary>
    /// A displayed node first flushes the previous section, then starts a new header and table; a
    /// text unit marks the current table as having content and adds its rows. Any other node is
    /// ignored.
    /// </summary>
    private void BuildMultiTableBody(ITranslationNode top)
    {
        if (top is IDisplayedTranslationNode header && top is not ISuppressedDisplayedTranslationNode)
        {
            // Must come before sectionHeader and table are replaced, since the flush appends the
            // current values of both.
            AppendTableIfNeeded();

            // Only the iterator is stored here; no header element exists until the table is
            // appended.
            sectionHeader = CreateSectionHeader(header);

            table = CreateStyledTable(IdWidth, TypeWidth, SourceWidth, TranslationWidth);

            var tr = table.AppendChild(new TableRow());
            tr.AppendChild(new TableRowProperties(new TableHeader(), new CantSplit()));

            tr.AppendChild(CreateTableHeaderCell(Resources.IdColumnHeader, IdWidth));
            tr.AppendChild(CreateTableHeaderCell(Resources.Type, TypeWidth));
            tr.AppendChild(CreateTableHeaderCell(Resources.SourceContext, SourceWidth));
            tr.AppendChild(CreateTableHeaderCell(Resources.Translation, TranslationWidth));
        }
        else if (top is ITranslationTextUnit item)
        {
            // A text unit arriving before any header would reach the null-forgiven table below, so
            // the traversal is expected to yield a header first.
            tableHasContent = true;
            AddUnitToTable(item, idSize);
        }
    }

    /// <summary>
    /// Appends the section header elements and then the table, keeping them in document order, and
    /// clears the flag so a second call without new content appends nothing.
    /// </summary>
    private void AppendTableIfNeeded()
    {
        if (tableHasContent)
        {
            Body.Append(sectionHeader);

            Body.AppendChild(table!);

            tableHasContent = false;
        }
    }

    /// <summary>
    /// Rich units (RTF or document format) become one row per block pair from
    /// BlockToTableCellConverter, with the id repeated and the type and source cells merged down;
    /// other units get a single row whose translation cell starts as a copy of the source text.
    /// </summary>
    private void AddUnitToTable(ITranslationTextUnit item, int idLength)
    {
        if (TranslationUnitFormatHelper.IsRtfOrDocument(item.TranslationUnitFormat))
        {
            // Row counter within this unit; 0 marks the row that starts the vertical merge.
            var index = 0;
            var sourceDocument = Serializer.LoadDocument(item.FlattenedSourceDocument);
            var linkIdToHyperlinkTarget = new Dictionary<Guid, string>();

            if (item is ITranslationUnitWithHyperlinks twh)
            {
                // Collects every non-empty link id from the spans of the flattened source; a
                // repeated id just overwrites the same dictionary entry, but a new relationship
                // part is added each time.
                foreach (var linkId in sourceDocument.Content.Blocks.SelectMany(block => block.Spans).Select(span => span.Style.LinkId).OfType<Guid>().Where(guid => guid != Guid.Empty))
                {
                    var hyperlinkData = twh.GetHyperlinkDataForLinkId(linkId);

                    // Targets that are blank, missing or not parseable as a URI are skipped, and
                    // their spans are later written as plain runs.
                    if (!string.IsNullOrWhiteSpace(hyperlinkData?.HyperlinkTarget) &&
                        Uri.TryCreate(hyperlinkData.HyperlinkTarget.Trim(), UriKind.RelativeOrAbsolute, out var uri))
                    {
                        if (uri.IsAbsoluteUri)
                        {
                            // Rebuilds absolute URIs from their AbsoluteUri form, so the
                            // relationship stores the escaped absolute string.
                            uri = new Uri(uri.AbsoluteUri);
                        }

                        // The true argument marks the relationship as external; its generated id
                        // is what Hyperlink elements reference.
                        var relationship = mainPart.AddHyperlinkRelationship(uri, true);

                        linkIdToHyperlinkTarget[linkId] = relationship.Id;
                    }
                }
            }

            // Pairs the original source blocks with the flattened ones; materialised to a list
            // because it is both iterated here and counted inside GetParagraphs.
            var blocksWithSplits =
                BlockToTableCellConverter.ConvertContent(Serializer.LoadDocument(item.SourceDocument).Content,
                    sourceDocument.Content).ToList();

            foreach (var rowOfCells in blocksWithSplits)
            {
                var tr = table!.AppendChild(new TableRow());
                tr.AppendChild(new TableRowProperties(new CantSplit()));

                tr.AppendChild(CreateTextCell(item.TranslationNodeGuid.CreateId(idLength), IdWidth));
                // With index 0 the cell holds the type text and restarts the merge; later rows get
                // an empty continuation cell, so with three rows the type shows once over all
                // three.
                tr.AppendChild(CreateVerticalMergingCell(index, [
                    new Paragraph(new Run(new Text(levelCalculator.TypeString(item))))
                ], TypeWidth));
                // GetParagraphs is lazy and CreateVerticalMergingCell only enumerates content when
                // index is 0, so the paragraphs and their numbering definitions are built once per
                // unit, not once per row.
                tr.AppendChild(CreateVerticalMergingCell(index, GetParagraphs(sourceDocument, linkIdToHyperlinkTarget, blocksWithSplits), SourceWidth));
                // The translation cell comes ready-made from the converter and is the only per-row
                // content besides the id.
                tr.AppendChild(rowOfCells.TranslationCell);
                index++;
            }
        }
        else
        {
            var tr = table!.AppendChild(new TableRow());
            tr.AppendChild(CreateTextCell(item.TranslationNodeGuid.CreateId(idLength), IdWidth));
            tr.AppendChild(CreateTextCell(levelCalculator.TypeString(item), TypeWidth));
            tr.AppendChild(CreateTextCell(item.SourceText, SourceWidth));
            // Source text is written into the translation column as well, giving the translator
            // text to overwrite.
            tr.AppendChild(CreateTextCell(item.SourceText, TranslationWidth));
        }
    }

    /// <summary>
    /// Iterator yielding a heading paragraph, a two-column table with the node id and GUID, an
    /// optional preview-image row, and a trailing empty paragraph.
    /// </summary>
    private IEnumerable<OpenXmlElement> CreateSectionHeader(IDisplayedTranslationNode headerNode)
    {
        yield return CreateHeaderParagraph(
            headerNode.TranslationSectionHeader,
            levelCalculator.CalculateOutlineLevel(headerNode)
        );

        // 1800 + 7632 = 9432 dxa, matching the width of the main tables.
        var headerTable = CreateStyledTable(1800, 7632);

        var tr = headerTable.AppendChild(new TableRow());
        tr.AppendChild(CreateTableHeaderCell(levelCalculator.IdString(headerNode), 1800));
        tr.AppendChild(CreateTextCell(headerNode.TranslationNodeGuid.ToString(), 7632));

        // Previews are only created when the original text column is requested.
        if (options.WordIncludeOriginalTextColumn)
        {
            // Order matters: the suppressed check comes first, and a full-size source wins over a
            // normal one; a normal thumbnail is requested at size 576.
            Image? img = headerNode switch
            {
                ISuppressedThumbnailSource => null,
                IFullSizeThumbnailSource thumb => thumb.CreateFullSizeThumbnail(),
                IThumbnailSource normal => normal.CreateThumbnail(576).Image,
                _ => null
            };

            // The image is only needed while CreatePictureElement copies it into the package, so
            // it is disposed before the header table is yielded; using accepts a null value.
            using (img)
            {
                if (img is not null)
                {
                    tr = headerTable.AppendChild(new TableRow());
                    tr.AppendChild(CreateTableHeaderCell(Resources.PreviewImage, 1800));
                    tr.AppendChild(new TableCell(new TableCellProperties(new TableCellWidth { Width = 7632.ToString(), Type = TableWidthUnitValues.Dxa }), new Paragraph(new Run(CreatePictureElement(headerNode, img)))));
                }
            }
        }

        yield return headerTable;

        // allows spacing after the table before the next part
        yield return new Paragraph();
    }

    /// <summary>
    /// Stores the image as a new PNG part of the main document and returns an inline Drawing that
    /// references that part by relationship id.
    /// </summary>
    private Drawing CreatePictureElement(IDisplayedTranslationNode headerNode, Image image)
    {
        ImagePart imagePart = mainPart.AddImagePart(ImagePartType.Png);
        using var memoryStream = new MemoryStream();

        // Save drawing image to the memory stream
        image.Save(memoryStream, ImageFormat.Png);
        // The stream must be rewound after saving, otherwise FeedData would read from the end and
        // store nothing.
        memoryStream.Seek(0, SeekOrigin.Begin);

        // Load the memory stream into the image part
        imagePart.FeedData(memoryStream);

        // Get the relationship id
        string relationshipId = mainPart.GetIdOfPart(imagePart);

        // Setup the image drawing information
        var imageToFit = image.Size.ScaleToFit(new Size(400, 400));
        // Open XML measures drawings in EMU: 914400 per inch divided by 96 pixels per inch gives
        // 9525, so a 400-pixel side becomes 3,810,000 EMU.
        double emuPerPixel = 9525;
        var widthEmus = imageToFit.Width * emuPerPixel;
        var heightEmus = imageToFit.Height * emuPerPixel;

        // Incremented before use so each picture in the document gets its own DocProperties id.
        this.lastDocPropertiesId++;

        // openxml to create image from https://docs.microsoft.com/en-us/office/open-xml/how-to-insert-a-picture-into-a-word-processing-document
        return new Drawing(
            new Inline(
                    new Extent { Cx = (long)widthEmus, Cy = (long)heightEmus },
                    new EffectExtent
                        { LeftEdge = 19050L, TopEdge = 19050L, RightEdge = 19050L, BottomEdge = 19050L },
                    new DocProperties()
                        { Id = (UInt32Value)this.lastDocPropertiesId, Name = headerNode.TranslationSectionHeader },
                    new NonVisualGraphicFrameDrawingProperties(new A.GraphicFrameLocks { NoChangeAspect = true }),
                    new A.Graphic(
                        new A.GraphicData(
                            new Picture(
                                new PIC.NonVisualPictureProperties(
                                    new PIC.NonVisualDrawingProperties()
                                    {
                                        Id = (UInt32Value)0U, Name = headerNode.TranslationSectionHeader
                                    },
                                    new PIC.NonVisualPictureDrawingProperties()),
                                new PIC.BlipFill(
                                    new A.Blip(
                                        new A.BlipExtensionList(new A.BlipExtension
                                        {
                                            Uri = "{28A0092B-C50C-407E-A947-70E740481C1C}"
                                        })
                                    )
                                    {
                                        // Embed ties the blip to the image part added above;
                                        // without it the picture would have no data.
                                        Embed = relationshipId, CompressionState = A.BlipCompressionValues.Print,
                                    },
                                    new A.Stretch(new A.FillRectangle())),
                                new PIC.ShapeProperties(
                                    new A.Transform2D(
                                        new A.Offset { X = 0L, Y = 0L },
                                        new A.Extents { Cx = (long)widthEmus, Cy = (long)heightEmus }),
                                    new A.PresetGeometry(new A.AdjustValueList()) { Preset = A.ShapeTypeValues.Rectangle },
                                    new A.Outline(new A.SolidFill(new A.PresetColor()
                                        { Val = A.PresetColorValues.Black })) { Width = 12700 }))
                        )
                        { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" }))
            {
                // Zero distances keep text from being pushed away from the inline picture.
                DistanceFromTop = 0U,
                DistanceFromBottom = 0U,
                DistanceFromLeft = 0U,
                DistanceFromRight = 0U
            });
    }

    /// <summary>
    /// Builds one paragraph per block pair, in order, with list numbering, an optional row-number
    /// marker and hyperlink-wrapped runs.
    /// </summary>
    private IEnumerable<Paragraph> GetParagraphs(IDocument doc, Dictionary<Guid, string> linkIdToHyperlinkTarget, List<BlockToTableCellConverter> blocksWithSplits)
    {
        var listStyleToListLevelDictionary = new Dictionary<IBlock, int>();
        // Runs once per enumeration and may add numbering definitions to the package; null means
        // no list paragraphs.
        var numberId = AddListStyles(doc, listStyleToListLevelDictionary);

        var splitCount = 0;

        // Markers appear only when more than one block has non-empty text, e.g. three blocks with
        // one empty still counts two and turns them on.
        var spanIdentifier = blocksWithSplits.Count(converter => !string.IsNullOrEmpty(converter.FlattenedBlock.ToString())) > 1;

        foreach (var blockConversion in blocksWithSplits)
        {
            var paragraph = new Paragraph(GetParagraphProperties(blockConversion.FlattenedBlock, listStyleToListLevelDictionary, numberId));

            if (spanIdentifier)
            {
                // splitCount rises for every block, empty ones included, so the markers read 1, 2,
                // 3 and match the row order of the split table.
                paragraph.AppendChild(new Run(new RunProperties(
                        new Border { Val = BorderValues.Single, Size = TableBorderSize },
                        new Shading { Val = ShadingPatternValues.Solid, Color = SpanIdentifierShadingColor }
                    ), new Text(
                        (++splitCount).ToString()))
                );
            }

            foreach (var span in blockConversion.CorrespondingFlattenedSpans)
            {
                // Only spans whose link id got a relationship in AddUnitToTable become hyperlinks;
                // the rest fall through to plain runs.
                if (span.Style.LinkId is { } guid && guid != Guid.Empty && linkIdToHyperlinkTarget.TryGetValue(guid, out var relationshipId))
                {
                    var run = GetRunForSpan(span);

                    // GetRunForSpan always supplies RunProperties, so the default link color and
                    // underline are only added when the span style did not set its own.
                    if (run.RunProperties!.Color is null)
                    {
                        run.RunProperties.Color = new Color { Val = "#0000FF".Replace("#", "", StringComparison.Ordinal) };
                    }
                    if (run.RunProperties!.Underline is null)
                    {
                        run.RunProperties.Underline = new Underline { Val = UnderlineValues.Single };
                    }

                    paragraph.AppendChild(new Hyperlink(run)
                    {
                        Id = relationshipId
                    });
                }
                else
                {
                    paragraph.AppendChild(GetRunForSpan(span));
                }
            }

            yield return paragraph;
        }
    }

    /// <summary>
    /// Adds one abstract numbering definition and one numbering instance for this document and
    /// fills the map from each list block to its level index; returns the instance id, or null
    /// without touching the package when no block has a real list style.
    /// </summary>
    private int? AddListStyles(IDocument doc, Dictionary<IBlock, int> listStyleToListLevelDictionary)
    {
        if (!doc.Content.Blocks.Select(block => block.Style.ListStyle).Distinct().Any(style => style is not null && !style.IsNone))
        {
            return null;
        }

        // A package without a numbering part gets an empty Numbering root saved into a new part
        // before definitions are added.
        if (mainPart.NumberingDefinitionsPart is null)
        {
            mainPart.AddNewPart<NumberingDefinitionsPart>();
            new Numbering().Save(mainPart.NumberingDefinitionsPart);
        }

        var numberingDefinitionsPart = mainPart.NumberingDefinitionsPart.Numbering;

        // Ids are count plus one, which assumes existing ids run 1..n; each call creates a new
        // definition, so each unit's lists number independently.
        var abstractNumId = numberingDefinitionsPart.Elements<AbstractNum>().Count() + 1;

        var abstractNum = new AbstractNum { AbstractNumberId = abstractNumId };

        var level = 0;
        // List blocks are grouped by indent (null counts as 0) and sorted ascending. Levels are
        // assigned consecutively, so indents 0 and 2 become levels 0 and 1, while the indentation
        // still uses the indent value: (1 + 0) * 720 = 720 and (1 + 2) * 720 = 2160 twips.
        foreach (var group in doc.Content.Blocks.Where(block => block.Style.ListStyle is not null && !block.Style.ListStyle.IsNone)
                     .ToLookup(block => block.Style.IndentLevel.GetValueOrDefault(), block => block).OrderBy(group => group.Key))
        {
            var blocksToTrack = group.ToArray();

            // The first block of each indent group decides that level's style for the whole group.
            var listStyle = blocksToTrack[0].Style.ListStyle!;

            // A start of 0 or null becomes 1.
            var lvlToAdd = new Level
            {
                LevelIndex = level,
                StartNumberingValue = new StartNumberingValue
                {
                    Val = listStyle.Start == 0 ? 1 : listStyle.Start ?? 1
                },
                PreviousParagraphProperties = new PreviousParagraphProperties(new Indentation
                    {
                        Left = ((1 + group.Key) * 720).ToString(),
                        Hanging = "360"
                    }
                ),
            };

            if (listStyle.ListType == ListType.Bullet)
            {
                lvlToAdd.NumberingFormat = new NumberingFormat { Val = NumberFormatValues.Bullet };
                // Falls back to the bullet character U+2022 when the style gives none.
                lvlToAdd.LevelText = new LevelText { Val = (listStyle.BulletChar?.ToString() ?? '\x2022'.ToString()) };
                lvlToAdd.NumberingSymbolRunProperties = new NumberingSymbolRunProperties
                {
                    RunFonts = new DocumentFormat.OpenXml.Wordprocessing.RunFonts
                    {
                        Ascii = listStyle.BulletFont,
                        ComplexScript = listStyle.BulletFont,
                        EastAsia = listStyle.BulletFont,
                        HighAnsi = listStyle.BulletFont
                    }
                };
            }
            else
            {
                lvlToAdd.NumberingFormat = new NumberingFormat { Val = listStyle.ListType switch
                {
                    ListType.None => NumberFormatValues.None,
                    ListType.Bullet => NumberFormatValues.Bullet,
                    ListType.ListNumberedAsArabic => NumberFormatValues.Decimal,
                    ListType.ListNumberAsLCLetter => NumberFormatValues.LowerLetter,
                    ListType.ListNumberAsUCLetter => NumberFormatValues.UpperLetter,
                    ListType.ListNumberAsLCRoman => NumberFormatValues.LowerRoman,
                    ListType.ListNumberAsUCRoman => NumberFormatValues.UpperRoman,
                    _ => NumberFormatValues.Custom
                } };

                // %n is Word's placeholder for the counter of level n - 1, so level 0 with period
                // format yields "%1.", shown as 1., 2., and so on.
                lvlToAdd.LevelText = new LevelText
                {
                    Val = listStyle.ListTypeFormat switch
                    {
                        ListTypeFormat.Parentheses => $"%{level + 1})",
                        ListTypeFormat.Period => $"%{level + 1}.",
                        _ => $"%{level + 1}"
                    }
                };
            }

            abstractNum.AppendChild(lvlToAdd);

            foreach (var block in blocksToTrack)
            {
                // this is a reverse dictionary that can map a block to the level within the numbering
                listStyleToListLevelDictionary[block] = level;
            }

            level++;
        }

        // The numbering schema puts all abstractNum elements before any num elements, so the first
        // one is prepended and later ones follow the last existing abstractNum.
        if (abstractNumId == 1)
        {
            numberingDefinitionsPart.PrependChild(abstractNum);
        }
        else
        {
            numberingDefinitionsPart.InsertAfter(abstractNum, numberingDefinitionsPart.Elements<AbstractNum>().Last());
        }

        // The instance id is counted the same way and is what paragraphs reference through
        // NumberingId; it points back to this call's abstract definition.
        var numberId = numberingDefinitionsPart.Elements<NumberingInstance>().Count() + 1;

        var newNumber = new NumberingInstance { NumberID = numberId };
        newNumber.AppendChild(new AbstractNumId { Val = abstractNumId });

        if (numberId == 1)
        {
            numberingDefinitionsPart.AppendChild(newNumber);
        }
        else
        {
            numberingDefinitionsPart.InsertAfter(newNumber, numberingDefinitionsPart.Elements<NumberingInstance>().Last());
        }

        return numberId;
    }

    /// <summary>
    /// Space preservation keeps leading and trailing spaces of a span, which Word would otherwise
    /// drop.
    /// </summary>
    private Run GetRunForSpan(ISpan span)
    {
        return new Run(GetRunProperties(span.Style),
            new Text(span.Text) { Space = SpaceProcessingModeValues.Preserve });
    }

    /// <summary>
    /// Copies only the style attributes that are set; unset ones stay absent so Word's defaults or
    /// the paragraph style apply.
    /// </summary>
    private RunProperties GetRunProperties(ISpanStyle style)
    {
        RunProperties result = new();

        if (!string.IsNullOrEmpty(style.FontFamily))
        {
            result.RunFonts = new()
            {
                Ascii = style.FontFamily,
                ComplexScript = style.FontFamily,
                EastAsia = style.FontFamily,
                HighAnsi = style.FontFamily,
            };
        }

        // The size is corrected by the helper, clamped to 8..36 points and doubled into
        // half-points, truncating: 11.75 becomes 23, 40 becomes 72 and 5 becomes 16.
        if (style.FontSize is not null)
        {
            // font-sizes are in half-points for Word
            // https://docs.microsoft.com/en-us/dotnet/api/documentformat.openxml.wordprocessing.fontsize.val?view=openxml-2.8.1
            var fontSize = ((int)(MathEx.Constrain(levelCalculator.CorrectFontSize(style.FontSize.Value), 8f, 36f) * 2f)).ToString(CultureInfo.InvariantCulture);
            result.FontSize = new() { Val = fontSize };
            result.FontSizeComplexScript = new() { Val = fontSize };
        }
        if (style.FontIsBold is not null)
        {
            result.Bold = new() { Val = style.FontIsBold.Value };
            result.BoldComplexScript = new() { Val = style.FontIsBold.Value };
        }
        if (style.FontIsItalic is not null)
        {
            result.Italic = new() { Val = style.FontIsItalic.Value };
            result.ItalicComplexScript = new() { Val = style.FontIsItalic.Value };
        }
        if (style.FontIsStrikeout is not null)
        {
            result.Strike = new() { Val = style.FontIsStrikeout.Value };
        }
        if (style.FontIsUnderline is not null)
        {
            Underline underline = new();
            if (style.FontIsUnderline is not null)
                underline.Val = style.FontIsUnderline.Value
                    ? UnderlineValues.Single
                    : UnderlineValues.None;
            result.Underline = underline;
        }

        if (style.Elevation is not null)
        {
            // Any Elevation value outside the three listed throws, aborting the export of this
            // unit.
            result.VerticalTextAlignment = new()
            {
                Val = style.Elevation switch
                {
                    Elevation.Normal => VerticalPositionValues.Baseline,
                    Elevation.Superscript => VerticalPositionValues.Superscript,
                    Elevation.Subscript => VerticalPositionValues.Subscript,
                    _ => throw new ArgumentOutOfRangeException()
                }
            };
        }

        // Word highlights only take named colors, so every non-transparent background becomes
        // yellow.
        if (style.BackgroundColor.HasValue)
        {
            if (!style.BackgroundColor.Value.IsTransparent())
            {
                result.Highlight = new Highlight { Val = HighlightColorValues.Yellow };
            }
        }

        return result;
    }

    /// <summary>
    /// spanCount 0 starts a merge and takes the content; any other value writes an empty paragraph
    /// (a cell needs at least one) and continues the merge from the row above. Width 0 means auto.
    /// </summary>
    private static TableCell CreateVerticalMergingCell(int spanCount, IEnumerable<OpenXmlElement> content, int width = 0)
    {
        var result = new TableCell();

        var tcp = result.AppendChild(new TableCellProperties(new TableCellWidth
        {
            Width = width.ToString(),
            Type = width == 0 ? TableWidthUnitValues.Auto : TableWidthUnitValues.Dxa,
        }));

        if (spanCount == 0)
        {
            result.Append(content);
            tcp.VerticalMerge = new VerticalMerge { Val = MergedCellValues.Restart };
        }
        else
        {
            result.AppendChild(new Paragraph());
            tcp.VerticalMerge = new VerticalMerge();
        }

        return result;
    }

    /// <summary>
    /// The outline level's enum name is used as the paragraph style id, so the document needs a
    /// style with that id for it to render as a heading.
    /// </summary>
    internal static OpenXmlElement CreateHeaderParagraph(string text, OutlineLevel level)
    {
        return new Paragraph
        (
            new ParagraphProperties { ParagraphStyleId = new ParagraphStyleId { Val = level.ToString() } },
            new Run(new Text(text))
        );
    }

    /// <summary>
    /// Each value in gridColumns becomes one grid column width in dxa; the borders and default cell
    /// margins are shared by every table in the document.
    /// </summary>
    internal static Table CreateStyledTable(params int[] gridColumns)
    {
        var table = new Table();
        table.AppendChild(new TableProperties(new TableBorders(
                new TopBorder { Val = BorderValues.Single, Size = TableBorderSize, Color = TableBorderColor },
                new LeftBorder { Val = BorderValues.Single, Size = TableBorderSize, Color = TableBorderColor },
                new BottomBorder { Val = BorderValues.Single, Size = TableBorderSize, Color = TableBorderColor },
                new RightBorder { Val = BorderValues.Single, Size = TableBorderSize, Color = TableBorderColor },
                new InsideHorizontalBorder
                    { Val = BorderValues.Single, Size = TableBorderSize, Color = TableBorderColor },
                new InsideVerticalBorder
                    { Val = BorderValues.Single, Size = TableBorderSize, Color = TableBorderColor }),
            new TableCellMarginDefault
            {
                TableCellLeftMargin = new TableCellLeftMargin
                {
                    Width = TableMarginWidth,
                    Type = TableWidthValues.Dxa,
                },
                TableCellRightMargin = new TableCellRightMargin
                {
                    Width = TableMarginWidth,
                    Type = TableWidthValues.Dxa
                },
                TopMargin = new TopMargin
                {
                    Width = TableMarginWidth.ToString(),
                    Type = TableWidthUnitValues.Dxa
                }
            }
        ));
        table.AppendChild(new TableGrid(gridColumns.Select(width => new GridColumn { Width = width.ToString() })));
        return table;
    }

    /// <summary>
    /// Header cells get a light fill and use the Heading2 paragraph style, so their text also
    /// follows that heading style.
    /// </summary>
    internal static TableCell CreateTableHeaderCell(string text, int width = 0)
    {
        return new TableCell(new TableCellProperties(
                new Shading
                {
                    Val = ShadingPatternValues.Clear,
                    Color = "auto",
                    Fill = "F2F2F2" // Alpha 5%
                },
                new TableCellWidth
                {
                    Width = width.ToString(), Type = width == 0 ? TableWidthUnitValues.Auto : TableWidthUnitValues.Dxa
                }),
            CreateHeaderParagraph(text, OutlineLevel.Heading2));
    }

    internal static TableCell CreateTextCell(string text, int width = 0)
    {
        return new TableCell(new TableCellProperties(new TableCellWidth
            {
                Width = width.ToString(),
                Type = width == 0 ? TableWidthUnitValues.Auto : TableWidthUnitValues.Dxa
            }),
            new Paragraph(new Run(new Text(text)))
        );
    }

    /// <summary>
    /// Numbering is attached only when the block has a real list style, the document got a
    /// numbering instance and the block was mapped to a level; blocks missing from the map get no
    /// numbering.
    /// </summary>
    private static ParagraphProperties GetParagraphProperties(IBlock block, Dictionary<IBlock, int> listStyleToIdentifierDictionary, int? numberId)
    {
        ParagraphProperties result = new();
        var blockStyle = block.Style;
        if (blockStyle.ListStyle is not null && !blockStyle.ListStyle.IsNone && numberId is not null &&
            listStyleToIdentifierDictionary.TryGetValue(block, out var levelIndex))
        {
            result.AppendChild(new NumberingProperties(new NumberingLevelReference
                {
                    Val = levelIndex
                },
                new NumberingId
                {
                    Val = numberId.Value
                }));
        }

        // A set flow direction other than left-to-right switches on bidirectional layout for the
        // paragraph.
        if (blockStyle.FlowDirection is not null)
        {
            if (blockStyle.FlowDirection != Enums.FlowDirection.LeftToRight)
            {
                result.BiDi = new();
            }

            result.TextDirection = new()
            {
                Val = blockStyle.FlowDirection == Enums.FlowDirection.LeftToRight
                    ? TextDirectionValues.LefToRightTopToBottom
                    : TextDirectionValues.LefToRightTopToBottom,
            };
        }

        return result;
    }
}
