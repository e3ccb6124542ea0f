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
/// The import provider: the insert-slide dialog and the command line import a presentation's
/// slides into the story through the import context.
/// </summary>
public sealed partial class PowerPointImporter : IImportProvider
{
    /// <summary>
    /// PowerPoint imports raise no continuation errors (those come from Quizmaker and Engage
    /// content); the event is kept for the provider contract.
    /// </summary>
    public event ContinuationEventHandler ContinuationError
    {
        add { }
        remove { }
    }

    public InProductContentId InProductContentId => InProductContentId.PowerPoint;

    public bool SupportsCancel(ImportOperation operation) => true;

    public void PrepareForImport(ImportContext context)
    {
        Canceled = false;
    }

    /// <summary>
    /// Imports the slides chosen in the view data into the context's scene; the result is the
    /// FetchSlidesResult the error processor reads (a shape that fails is logged and left out, the
    /// import still succeeds).
    /// </summary>
    public object Import(ImportArgs importInfo, IProgress progress)
    {
        var chosen = importInfo.SlideInfo?.Items
            .Where(item => item.Selected && item is ImportViewItem { Tag: int })
            .Select(item => (int)((ImportViewItem)item).Tag)
            .ToHashSet();
        try
        {
            return ImportSlides(importInfo.Filename, importInfo.Context.ImportedScene, importInfo.Context.ResizeOptions, chosen, progress) == ImportResult.Canceled
                ? FetchSlidesResult.Canceled
                : FetchSlidesResult.Success;
        }
        catch (Exception e)
        {
            return FailureOf(e, importInfo.Filename);
        }
    }

    /// <summary>
    /// Makes a new story from the presentation (sized to its slides, one scene holding all of them)
    /// for the command line's /import; the caller saves it.
    /// </summary>
    public static void CommandLineCreateStoryFromPowerPoint(string filename)
    {
        var summary = new PresentationSummary(filename);
        var resizeOptions = new ImportResizeOptions(summary.SlideSize, summary.SlideSize, true, ResizeMode.Scale, ResizeFillAnchor.MiddleCenter, false, Rectangle.Empty, [], true);
        var sceneSettings = new CreateSceneSettings { InsertInNewScene = true, NewSceneName = Path.GetFileNameWithoutExtension(filename) };
        using var context = new ImportContext(new ImportOptions(resizeOptions, sceneSettings));
        var importer = new PowerPointImporter();
        if (importer.ImportSlides(filename, context.ImportedScene, resizeOptions, null, new CommandLineProgress()) == ImportResult.Canceled)
        {
            context.Abort();
            return;
        }
        context.Commit();
    }
}
