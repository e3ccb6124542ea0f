using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.JQ;
using ElbeLia.AI.Chat.Tools.Slides.Args;
using ElbeLia.AI.Chat.Tools.Slides.Results;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Microsoft.VisualStudio.Threading;
using Serilog;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI;
using Zaldaren.Undo;
using IStorylineSlideBase = ElbeLia.Slides.IStorylineSlideBase;

namespace ElbeLia.AI.Chat.Tools.Slides;

/// <summary>
/// Creates, renames, reorders, duplicates, copies, moves and deletes slides and applies layouts and
/// feedback masters, for the slide update objects a <c>jq</c> query computes over the project's scenes and slides.
/// </summary>
[Description("Creates, renames, reorders, duplicates, copies to another scene, moves to another scene and deletes slides, and applies layouts and feedback masters, for slides selected by a jq query over the project scenes (.scenes: id, name, index) and slides (.slides: id, name, sceneId, sceneNumber, slideNumber, layoutId, isQuestionOrResultsSlide).")]
internal sealed class UpdateSlidesTool
    : JqToolBase<UpdateSlidesToolArgs, IProject, IReadOnlyList<SlideUpdateModel>>
{
    private readonly IStorylineContext storylineContext;
    private readonly SlideOperationsHelper slideOperationsHelper;

    public override ResponseType ResponseType => ResponseType.Update;

    public override string? TaskTypeOverride => "slide:manage";

    protected override string NoUpdatesFailureMessage => ToolFailureMessages.UpdateSlidesQueryReturnedNoUpdates;

    public UpdateSlidesTool(
        IStorylineContext storylineContext,
        ProjectModelHelper projectModelHelper,
        JqEngine jqEngine,
        SlideOperationsHelper slideOperationsHelper,
        ILogger logger,
        JoinableTaskFactory joinableTaskFactory)
        : base(projectModelHelper, jqEngine, logger, joinableTaskFactory)
    {
        this.storylineContext = storylineContext;
        this.slideOperationsHelper = slideOperationsHelper;
    }

    /// <summary>
    /// The jq input of the slide tools: the scenes (zero-based index) and every slide with its scene and
    /// 1-based scene and slide numbers, as the <see cref="JqCommonHelpers.ScenesSlidesPrelude"/> helpers read them.
    /// </summary>
    public static string GetSlidesJsonForProject(IProject project)
    {
        List<IScene> scenes = project.Scenes.OrderBy(scene => scene.Index).ToList();
        var input = new
        {
            scenes = scenes.Select(scene => new
            {
                id = scene.UniqueKey,
                name = scene.DisplayName,
                index = scene.Index,
                slideCount = scene.Slides.Count,
            }),
            slides = scenes.SelectMany(scene => scene.Slides
                .OrderBy(slide => slide.Index)
                .Select(slide => new
                {
                    id = slide.UniqueKey,
                    name = slide.DisplayName,
                    sceneId = scene.UniqueKey,
                    sceneNumber = scene.Index + 1,
                    slideNumber = slide.Index + 1,
                    layoutId = slide.Layout?.UniqueKey,
                    isQuestionOrResultsSlide = IsQuestionOrResultsSlide(slide),
                })),
        };

        return JsonSerializer.Serialize(input);
    }

    protected override string BuildJqQueryWithHeader(string userQuery) =>
        JqCommonHelpers.ScenesSlidesPrelude + "\n" + JqQueryRunner.BuildStandardQueryHeader(userQuery);

    protected override Task<(IProject? Context, IToolResult? Error)> ResolveContextAsync(
        UpdateSlidesToolArgs args,
        CancellationToken cancellationToken)
    {
        IProject? project = storylineContext?.Project;
        return Task.FromResult<(IProject?, IToolResult?)>(project?.Scenes is null
            ? (null, ToolResult.Failure("No project is open."))
            : (project, null));
    }

    protected override string GetJsonInput(IProject project) => GetSlidesJsonForProject(project);

    protected override (IReadOnlyList<SlideUpdateModel>? Parsed, IToolResult? Error) ParseJqQueryRoot(JsonElement? jqQueryRoot)
    {
        (List<SlideUpdateModel>? items, IToolResult? error) =
            TryDeserializeJqQueryRootAsArray<SlideUpdateModel>(jqQueryRoot, ToolFailureMessages.UpdateSlidesQueryMustReturnArray);
        return (items, error);
    }

    protected override IReadOnlyList<SlideUpdateModel> FilterParsedUpdates(IReadOnlyList<SlideUpdateModel>? parsed) =>
        parsed?.Where(item => item is not null).ToList() ?? [];

    protected override async Task<IToolResult?> ApplyParsedUpdatesAsync(
        UpdateSlidesToolArgs args,
        IProject project,
        IReadOnlyList<SlideUpdateModel> items,
        IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        await JoinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

        (List<PlannedUpdate>? plan, IToolResult? error) = Plan(items);
        if (error is not null)
        {
            return error;
        }

        // Nothing changes before the user has confirmed the deletions and chosen about the titles.
        List<PlannedUpdate> deletions = plan!.Where(update => update.Item.Deleted).ToList();
        if (deletions.Count > 0 && !args.ConfirmDeletion)
        {
            return ToolResult.Failure(Format(
                ToolFailureMessages.UpdateSlidesRequiresConfirmationFormat,
                string.Join(", ", deletions.Select(update => $"'{update.Slide!.DisplayName}'"))));
        }

        if (args.SyncTitlesWithNames is null)
        {
            List<string> titleChoices = plan
                .Where(update => update.Slide is not null && !update.Item.Deleted && update.Item.Name is not null
                    && SlideTitleSyncHelper.ShouldAskToSyncTitle(update.Slide, update.Item.Name, update.Layout is not null))
                .Select(update => $"'{update.Slide!.DisplayName}'")
                .ToList();
            if (titleChoices.Count > 0)
            {
                return ToolResult.Failure(Format(ToolFailureMessages.UpdateSlidesRequiresTitleSyncChoiceFormat, string.Join(", ", titleChoices)));
            }
        }

        return Apply(project, plan, args.SyncTitlesWithNames == true, undoGroup);
    }

    /// <summary>
    /// Resolves every object of the query's output to its slide, scene, layout and feedback master, and
    /// rejects the whole call at the first object that can't be carried out.
    /// </summary>
    private (List<PlannedUpdate>? Plan, IToolResult? Error) Plan(IReadOnlyList<SlideUpdateModel> items)
    {
        List<PlannedUpdate> plan = [];
        HashSet<string> seenIds = new(StringComparer.OrdinalIgnoreCase);

        foreach (SlideUpdateModel item in items)
        {
            string? id = string.IsNullOrWhiteSpace(item.Id) ? null : item.Id!.Trim();
            if (id is not null && !seenIds.Add(id))
            {
                return (null, Failure(ToolFailureMessages.UpdateSlidesDuplicateSlideIdFormat, id));
            }

            if (item.Deleted && id is null)
            {
                return (null, ToolResult.Failure(ToolFailureMessages.UpdateSlidesDeleteRequiresId));
            }

            if (item.Duplicate && id is null && string.IsNullOrWhiteSpace(item.DuplicateFromId))
            {
                return (null, ToolResult.Failure(ToolFailureMessages.UpdateSlidesDuplicateRequiresSourceId));
            }

            var update = new PlannedUpdate(item);
            string? slideId = id ?? item.DuplicateFromId?.Trim();
            if (slideId is not null)
            {
                update.Slide = ProjectModelHelper.GetSlideFromId(slideId);
                if (update.Slide is null)
                {
                    return (null, Failure(ToolFailureMessages.SlideWithIdNotFoundFormat, slideId));
                }
            }
            else if (string.IsNullOrWhiteSpace(item.SceneId))
            {
                return (null, ToolResult.Failure(ToolFailureMessages.UpdateSlidesCreateRequiresSceneId));
            }

            if (!string.IsNullOrWhiteSpace(item.SceneId))
            {
                update.Scene = ProjectModelHelper.GetSceneFromId(item.SceneId!.Trim());
                if (update.Scene is null)
                {
                    return (null, Failure(ToolFailureMessages.SceneWithIdNotFoundFormat, item.SceneId!));
                }
            }

            if (!string.IsNullOrWhiteSpace(item.LayoutId))
            {
                ISlideBase? layout = ProjectModelHelper.GetSlideBaseFromId(item.LayoutId!.Trim());
                if (layout is IMasterSlide)
                {
                    return (null, Failure(ToolFailureMessages.UpdateSlidesLayoutIdIsMasterFormat, item.LayoutId!));
                }

                update.Layout = layout as IBaseLayout;
                if (update.Layout is null)
                {
                    return (null, Failure(ToolFailureMessages.UpdateSlidesLayoutNotFoundFormat, item.LayoutId!));
                }
            }

            if (!string.IsNullOrWhiteSpace(item.FeedbackMasterId))
            {
                if (id is null || item.Duplicate || item.Deleted || !string.IsNullOrWhiteSpace(item.DuplicateFromId))
                {
                    return (null, ToolResult.Failure(ToolFailureMessages.UpdateSlidesFeedbackMasterRequiresExistingSlide));
                }

                ISlideBase? master = ProjectModelHelper.GetSlideBaseFromId(item.FeedbackMasterId!.Trim());
                if (master is null)
                {
                    return (null, Failure(ToolFailureMessages.UpdateSlidesFeedbackMasterNotFoundFormat, item.FeedbackMasterId!));
                }

                update.FeedbackMaster = master as IMasterSlide;
                if (update.FeedbackMaster is null || !ProjectModelHelper.IsFeedbackMaster(update.FeedbackMaster))
                {
                    return (null, Failure(ToolFailureMessages.UpdateSlidesFeedbackMasterIdIsNotFeedbackMasterFormat, item.FeedbackMasterId!));
                }

                if (!IsQuestionOrResultsSlide(update.Slide!))
                {
                    return (null, Failure(ToolFailureMessages.UpdateSlidesFeedbackMasterRequiresQuestionOrResultsSlideFormat, update.Slide!.DisplayName));
                }
            }

            if (id is not null && item.Name is null && item.Index is null && update.Scene is null && !item.Duplicate
                && !item.Deleted && update.Layout is null && update.FeedbackMaster is null)
            {
                return (null, Failure(ToolFailureMessages.UpdateSlidesNoOperationForSlideFormat, id));
            }

            plan.Add(update);
        }

        // Reorders within a scene are checked against that scene as a whole, as the reorder plan needs them.
        foreach (IGrouping<IScene, PlannedUpdate> sceneReorders in plan.Where(update => update.IsReorder).GroupBy(update => update.Slide!.Scene!))
        {
            string? reorderError = SlideReorderValidator.Validate(
                sceneReorders.Key.Slides.Count,
                sceneReorders.Key.DisplayName,
                sceneReorders.Select(update => update.Item).ToList());
            if (reorderError is not null)
            {
                return (null, ToolResult.Failure(reorderError));
            }
        }

        return (plan, null);
    }

    private IToolResult Apply(IProject project, List<PlannedUpdate> plan, bool syncTitles, IUndoGroup undoGroup)
    {
        List<SlideOperationOutcome> outcomes = [];
        int createCount = 0, renameCount = 0, reorderCount = 0, duplicateCount = 0, copyCount = 0, moveCount = 0, deleteCount = 0, layoutCount = 0, feedbackMasterCount = 0;

        using (BaseCommand.ProjectView?.BeginUpdate("Update Slides"))
        {
            foreach (PlannedUpdate update in plan)
            {
                if (update.Slide is not null)
                {
                    undoGroup.Add(update.Slide);
                }

                SlideUpdateModel item = update.Item;
                ISlide? slide = update.Slide;
                int? zeroBasedIndex = item.Index is null ? null : SlideReorderPlan.ToZeroBasedIndex(item);

                if (item.Deleted)
                {
                    outcomes.Add(slideOperationsHelper.Delete(slide!));
                    deleteCount++;
                    continue;
                }

                if (slide is null)
                {
                    SlideOperationOutcome created = slideOperationsHelper.CreateSlide(update.Scene!, item.Name, zeroBasedIndex);
                    outcomes.Add(created);
                    createCount++;
                    slide = ProjectModelHelper.GetSlideFromId(created.SlideId);
                }
                else if (item.Duplicate || !string.IsNullOrWhiteSpace(item.DuplicateFromId))
                {
                    bool toOtherScene = update.Scene is not null && !ReferenceEquals(update.Scene, slide.Scene);
                    SlideOperationOutcome copied = toOtherScene
                        ? slideOperationsHelper.CopyToScene(slide, update.Scene!, zeroBasedIndex)
                        : slideOperationsHelper.Duplicate(slide);
                    outcomes.Add(copied);
                    _ = toOtherScene ? copyCount++ : duplicateCount++;
                    slide = copied.IsSuccess ? ProjectModelHelper.GetSlideFromId(copied.SlideId) : null;
                    if (slide is not null && item.Name is not null)
                    {
                        outcomes.Add(slideOperationsHelper.Rename(slide, item.Name));
                        renameCount++;
                    }
                }
                else
                {
                    if (update.Scene is not null && !ReferenceEquals(update.Scene, slide.Scene))
                    {
                        outcomes.Add(slideOperationsHelper.MoveToScene(slide, update.Scene, zeroBasedIndex));
                        moveCount++;
                    }

                    if (item.Name is not null)
                    {
                        outcomes.Add(slideOperationsHelper.Rename(slide, item.Name));
                        renameCount++;
                    }
                }

                if (slide is null)
                {
                    continue;
                }

                if (update.Layout is not null)
                {
                    outcomes.Add(slideOperationsHelper.SetLayout(slide, update.Layout));
                    layoutCount++;
                }
                else if (syncTitles && item.Name is not null && !slide.NameIsEmpty)
                {
                    SlideTitleSyncHelper.TrySyncTitleWithName(slide);
                }

                if (update.FeedbackMaster is not null)
                {
                    outcomes.AddRange(slideOperationsHelper.ApplyFeedbackMaster(project, [slide], update.FeedbackMaster, undoGroup));
                    feedbackMasterCount++;
                }
            }

            // Reorders run last, per scene, over the scene's slides as the other changes left them.
            foreach (IGrouping<IScene, PlannedUpdate> sceneReorders in plan.Where(update => update.IsReorder).GroupBy(update => update.Slide!.Scene!))
            {
                outcomes.AddRange(slideOperationsHelper.ReorderSlides(sceneReorders.Key, sceneReorders.Select(update => update.Item).ToList()));
                reorderCount += sceneReorders.Count();
            }
        }

        IList<SlideModificationResultItem> resultItems = SlideBatchResultBuilder.ToModificationItems(outcomes, ResponseType.Update);
        int succeeded = resultItems.Count(item => item.IsSuccess);
        string summary = Format("Updated {0} of {1} slide(s).", succeeded, resultItems.Count);
        ActionType actionType = createCount > 0 && createCount == plan.Count ? ActionType.Creating : ActionType.Modifying;

        return SlideBatchResultBuilder.BuildGroupedResult(
            resultItems,
            actionType,
            createCount,
            renameCount,
            reorderCount,
            duplicateCount,
            copyCount,
            moveCount,
            deleteCount,
            layoutCount,
            feedbackMasterCount,
            summary);
    }

    /// <summary>
    /// A question or results slide holds an interaction (a results slide's is its results interaction).
    /// </summary>
    private static bool IsQuestionOrResultsSlide(ISlide slide) => slide is IStorylineSlideBase { HasInteraction: true };

    private static IToolResult Failure(string format, params object[] args) => ToolResult.Failure(Format(format, args));

    private static string Format(string format, params object[] args) => string.Format(CultureInfo.InvariantCulture, format, args);

    /// <summary>
    /// One object of the query's output with what it names resolved.
    /// </summary>
    private sealed class PlannedUpdate(SlideUpdateModel item)
    {
        public SlideUpdateModel Item { get; } = item;

        public ISlide? Slide { get; set; }

        public IScene? Scene { get; set; }

        public IBaseLayout? Layout { get; set; }

        public IMasterSlide? FeedbackMaster { get; set; }

        /// <summary>
        /// A new position for an existing slide in its own scene (a move to another scene takes its index there).
        /// </summary>
        public bool IsReorder => Slide is not null && Item.Index is not null && !Item.Deleted && !Item.Duplicate
            && string.IsNullOrWhiteSpace(Item.DuplicateFromId) && (Scene is null || ReferenceEquals(Scene, Slide.Scene));
    }
}
