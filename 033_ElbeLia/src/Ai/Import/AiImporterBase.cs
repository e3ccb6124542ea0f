/*
 * Shared base for AI importers that create new slides. CreateSlide makes an exZoomPanSlideBase
 * tagged with the subclass's PlayerButtonConfigurationType. It then gives the slide the master
 * slide used most often among the source slides. Those source slides are looked up in the current
 * project, based on the context's export option and GUIDs. Subclasses supply the configuration
 * type and may override how the master is applied.
 */
using System.Collections.Generic;
using System.Linq;

using Zaldaren.Design;
using ElbeLia.Slides;

namespace ElbeLia.Ai.Import;

internal abstract class AiImporterBase(AiImportContext context)
{
    protected abstract string PlayerButtonConfigurationType { get; }
    protected AiImportContext Context { get; } = context;

    protected ISlide CreateSlide()
    {
        var slide = new exZoomPanSlideBase
        {
            LayoutSlideType = this.PlayerButtonConfigurationType
        };

        this.ApplyMasterSlide(slide);

        return slide;
    }

    /// <summary>
    /// When no master is found, the slide keeps the master it was created with.
    /// </summary>
    protected virtual void ApplyMasterSlide(ISlide slide)
    {
        var master = this.GetMasterSlide();
        if (master is not null)
        {
            slide.MasterSlide = master;
        }
    }

    /// <summary>
    /// Each source slide counts as one vote for its master. With masters A, B, B, A, B the result
    /// is B, which has 3. In a tie such as A, B, B, A the result is A: GroupBy keeps
    /// first-appearance order and OrderByDescending is a stable sort. No source slides gives null.
    /// </summary>
    protected IMasterSlide? GetMasterSlide()
    {
        var masterToUse = this.GetSourceSlides()
            .GroupBy(s => s.MasterSlide)
            .OrderByDescending(group => group.Count())
            .FirstOrDefault();

        return masterToUse?.Key;
    }

    private IEnumerable<ISlide> GetSourceSlides()
    {
        var project = ProjectProvider.Current;

        var sourceSlides = new List<ISlide>();
        // An export option not listed here leaves the list empty, so no master is applied.
        switch (this.Context.ExportOption)
        {
            case AiImportContext.ProjectExportOptionName:
                foreach (var projectScene in project.Scenes)
                {
                    sourceSlides.AddRange(projectScene.Slides);
                }
                break;
            case AiImportContext.SceneExportOptionName:
                // For a single scene or slide, only the first GUID is used and any others are
                // ignored.
                var scene = project.GetScene(this.Context.Guids.FirstOrDefault());
                if (scene is not null)
                {
                    sourceSlides.AddRange(scene.Slides);
                }
                break;
            case AiImportContext.SlideExportOptionName:
                var slide = project.GetSlide(this.Context.Guids.FirstOrDefault());
                if (slide is not null)
                {
                    sourceSlides.Add(slide);
                }
                break;
            // GUIDs that match nothing are skipped. A repeated GUID adds its slides again, which
            // raises their master's count in the vote.
            case AiImportContext.SelectedScenesExportOptionName:
                foreach (var sceneGuid in this.Context.Guids)
                {
                    var foundScene = project.GetScene(sceneGuid);
                    if (foundScene is not null)
                    {
                        sourceSlides.AddRange(foundScene.Slides);
                    }
                }
                break;
            case AiImportContext.SelectedSlidesExportOptionName or AiImportContext.SpecificSlidesExportOptionName:
                foreach (var slideGuid in this.Context.Guids)
                {
                    var foundSlide = project.GetSlide(slideGuid);
                    if (foundSlide is not null)
                    {
                        sourceSlides.Add(foundSlide);
                    }
                }
                break;
        }

        return sourceSlides;
    }
}
