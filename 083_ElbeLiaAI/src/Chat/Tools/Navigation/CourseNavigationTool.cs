using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Design;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.MasterLayouts;
using ElbeLia.AI.Chat.Tools.Navigation.Args;
using ElbeLia.AI.Chat.Tools.Scenes;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.AI.Chat.Tools.Navigation;

/// <summary>
/// Opens a scene, a slide, Story view or slide master view in the editor. Read-only: it changes
/// what the user sees, not the project.
/// </summary>
[Description("Opens a scene, a slide, Story view, or slide master view (optionally a specific master or layout) in the editor.")]
internal sealed class CourseNavigationTool(
    ProjectModelHelper projectModelHelper,
    MasterLayoutOperationsHelper masterLayoutOperationsHelper,
    JoinableTaskFactory joinableTaskFactory) : AsyncToolBase<CourseNavigationToolArgs>
{
    public override ResponseType ResponseType => ResponseType.Conversation;

    protected override async Task<IToolResult> ExecuteAsync(string toolCallId, CourseNavigationToolArgs args, IUndoGroup undoGroup, CancellationToken cancellationToken)
    {
        await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

        return args?.Target switch
        {
            CourseNavigationTarget.Scene => OpenScene(args.SceneId, args.SlideId),
            CourseNavigationTarget.Slide => OpenSlide(args.SlideId),
            CourseNavigationTarget.StoryView => OpenStoryView(),
            CourseNavigationTarget.MasterView => OpenMasterView(args.MasterId, args.LayoutId),
            _ => ToolResult.Failure(ToolFailureMessages.CourseNavigationUnknownTarget)
        };
    }

    private IToolResult OpenScene(string? sceneId, string? slideId)
    {
        if (string.IsNullOrWhiteSpace(sceneId))
        {
            return ToolResult.Failure(ToolFailureMessages.CourseNavigationSceneIdRequired);
        }

        IScene? scene = projectModelHelper.GetSceneFromId(sceneId.Trim());
        if (scene is null)
        {
            return ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, "Scene with id '{0}' was not found.", sceneId));
        }

        ISlide? slide;
        if (string.IsNullOrWhiteSpace(slideId))
        {
            // Without a slide id the scene opens on its first slide.
            slide = scene.Slides.OrderBy(s => s.Index).FirstOrDefault();
            if (slide is null)
            {
                return ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, ToolFailureMessages.CourseNavigationSceneHasNoSlidesFormat, scene.Name));
            }
        }
        else
        {
            slide = projectModelHelper.GetSlideFromId(slideId.Trim());
            if (slide is null || !ReferenceEquals(slide.Scene, scene))
            {
                return ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, ToolFailureMessages.CourseNavigationSlideNotInSceneFormat, slideId, scene.Name));
            }
        }

        return Show(slide);
    }

    private IToolResult OpenSlide(string? slideId)
    {
        if (string.IsNullOrWhiteSpace(slideId))
        {
            return ToolResult.Failure(ToolFailureMessages.CourseNavigationSlideIdRequired);
        }

        ISlideBase? slide = projectModelHelper.GetSlideBaseFromId(slideId.Trim(), includeSlideMaster: false);
        return slide is null
            ? ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, "Could not find the slide with id {0}", slideId.Trim()))
            : Show(slide);
    }

    private static IToolResult OpenStoryView()
    {
        SceneOperationsHelper.EnsureStoryView();
        return ToolResult.Success(message: ToolSuccessMessages.CourseNavigationStoryViewOpened);
    }

    private IToolResult OpenMasterView(string? masterId, string? layoutId)
    {
        // A layout id takes precedence over a master id.
        if (!string.IsNullOrWhiteSpace(layoutId))
        {
            IBaseLayout? layout = projectModelHelper.GetContentMasters()
                .SelectMany(master => master.GetAllLayouts())
                .FirstOrDefault(l => l.UniqueKey == layoutId.Trim());
            if (layout is null)
            {
                return ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, ToolFailureMessages.CourseNavigationLayoutNotFoundFormat, layoutId));
            }

            masterLayoutOperationsHelper.NavigateTo(layout);
            return ToolResult.Success(message: string.Format(CultureInfo.InvariantCulture, ToolSuccessMessages.CourseNavigationOpenedLayoutFormat, layout.DisplayName));
        }

        if (!string.IsNullOrWhiteSpace(masterId))
        {
            IMasterSlide? master = projectModelHelper.GetContentMasters().FirstOrDefault(m => m.UniqueKey == masterId.Trim());
            if (master is null)
            {
                return ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, ToolFailureMessages.CourseNavigationMasterNotFoundFormat, masterId));
            }

            masterLayoutOperationsHelper.NavigateTo(master);
            return ToolResult.Success(message: string.Format(CultureInfo.InvariantCulture, ToolSuccessMessages.CourseNavigationOpenedMasterFormat, master.DisplayName));
        }

        masterLayoutOperationsHelper.EnsureMasterView();
        return ToolResult.Success(message: ToolSuccessMessages.CourseNavigationMasterViewOpened);
    }

    private static IToolResult Show(ISlideBase slide)
    {
        if (ReferenceEquals(ProjectProvider.CurrentSlideBase, slide))
        {
            return ToolResult.Success(message: string.Format(CultureInfo.InvariantCulture, ToolSuccessMessages.CourseNavigationAlreadyViewingSlideFormat, slide.DisplayName));
        }

        ProjectNavigator.ShowSlide(slide, true, false);
        return ToolResult.Success(message: string.Format(CultureInfo.InvariantCulture, ToolSuccessMessages.CourseNavigationOpenedSlideFormat, slide.DisplayName));
    }
}
