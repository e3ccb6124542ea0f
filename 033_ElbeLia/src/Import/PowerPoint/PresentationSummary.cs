/*
 * Reads a .pptx file once and keeps three facts about it: the version reported by the application
 * part, the slide size in logical pixels and a title for each slide. The constructor does all the
 * work. It opens a temporary copy of the file, reads what it needs and disposes both the document
 * and the copy before returning, so the properties hold plain values afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Zaldaren.Collections.Generic;
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Import.PowerPoint.Slides;
using DocumentFormat.OpenXml.Packaging;

namespace ElbeLia.Import.PowerPoint;

internal record SlideSummary(string Title);

internal class PresentationSummary
{
    public PresentationSummary(string pptxFilePathAndName)
    {
        var openSettings = UriRelationshipErrorHandler.OpenSettings();
        // The package is read from a copy that is deleted when closed: repairing broken relationship
        // addresses needs write access, and the user's presentation is only read.
        using var workingCopy = new FileStream(Zaldaren.IO.PathHelper.GetTempFileName(), FileMode.CreateNew, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
        using (var source = File.OpenRead(pptxFilePathAndName))
        {
            source.CopyTo(workingCopy);
        }
        // Rewinds after the copy; without this, Open would start reading at the end of the stream.
        workingCopy.Position = 0;
        using var presentationDocument = PresentationDocument.Open(workingCopy, true, openSettings);

        // A package with no presentation part fails with an exception rather than producing an
        // empty summary.
        if (presentationDocument.PresentationPart is null)
        {
            throw new Exception("No PresentationPart");
        }

        var appWrapper = new AppImport(presentationDocument);
        PowerPointVersion = appWrapper.ApplicationVersion;
        
        var slideSize = presentationDocument.PresentationPart.Presentation.SlideSize;
        // Falls back to 1280 by 720 when the slide size element is missing or a conversion yields
        // null, each dimension on its own.
        int width = (int) Math.Round(OpenXmlTypes.LogicalPixelsFromPositiveCoordinateX(slideSize?.Cx) ?? 1280);
        int height = (int) Math.Round(OpenXmlTypes.LogicalPixelsFromPositiveCoordinateY(slideSize?.Cy) ?? 720);
        SlideSize = new Size(width, height);

        var partMetaLookup = new PartMetaLookup(presentationDocument);
        // ToList runs the lazy iterator now, while the document is still open; the document is
        // disposed when the constructor returns.
        SlideSummaries = SlideSummariesFromDocument(presentationDocument, partMetaLookup).ToList();
    }

    public string PowerPointVersion { get; }

    public Size SlideSize { get; }

    public IReadOnlyList<SlideSummary> SlideSummaries { get; }

    private static IEnumerable<SlideSummary> SlideSummariesFromDocument(PresentationDocument presentationDocument, PartMetaLookup partMetaLookup)
    {
        var slideParts = OpenXmlHelper.SlideParts(presentationDocument).ToList();
        foreach (var slidePart in slideParts)
        {
            // A slide whose metadata cannot be found is logged and left out, so the list can be
            // shorter than the number of slides.
            if(partMetaLookup.PartMeta(slidePart) is not {} meta)
            {
                PowerPointImportLog.AssertFail("Cannot get slide metadata");
                continue;
            }
            var tags = new Tags(new SlidelikePart(slidePart));
            var title = SlidelikeImport.SlideTitle(slidePart, meta, tags, false);

            yield return new(title);
        }
    }
}
