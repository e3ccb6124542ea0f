/*
 * Builds a Word document from a .docx template and adds content to it: footer text, RTF chunks,
 * JPEG images, styled paragraphs and bordered tables. The package is created lazily. The first
 * member that reads MainDocumentPart or Body turns the template into a document in a temp file and
 * opens it for editing. Every later call then changes that same open package, mostly by appending
 * to the end of the body, in the order the calls are made. Save copies the open package to a
 * chosen file, and Dispose closes it; after Dispose, the next access starts again from the
 * template.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Drawing;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using PIC = DocumentFormat.OpenXml.Drawing.Pictures;
using Image = System.Drawing.Image;
using Size = System.Drawing.Size;

namespace Zaldaren.Design.Publish;

using Text = DocumentFormat.OpenXml.Wordprocessing.Text;

/// <summary>
/// A wrapper around OpenXml specific document manipulation.
/// </summary>
public class OpenXmlWordDoc : IDisposable
{
    /// <summary>
    /// Counter for the DocProperties Id of each inline image. It is pre-incremented, so the first
    /// image gets 1, the second 2, and so on; ids are unique only within this instance.
    /// </summary>
    private uint lastDocPropertiesId;

    /// <summary>
    /// Stays null until MainDocumentPart first builds it from the template, and is set back to null
    /// by Dispose.
    /// </summary>
    private WordprocessingDocument openXmlDocument;
    /// <summary>
    /// Path of the template that BuildDocumentFromTemplate reads on first access; it is kept for
    /// the lifetime of the object.
    /// </summary>
    private readonly string template;


    // create shortcut to body
    public Body Body => MainDocumentPart.Document.Body;

    // create shortcut to main part
    private MainDocumentPart MainDocumentPart =>
        (openXmlDocument ?? (openXmlDocument = BuildDocumentFromTemplate(template))).MainDocumentPart;

    /// <summary>
    ///     Constructor
    /// </summary>
    public OpenXmlWordDoc(string template)
    {
        // Only the path is stored here; no file is touched until content is first written.
        this.template = template;
    }

    /// <summary>
    /// Dispose
    /// </summary>
    public void Dispose()
    {
        // Does nothing if no member ever touched the document.
        openXmlDocument?.Dispose();
        // Clearing the field makes the lazy MainDocumentPart getter build a fresh document from
        // the template if the object is used again.
        openXmlDocument = null;
    }

    /// <summary>
    /// The word doc is based on a template so the
    /// document needs to be converted to a document vs template doc
    /// </summary>
    private static WordprocessingDocument BuildDocumentFromTemplate(string templateFileName)
    {
        // create a temp file name to hold the document to create from a template
        var tempDocPath = Zaldaren.IO.PathHelper.GetTempFileName(".docx");

        // get the template 
        using (var templateDoc = WordprocessingDocument.CreateFromTemplate(templateFileName, false))
        {
            // since we're creating a new document change the type so that the new one doesn't have teh template mark
            templateDoc.ChangeDocumentType(WordprocessingDocumentType.Document);

            // now clone the template
            using (templateDoc.Clone(tempDocPath))
            {
                //saves with the document type
            }
        }

        // the temp file now contains the document content in the form of an actual document so
        // we can open that instead
        return WordprocessingDocument.Open(tempDocPath, true);
    }

    /// <summary>
    /// Adds a footer to every page in the document
    /// </summary>
    /// <param name="footer"></param>
    public void WriteFooter(string footer)
    {
        // Reuses the first footer part if the template already has one, so repeated calls add
        // lines to one footer instead of creating new parts.
        var footerPart = MainDocumentPart.FooterParts.FirstOrDefault() ??
                         MainDocumentPart.AddNewPart<FooterPart>();

        // A newly added part has no Footer root element, so one is created before anything is
        // appended.
        footerPart.Footer ??= new Footer();
        // Each call appends one more paragraph, so two calls give two footer lines.
        footerPart.Footer.AppendChild(new Paragraph(new Run(new Text(footer))));
    }

    /// <summary>
    /// Adds RTF to the document
    /// </summary>
    public void AddRtf(string rtf)
    {
        // Null, empty or whitespace-only RTF adds nothing, and no import part is created.
        if (string.IsNullOrWhiteSpace(rtf)) return;

        const AlternativeFormatImportPartType altChunkIdType =
            AlternativeFormatImportPartType.Rtf;
        // Gives a "r" prefix plus the 32 hex digits of a GUID with its hyphens removed. The
        // leading letter keeps the relationship id a valid XML ID, which cannot start with a
        // digit.
        var altChunkId = "r" + Guid.NewGuid().ToString().Replace("-", "");
        // The RTF is stored as its own alternative-format part. Word converts it when the AltChunk
        // that names this id is opened.
        var chunk = MainDocumentPart.AddAlternativeFormatImportPart(
            altChunkIdType, altChunkId);

        using (var chunkStream = new MemoryStream())
        using (var rtfBox = new RichTextBox())
        {
            // Assigning to the control parses the RTF, and SaveFile writes it back out as RTF, so
            // the part gets the control's own serialisation of the input.
            rtfBox.Rtf = rtf;
            rtfBox.SaveFile(chunkStream, RichTextBoxStreamType.RichText);
            // The stream is at its end after SaveFile; rewinding lets FeedData copy the whole
            // content rather than nothing.
            chunkStream.Position = 0;
            chunk.FeedData(chunkStream);
            var altChunk = new AltChunk {Id = altChunkId};
            // The chunk goes after the last paragraph, not at the end of the body, so it lands
            // before any table that follows that paragraph. The body must already hold at least
            // one paragraph, because Last() throws on an empty sequence.
            Body.InsertAfter(altChunk, Body.Elements<Paragraph>().Last());
            // Saves the main part after the insert.
            MainDocumentPart.Document.Save();
        }
    }


    /// <summary>
    /// Adds an image to the document
    /// </summary>
    /// <param name="size"></param>
    /// <param name="image"></param>
    public void AddImage(Image image, Size size)
    {
        // A null image is skipped, and no image part is added.
        if (image == null) return;

        var imgPart =
            // add it to the main doc
            MainDocumentPart.AddImagePart(ImagePartType.Jpeg);

        // encode image quality for jpg
        using var imageQuality = new EncoderParameters(1);
        // JPEG quality 95 on the 0–100 scale of the GDI+ encoder.
        imageQuality.Param[0] = new EncoderParameter(Encoder.Quality, 95L);

        using (var stream = new MemoryStream())
        {
            // save image to file stream
            image.Save(stream, GetEncoder(ImageFormat.Jpeg), imageQuality);

            // Rewind after writing so FeedData copies the JPEG bytes from the start.
            stream.Position = 0;
            imgPart.FeedData(stream);
        }

        // ScaleToFit from Zaldaren.Drawing is applied to the image size against the requested
        // size; its width and height are the pixel values passed on for EMU conversion.
        var finalSize = image.Size.ScaleToFit(size);

        // The part's relationship id is what the Blip's Embed attribute points at, linking the
        // drawing to the JPEG bytes.
        var graphic = AddImageToOpenXmlBody(
            // give it the document relationship id which tells it what type of part it is and where to
            // find it in the document
            MainDocumentPart.GetIdOfPart(imgPart),
            // scale to the index card
            finalSize.Width, finalSize.Height);

        // Each image sits in its own new paragraph at the end of the body.
        Body.AppendChild(new Paragraph(new Run(graphic)));
    }

    /// <summary>
    /// Creates an inline image that gets added to the Open XML document
    /// </summary>
    private DocumentFormat.OpenXml.Wordprocessing.Drawing AddImageToOpenXmlBody(string partRelationshipId, double width, double height)
    {
        // width/height pixels to EMUs
        const double pointsInMillimeter = 9_525;
        // 9,525 EMUs per pixel follows from 914,400 EMUs per inch at 96 pixels per inch; a
        // 100-pixel width becomes 952,500 EMUs.
        width = width * pointsInMillimeter;
        height = height * pointsInMillimeter;

        // Builds an inline DrawingML picture. The outer Extent and the inner Transform2D Extents
        // both carry the same EMU size, so the frame and the picture match.
        return new DocumentFormat.OpenXml.Wordprocessing.Drawing(
            new DW.Inline(
                new DW.Extent {Cx = (long) width, Cy = (long) height},
                new DW.EffectExtent
                {
                    LeftEdge = 0L,
                    TopEdge = 0L,
                    RightEdge = 0L,
                    BottomEdge = 0L
                },
                new DW.DocProperties
                {
                    Id = ++lastDocPropertiesId,
                    Name = "Slide image"
                },
                new DW.NonVisualGraphicFrameDrawingProperties(
                    new A.GraphicFrameLocks {NoChangeAspect = true}),
                new A.Graphic(
                    new A.GraphicData(
                        new PIC.Picture(
                            new PIC.NonVisualPictureProperties(
                                new PIC.NonVisualDrawingProperties
                                {
                                    Id = 0U,
                                    Name = "Slide image.jpg"
                                },
                                new PIC.NonVisualPictureDrawingProperties()),
                            new PIC.BlipFill(
                                new A.Blip(
                                    new A.BlipExtensionList(
                                        new A.BlipExtension
                                        {
                                            Uri = "{28A0092B-C50C-407E-A947-70E740481C1C}"
                                        })
                                )
                                {
                                    // Ties this picture to the image part whose relationship id
                                    // was passed in.
                                    Embed = partRelationshipId,
                                    CompressionState = A.BlipCompressionValues.Print
                                },
                                new A.Stretch(new A.FillRectangle())),
                            new PIC.ShapeProperties(
                                new A.Transform2D(
                                    new A.Offset {X = 0L, Y = 0L},
                                    new A.Extents {Cx = (long) width, Cy = (long) height}),
                                new A.PresetGeometry(new A.AdjustValueList())
                                {
                                    Preset = A.ShapeTypeValues.Rectangle
                                }
                            )
                        )
                    )
                    {
                        // Marks the graphic data as a DrawingML picture, the namespace of the PIC
                        // elements inside it.
                        Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture"
                    })
            )
            {
                // Zero distances leave no extra gap between the inline image and the surrounding
                // text.
                DistanceFromTop = 0U,
                DistanceFromBottom = 0U,
                DistanceFromLeft = 0U,
                DistanceFromRight = 0U,
                EditId = "50D07946"
            });
    }

    /// <summary>
    /// This looks up the installed codecs for the specified image format and returns the codec info component
    /// </summary>
    /// <param name="format"></param>
    /// <returns></returns>
    private static ImageCodecInfo GetEncoder(ImageFormat format)
    {
        // Returns the first installed codec whose FormatID equals the format's Guid, or null when
        // none matches.
        return ImageCodecInfo.GetImageDecoders().FirstOrDefault(codec => codec.FormatID == format.Guid);
    }

    /// <summary>
    /// Saves the current document as a Word doc to a new file name
    /// </summary>
    /// <param name="fileName"></param>
    public void Save(string fileName)
    {
        // Clone writes the open package to fileName, and disposing the clone closes that copy. The
        // working document stays open, so more content can be added and saved again.
        using (openXmlDocument.Clone(fileName))
        {
        }
    }


    /// <summary>
    /// Appends a paragraph with the Normal style and a single run holding empty text.
    /// </summary>
    public void AddEmptyParagraph()
    {
        TypeText("");
    }

    /// <summary>
    /// Adds a run to a paragraph the caller already has. Unlike the other overload, it does not
    /// append anything to the body.
    /// </summary>
    public void TypeText(Paragraph existingParagraph, string text, OpenXmlTextStyle style = OpenXmlTextStyle.None, RunProperties runProps = null,
        JustificationValues justification = JustificationValues.Left)
    {
        existingParagraph.ParagraphProperties ??= new ParagraphProperties();
        // Normal is applied only when the paragraph has no style yet, so an existing style
        // survives a call made with None.
        existingParagraph.ParagraphProperties.ParagraphStyleId ??= new ParagraphStyleId {Val = OpenXmlTextStyle.Normal.ToString()};
        
        // None leaves the current style alone; any other value replaces it. For example, an
        // existing Normal paragraph becomes Heading style when that value is passed.
        if (style != OpenXmlTextStyle.None)
        {
            existingParagraph.ParagraphProperties.ParagraphStyleId.Val = style.ToString();
        }

        existingParagraph.ParagraphProperties.Justification ??= new Justification();
        // Justification is overwritten on every call, so the last call decides it; when none is
        // given, it falls back to Left.
        existingParagraph.ParagraphProperties.Justification.Val = justification;

        // Without run properties, the run takes its formatting from the paragraph style.
        runProps ??= new RunProperties();
        var run = new Run {RunProperties = runProps};
        run.AppendChild(new Text(text));
        existingParagraph.AppendChild(run);
    }

    /// <summary>
    /// Appends a new paragraph at the end of the body. Its style id is the enum name as a string,
    /// so the template must define a style with that id.
    /// </summary>
    public void TypeText(string text, OpenXmlTextStyle style = OpenXmlTextStyle.Normal, RunProperties runProps = null,
        JustificationValues justification = JustificationValues.Left)
    {
        var newPara = new Paragraph
        {
            ParagraphProperties = new ParagraphProperties
            {
                ParagraphStyleId = new ParagraphStyleId {Val = style.ToString()},
                Justification = new Justification {Val = justification}
            }
        };

        runProps ??= new RunProperties();
        var run = new Run {RunProperties = runProps};
        run.AppendChild(new Text(text));
        newPara.AppendChild(run);
        Body.AppendChild(newPara);
    }

    /// <summary>
    /// Italic, bold and underline differ only in the single run property they set; each then defers
    /// to TypeText with left justification.
    /// </summary>
    public void TypeTextItalic(string text, OpenXmlTextStyle style = OpenXmlTextStyle.Normal)
    {
        var props = new RunProperties {Italic = new Italic()};
        TypeText(text, style, props);
    }

    public void TypeTextBold(string text, OpenXmlTextStyle style = OpenXmlTextStyle.Normal)
    {
        var props = new RunProperties {Bold = new Bold()};
        TypeText(text, style, props);
    }

    public void TypeTextUnderline(string text, OpenXmlTextStyle style = OpenXmlTextStyle.Normal)
    {
        var underlined = new RunProperties {Underline = new Underline()};
        TypeText(text, style, underlined);
    }

    /// <summary>
    /// Builds an empty table that fills the page width, with grey borders and default cell margins.
    /// Rows are added by the callers.
    /// </summary>
    private static Table CreateStyledTable()
    {
        var table = new Table();

        // Pct width is measured in fiftieths of a percent, so 5000 is 100%. Border sizes are in
        // eighths of a point: 12 gives 1.5 pt outer borders and 8 gives 1 pt inner horizontal
        // lines. The margins of 72 dxa equal 3.6 pt.
        table.AppendChild(new TableProperties(
            new TableLayout {Type = TableLayoutValues.Autofit},
            new TableWidth {Width = "5000", Type = TableWidthUnitValues.Pct},
            new TableBorders(
                new TopBorder {Val = BorderValues.Single, Size = 12, Color = "AEAAAA"},
                new LeftBorder
                {
                    Val = BorderValues.Single,
                    Size = 12,
                    Color = "AEAAAA"
                },
                new BottomBorder {Val = BorderValues.Single, Size = 12, Color = "AEAAAA"},
                new RightBorder
                {
                    Val = BorderValues.Single,
                    Size = 12,
                    Color = "AEAAAA"
                },
                new InsideHorizontalBorder
                    {Val = BorderValues.Single, Size = 8, Color = "AEAAAA"}),
            new TableCellMarginDefault(
                new TableCellLeftMargin {Width = 72, Type = TableWidthValues.Dxa},
                new TableCellRightMargin {Width = 72, Type = TableWidthValues.Dxa},
                new TopMargin {Width = 72.ToString(), Type = TableWidthUnitValues.Dxa}
            )));

        return table;
    }

    /// <summary>
    /// Appends the table to the body and gives it one header row. Each dictionary entry supplies a
    /// header cell's text (key) and width (value).
    /// </summary>
    public Table AddTable(Dictionary<string, float> columns)
    {
        var table = Body.AppendChild(CreateStyledTable());
        var headerRow = table.AppendChild(new TableRow());

        // TableHeader makes Word repeat this row at the top of each page the table spans, and
        // CantSplit keeps the row from breaking across pages.
        headerRow.AppendChild(new TableRowProperties(new TableHeader(),
            new CantSplit()));

        foreach (var column in columns)
        {
            headerRow.AppendChild(CreateTableHeaderCell(column.Key, column.Value));
        }

        return table;
    }

    /// <summary>
    /// Adds one cell per string, in order. The count is not checked against the header columns, and
    /// every cell uses the outline level's name as its paragraph style.
    /// </summary>
    public void AddRowToTable(Table table, OpenXmlOutlineLevel outlineLevel, params string[] text)
    {
        var row1 = table.AppendChild(new TableRow());
        foreach (var t in text)
        {
            row1.AppendChild(CreateTextCell(t, outlineLevel));
        }
    }

    public void AddRowToTable(Table table, params string[] text)
    {
        // NoLevel is passed on as the style id "NoLevel".
        AddRowToTable(table, OpenXmlOutlineLevel.NoLevel, text);
    }

    /// <summary>
    /// Header cells get a light grey fill and the Heading3 paragraph style. The width is rounded
    /// up, so 12.3 becomes "13", but blank header text forces a width of "0".
    /// </summary>
    private static TableCell CreateTableHeaderCell(string text, float width = 0)
    {
        // Create a cell
        var cell = new TableCell(

            new TableCellProperties(
                    // cell background color
                    new Shading
                    {
                        Val = ShadingPatternValues.Clear, Color = "auto",
                        Fill = "F2F2F2"
                    }
                )
                // cell width
                {TableCellWidth = new TableCellWidth {Type = TableWidthUnitValues.Auto, Width = string.IsNullOrWhiteSpace(text) ? "0" : Math.Ceiling(width).ToString()}},
            CreateTableParagraph(text, OpenXmlOutlineLevel.Heading3)
        );
        return cell;
    }

    /// <summary>
    /// AddRowToTable never passes a width, so cells made through it get a width of "0".
    /// </summary>
    private static TableCell CreateTextCell(string text, OpenXmlOutlineLevel outlineLevel, float width = 0)
    {
        // Create a cell
        var cell = new TableCell(
            new TableCellProperties
            {
                // cell width
                TableCellWidth = new TableCellWidth
                    {Type = TableWidthUnitValues.Auto, Width = string.IsNullOrWhiteSpace(text) ? "0" : Math.Ceiling(width).ToString()}
            },
            CreateTableParagraph(text, outlineLevel)
        );
        return cell;
    }

    /// <summary>
    /// The level's enum name becomes the paragraph style id, so each name used must match a style
    /// defined in the template.
    /// </summary>
    private static OpenXmlElement CreateTableParagraph(string text, OpenXmlOutlineLevel level)
    {
        return new Paragraph(
            new ParagraphProperties(new ParagraphStyleId {Val = level.ToString()}),
            new Run(new Text(text)));
    }
}
