using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Zaldaren.Threading;

namespace Zaldaren.Globalization.Internal.Word;

using Color = DocumentFormat.OpenXml.Wordprocessing.Color;
using Document = DocumentFormat.OpenXml.Wordprocessing.Document;
using Text = DocumentFormat.OpenXml.Wordprocessing.Text;

/// <summary>
/// The older Word translation document: one table row per text unit with its id, its source RTF
/// (when the source column is asked for) and the text to translate, which starts as a copy of the
/// source. The RTF is carried into the document as it is (an alternative format chunk that Word
/// converts when it opens the file).
/// </summary>
internal sealed class WordTranslation
{
    /// <summary>The reason of the last failed Save; null after one that succeeded.</summary>
    public string LastError { get; private set; }

    public bool Save(string projectFileName, IList<ITranslationTextUnit> items, string fileName, ITickableProgress progress,
        TranslationWordOptions options, out long charCount)
    {
        charCount = 0;
        LastError = null;
        try
        {
            progress.MajorTickThreshold = 1;
            progress.MajorTick();
            progress.MinorTickThreshold = items.Count;

            using var document = WordprocessingDocument.Create(fileName, WordprocessingDocumentType.Document);
            var mainPart = document.AddMainDocumentPart();
            mainPart.Document = new Document();
            var body = mainPart.Document.AppendChild(new Body());
            body.AppendChild(new Paragraph(new Run(new Text(Path.GetFileName(projectFileName)))));

            var table = body.AppendChild(new Table(new TableProperties(new TableBorders(
                new TopBorder { Val = BorderValues.Single, Size = 4 },
                new BottomBorder { Val = BorderValues.Single, Size = 4 },
                new LeftBorder { Val = BorderValues.Single, Size = 4 },
                new RightBorder { Val = BorderValues.Single, Size = 4 },
                new InsideHorizontalBorder { Val = BorderValues.Single, Size = 4 },
                new InsideVerticalBorder { Val = BorderValues.Single, Size = 4 }))));

            int chunk = 0;
            foreach (var item in items)
            {
                progress.MinorTick();
                string rtf = ((IWordTranslationUnit)item).SourceRtf;
                charCount += item.SourceText?.Length ?? 0;

                var row = table.AppendChild(new TableRow());
                var idRun = new Run(new Text(OpenXmlWordTranslation.CreateId(item.TranslationNodeGuid, 16)));
                if (options.MakeIdBlack)
                {
                    idRun.RunProperties = new RunProperties(new Color { Val = "000000" });
                }

                row.AppendChild(new TableCell(new Paragraph(idRun)));
                if (options.IncludeSourceColumn)
                {
                    row.AppendChild(CreateRtfCell(mainPart, rtf, ++chunk));
                }

                row.AppendChild(options.CopySourceToTarget
                    ? CreateRtfCell(mainPart, rtf, ++chunk)
                    : new TableCell(new Paragraph()));
            }

            body.AppendChild(new Paragraph());
            return true;
        }
        catch (OperationCanceledException)
        {
            LastError = Properties.Resources.CancelledError;
            return false;
        }
        catch (Exception e)
        {
            LastError = e.Message;
            return false;
        }
    }

    private static TableCell CreateRtfCell(MainDocumentPart mainPart, string rtf, int chunk)
    {
        string id = "rtf" + chunk;
        var part = mainPart.AddAlternativeFormatImportPart(AlternativeFormatImportPartType.Rtf, id);
        using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(rtf ?? string.Empty)))
        {
            part.FeedData(stream);
        }

        // A cell must end with a paragraph.
        return new TableCell(new AltChunk { Id = id }, new Paragraph());
    }
}
