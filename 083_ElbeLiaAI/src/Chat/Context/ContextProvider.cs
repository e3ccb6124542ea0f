using System.Collections.Generic;
using System.Linq;
using ElbeLia.AI.Chat.Context.Args;
using ElbeLia.AI.Chat.ProjectModel;
using Zaldaren.Design;
using Zaldaren.Design.UI;

namespace ElbeLia.AI.Chat.Context;

/// <summary>
/// Reads the open project through the application's context and shapes it into the models the agents
/// receive: the whole snapshot, one slide base, several slides, the masters and their layouts.
/// </summary>
internal sealed class ContextProvider(
    IStorylineContext storylineContext,
    ProjectModelHelper projectModelHelper,
    ISelectedSlidesProvider selectedSlidesProvider,
    ISelectedScenesProvider selectedScenesProvider) : IContextProvider
{
    public string DisplayLanguage => storylineContext.Project?.Languages?.DisplayLanguage?.Name;

    public StorylineContext GetStorylineContext(StorylineContextArgs args) =>
        new(storylineContext, args, selectedSlidesProvider, selectedScenesProvider);

    public SlideModelBase GetSlideBaseContext(string slideBaseId, SlideBaseContextArgs slideContextArgs) =>
        SlideModelFactory.Create(projectModelHelper.GetSlideBaseFromId(slideBaseId), slideContextArgs);

    /// <summary>
    /// The masters and layouts named by ids (every content master when no id is given), each master with the
    /// layouts the args ask for.
    /// </summary>
    public SlideModelBase[] GetMasterSlidesContext(string[] ids, BaseLayoutContextArgs args, bool includeFeedbackMasters = false)
    {
        var project = storylineContext.Project;
        if (project == null)
        {
            return [];
        }

        var contentMasters = ProjectModelHelper.GetContentMasters(project).ToList();
        IEnumerable<IMasterSlide> masters = includeFeedbackMasters
            ? contentMasters.Concat(ProjectModelHelper.GetFeedbackMasters(project))
            : contentMasters;
        var wanted = ids is { Length: > 0 } ? new HashSet<string>(ids) : null;
        var models = new List<SlideModelBase>();
        foreach (var master in masters)
        {
            if (wanted == null || wanted.Contains(master.UniqueKey))
            {
                models.Add(SlideModelFactory.CreateMaster(master, args, contentMasters));
                continue;
            }

            models.AddRange(master.GetAllLayouts()
                .Where(layout => wanted.Contains(layout.UniqueKey))
                .Select(layout => SlideModelFactory.CreateLayout(layout, args)));
        }

        return [.. models];
    }

    public SlideModel[] GetSlidesContext(string[] slideIds, SlideBaseContextArgs args) =>
        (slideIds ?? [])
            .Select(id => projectModelHelper.GetSlideBaseFromId(id))
            .OfType<ISlide>()
            .Select(slide => SlideModelFactory.Create<SlideModel>(slide, args))
            .ToArray();
}
