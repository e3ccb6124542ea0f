using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using Zaldaren;
using Zaldaren.Enums;
using Zaldaren.Threading;
using Zaldaren.Windows.Forms;
using ElbeLia.Import.Common;
using ElbeLia.Import.Common.Interfaces;
using ElbeLia.Import.PowerPoint.Colors;
using ElbeLia.Import.PowerPoint.Fills;
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Import.PowerPoint.Slides;
using ElbeLia.Import.PowerPoint.Text;
using ElbeLia.Import.PowerPoint.Themes;
using ElbeLia.Properties;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Video;
using Zaldaren.IO;
using Zaldaren.Model;
using ElbeLia.Import.PowerPoint.Media;
using ElbeLia.Import.PowerPoint.Shapes;
using ElbeLia.Shapes;

namespace ElbeLia.Import.PowerPoint;

/// <summary>
/// Imports the slides of a presentation (.pptx, read through OpenXml) into a story. This part holds
/// what the shape importers and the media store call back into while a presentation is imported:
/// the import's temp folder, its cancel state, how a failed shape is handled, and how media become
/// story shapes.
/// </summary>
public sealed partial class PowerPointImporter
{
    private string importTempPath;

    /// <summary>
    /// The folder this import extracts media and captions into; made on first use.
    /// </summary>
    internal string ImportTempPath => importTempPath ??= Directory.CreateDirectory(Path.Combine(PathHelper.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

    /// <summary>
    /// Set when the user cancels the running import; the shape loops stop after the current shape.
    /// </summary>
    internal bool Canceled { get; private set; }

    /// <summary>
    /// A shape that fails is logged and left out; the rest of the slide still imports.
    /// </summary>
    internal void HandleException(Exception exception)
    {
        PowerPointImportLog.Exception(exception);
    }

    /// <summary>
    /// Re-encodes a video the player can't play into MP4; false when the conversion failed.
    /// </summary>
    internal bool ConvertVideo(string inputPath, string outputPath)
    {
        var converter = new VideoConverter(inputPath, outputPath, null);
        converter.Run();
        return converter.Success;
    }

    /// <summary>
    /// Adds the MP4 to the project's video library and places it on the shape's slide.
    /// </summary>
    internal IVideoShape CreateVideoShape(ImportShapeContext context, string mp4Path)
    {
        var asset = VideoImporter.AddVideoAssetCore(null, mp4Path, null, Zaldaren.Design.Video.VideoImportSource.Insert, false);
        if (asset == null)
        {
            return null;
        }
        return ShapeFactory.CreateShape<IVideoShape>(shape => shape.Initialize(context.StorylineSlide, asset));
    }

    /// <summary>
    /// Places the audio file on the slide as a sound.
    /// </summary>
    internal ISound CreateSoundShape(ISlide slide, string mp3Path)
    {
        return ShapeFactory.Create<CompositeSound>(sound => sound.Initialize(slide, mp3Path, null, AudioImportSource.Import));
    }
}

/// <summary>
/// The slide-by-slide half, which the import provider (the insert-slide dialog's and the command
/// line's) runs. The presentation is read through OpenXml: each chosen slide becomes a slide of the receiving
/// scene, with its background, the shapes of its master and layout (when the slide shows them),
/// its own shapes, its transition and its notes.
/// </summary>
public sealed partial class PowerPointImporter : IImportErrorProcessor
{
    private readonly PowerPointImporterErrors errors = new();
    private static readonly string[] PowerPointExtensions = [".pptx", ".pptm", ".ppsx", ".ppsm", ".potx", ".potm"];

    public static bool IsPowerPointFile(string filename)
    {
        return !string.IsNullOrEmpty(filename)
            && PowerPointExtensions.Contains(Path.GetExtension(filename), StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Lists the presentation's slides by title, each selected; the status is the FetchSlidesResult
    /// (a locked, read-only or password-protected file is reported as such). Thumbnails come from
    /// PowerPoint, which is not here, so the items carry none.
    /// </summary>
    public IImportViewData FetchSlideSelectionInfo(string filename, IProgress progress)
    {
        PresentationSummary summary;
        try
        {
            summary = new PresentationSummary(filename);
        }
        catch (Exception e)
        {
            return ImportViewData.Failure(FailureOf(e, filename));
        }

        var viewData = new ImportViewData { PresentationSize = summary.SlideSize };
        for (var index = 0; index < summary.SlideSummaries.Count; index++)
        {
            if (progress?.Cancelled == true)
            {
                viewData.Dispose();
                return ImportViewData.Failure(FetchSlidesResult.Canceled);
            }
            var title = summary.SlideSummaries[index].Title;
            var item = new ImportViewItem(string.IsNullOrEmpty(title) ? string.Format(ElbeLia.Properties.Resources.SlideWithNumber, index + 1) : title, Guid.NewGuid(), null, true)
            {
                Tag = index
            };
            ((IImportItem)item).Selected = true;
            viewData.Items.Add(item);
            progress?.UpdateProgress((index + 1) * 100 / summary.SlideSummaries.Count);
        }
        viewData.Status = FetchSlidesResult.Success;
        return viewData;
    }

    /// <summary>Why a presentation could not be read (a locked, read-only or encrypted file, or another failure).</summary>
    private static FetchSlidesResult FailureOf(Exception exception, string filename)
    {
        PowerPointImportLog.Exception(exception);
        return exception switch
        {
            UnauthorizedAccessException => FetchSlidesResult.ReadOnlyFile,
            // An encrypted (password-protected) presentation is a compound file, not a package.
            FileFormatException => FetchSlidesResult.PasswordProtected,
            IOException => File.Exists(filename) && new FileInfo(filename).IsReadOnly ? FetchSlidesResult.ReadOnlyFile : FetchSlidesResult.OpenInOtherProcess,
            _ => FetchSlidesResult.OtherFailure
        };
    }

    public ImportErrorDescription ProcessContinuationError(object errorState, bool allowContinue) => errors.ProcessContinuationError(errorState, allowContinue);

    public ImportErrorDescription ProcessFetchCompleteErrorStatus(string filename, object errorState) => errors.ProcessFetchCompleteErrorStatus(filename, errorState);

    public ImportErrorDescription ProcessImportCompleteErrorStatus(string filename, object errorState, bool cancelled) => errors.ProcessImportCompleteErrorStatus(filename, errorState, cancelled);

    /// <summary>
    /// Imports the slides whose zero-based numbers are listed (all when null) at the end of the scene.
    /// </summary>
    internal ImportResult ImportSlides(string filename, IScene scene, ImportResizeOptions resizeOptions, ISet<int> slideNumbers, IProgress progress)
    {
        // The package is read from a copy in the import's temp folder: repairing broken relationship
        // addresses needs write access, and the user's presentation stays untouched.
        var workingCopy = Path.Combine(ImportTempPath, Guid.NewGuid().ToString("N") + Path.GetExtension(filename));
        File.Copy(filename, workingCopy);
        using var presentationDocument = PresentationDocument.Open(workingCopy, true, UriRelationshipErrorHandler.OpenSettings());
        var presentationPart = presentationDocument.PresentationPart ?? throw new Exception("No PresentationPart");
        var presentationImport = new PresentationImport(ImportTempPath, presentationPart);
        var partMetaLookup = new PartMetaLookup(presentationDocument);
        var shapeImporter = new ShapeImporter(this, presentationDocument, presentationImport, null, resizeOptions, scene);
        var slideSize = new Size(
            (int)Math.Round(OpenXmlTypes.LogicalPixelsFromPositiveCoordinateX(presentationPart.Presentation.SlideSize?.Cx) ?? 1280),
            (int)Math.Round(OpenXmlTypes.LogicalPixelsFromPositiveCoordinateY(presentationPart.Presentation.SlideSize?.Cy) ?? 720));

        var slideParts = OpenXmlHelper.SlideParts(presentationDocument).ToList();
        var total = slideNumbers?.Count ?? slideParts.Count;
        var done = 0;
        var hadException = false;
        for (var index = 0; index < slideParts.Count; index++)
        {
            if (slideNumbers != null && !slideNumbers.Contains(index))
            {
                continue;
            }
            if (progress?.Cancelled == true)
            {
                Canceled = true;
                break;
            }
            try
            {
                ImportSlide(presentationImport, partMetaLookup, shapeImporter, slideSize, scene, slideParts[index]);
            }
            catch (Exception e)
            {
                hadException = true;
                HandleException(e);
            }
            done++;
            progress?.UpdateProgress(done * 100 / Math.Max(total, 1));
            if (Canceled)
            {
                break;
            }
        }

        return Canceled ? ImportResult.Canceled : hadException ? ImportResult.CompleteWithExceptions : ImportResult.Success;
    }

    private void ImportSlide(PresentationImport presentationImport, PartMetaLookup partMetaLookup, ShapeImporter shapeImporter, Size slideSize, IScene scene, SlidePart slidePart)
    {
        PowerPointImportLog.SlideStart(slidePart);
        var slidelikePart = new SlidelikePart(slidePart);
        var partMeta = partMetaLookup.PartMeta(slidePart) ?? throw new Exception("Cannot get slide metadata");
        var slidelikeImport = new SlidelikeImport(slidelikePart, partMeta, partMetaLookup, presentationImport.MediaStore);
        var themelikePart = ThemelikePart.FromSlidelikePart(slidelikePart) ?? throw new Exception("Cannot get the slide's theme");
        var themelikeImport = new ThemelikeImport(presentationImport, themelikePart);
        var colorMapImport = slidelikeImport.ColorMapImport;

        var storylineSlide = scene.Slides.New();
        storylineSlide.Name = SlidelikeImport.SlideTitle(slidePart, partMeta, new Tags(slidelikePart), true) ?? string.Empty;

        // Background: the nearest one of slide, layout and master; a style reference goes through the theme.
        var backgroundFillImport = BackgroundFillImport(presentationImport, slidelikePart)
            ?? themelikeImport.FillImportByReference(slidelikeImport.BackgroundThemelikeFillReference);
        if (backgroundFillImport != null)
        {
            FillHelper.ApplyFillImport(colorMapImport, storylineSlide, true, storylineSlide.Appearance, backgroundFillImport);
        }

        shapeImporter.StartSlidelike();
        shapeImporter.StartSlidePlaceholderTrack(storylineSlide);

        // The master's and the layout's own shapes (not their placeholders) show behind the slide's.
        if (slidelikePart.ShowMasterShapes)
        {
            var layoutPart = new SlidelikePart(slidelikePart.AssociatedSlideLayoutPart);
            if (layoutPart.ShowMasterShapes)
            {
                ImportShapes(shapeImporter, themelikeImport, colorMapImport, new SlidelikePart(slidelikePart.AssociatedSlideMasterPart), slideSize, storylineSlide, false);
            }
            ImportShapes(shapeImporter, themelikeImport, colorMapImport, layoutPart, slideSize, storylineSlide, false);
        }
        ImportShapes(shapeImporter, themelikeImport, colorMapImport, slidelikePart, slideSize, storylineSlide, true);
        shapeImporter.DeleteUnusedPlaceholders(storylineSlide);

        if (TransitionImport.FromSlidelikePart(slidelikePart) is { } transitionImport)
        {
            storylineSlide.Transition = transitionImport.Transition;
        }

        ImportNotes(shapeImporter, themelikeImport, colorMapImport, slidelikePart, slideSize, storylineSlide);
    }

    private void ImportShapes(ShapeImporter shapeImporter, ThemelikeImport themelikeImport, ColorMapImport colorMapImport, SlidelikePart slidelikePart, Size slideSize, ISlide storylineSlide, bool withPlaceholders)
    {
        var geometryContext = new GeometryContext(slideSize, Transformlike.FromSlidelikePart(slidelikePart));
        foreach (var shapelike in Shapelike.FromChildren(slidelikePart.Part, null, slidelikePart.CommonSlideData?.ShapeTree))
        {
            if (!withPlaceholders && shapelike.IsPlaceholder)
            {
                continue;
            }
            try
            {
                PowerPointImportLog.ShapeStart(shapelike);
                shapeImporter.ImportShape(new ImportShapeContext(themelikeImport, colorMapImport, slidelikePart, geometryContext, shapelike, storylineSlide));
            }
            catch (Exception e)
            {
                HandleException(e);
            }
            if (Canceled)
            {
                break;
            }
        }
    }

    /// <summary>The notes page's body text becomes the slide's notes.</summary>
    private static void ImportNotes(ShapeImporter shapeImporter, ThemelikeImport themelikeImport, ColorMapImport colorMapImport, SlidelikePart slidelikePart, Size slideSize, ISlide storylineSlide)
    {
        var notesSlidePart = slidelikePart.AsSlidePart?.NotesSlidePart;
        var body = notesSlidePart?.NotesSlide?.CommonSlideData?.ShapeTree?.Elements<DocumentFormat.OpenXml.Presentation.Shape>()
            .FirstOrDefault(shape => shape.NonVisualShapeProperties?.ApplicationNonVisualDrawingProperties?.PlaceholderShape?.Type?.Value == DocumentFormat.OpenXml.Presentation.PlaceholderValues.Body);
        if (body?.TextBody is null)
        {
            return;
        }
        var textBodylike = new PresentationTextBodylike(body.TextBody);
        var context = new ImportShapeContext(themelikeImport, colorMapImport, slidelikePart, new GeometryContext(slideSize, Transformlike.FromSlidelikePart(slidelikePart)), null, storylineSlide);
        var notes = shapeImporter.CreateRichText(context, notesSlidePart, null, textBodylike, new NonListAndListStyles(textBodylike), null, false);
        if (!string.IsNullOrEmpty(notes))
        {
            storylineSlide.Note = notes;
        }
    }

    /// <summary>The background properties of the nearest of slide, layout and master that has them, as a fill.</summary>
    private static FillImport BackgroundFillImport(PresentationImport presentationImport, SlidelikePart slidelikePart)
    {
        if (slidelikePart.AsSlidePart is not { } slidePart)
        {
            return null;
        }
        var chain = new (OpenXmlPart Part, DocumentFormat.OpenXml.Presentation.CommonSlideData Data)[]
        {
            (slidePart, slidePart.Slide.CommonSlideData),
            (slidePart.SlideLayoutPart, slidePart.SlideLayoutPart?.SlideLayout.CommonSlideData),
            (slidePart.SlideLayoutPart?.SlideMasterPart, slidePart.SlideLayoutPart?.SlideMasterPart?.SlideMaster.CommonSlideData),
        };
        foreach (var (part, data) in chain)
        {
            if (data?.Background is { } background)
            {
                return background.BackgroundProperties is { } properties
                    ? FillImport.FromAnyChild(presentationImport.MediaStore, part, properties)
                    : null;
            }
        }
        return null;
    }

    /// <summary>
    /// A presenter video object lives in the add-in's .ppta content, whose reader is not part of
    /// this program: the object is logged and left out.
    /// </summary>
    internal IShape StartCreateVideoObjectShape(ImportShapeContext context)
    {
        PowerPointImportLog.Logger.Warning("Video object {ShapeId} needs the presentation's .ppta content, which this import does not read; left out", context.Shapelike.Id);
        return null;
    }
}
