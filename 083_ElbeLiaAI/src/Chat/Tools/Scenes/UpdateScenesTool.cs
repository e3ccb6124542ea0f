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
using ElbeLia.AI.Chat.Tools.Scenes.Args;
using ElbeLia.AI.Chat.Tools.Slides;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Microsoft.VisualStudio.Threading;
using Serilog;
using Zaldaren.Design;
using Zaldaren.Design.UI;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.Scenes;

/// <summary>
/// Creates, renames, reorders, duplicates, collapses and deletes scenes and sets the starting scene, for the
/// scene update objects a <c>jq</c> query computes over the project's scenes and slides.
/// </summary>
[Description("Creates, renames, reorders, duplicates, collapses or expands and deletes scenes, and sets the starting scene, for scenes selected by a jq query over the project scenes (.scenes: id, name, index) and slides (.slides).")]
internal sealed class UpdateScenesTool
    : JqToolBase<UpdateScenesToolArgs, IProject, IReadOnlyList<SceneUpdateModel>>
{
    private readonly IStorylineContext storylineContext;
    private readonly SceneOperationsHelper sceneOperationsHelper;

    public override ResponseType ResponseType => ResponseType.Update;

    protected override string NoUpdatesFailureMessage => ToolFailureMessages.UpdateScenesQueryReturnedNoUpdates;

    public UpdateScenesTool(
        IStorylineContext storylineContext,
        ProjectModelHelper projectModelHelper,
        JqEngine jqEngine,
        SceneOperationsHelper sceneOperationsHelper,
        ILogger logger,
        JoinableTaskFactory joinableTaskFactory)
        : base(projectModelHelper, jqEngine, logger, joinableTaskFactory)
    {
        this.storylineContext = storylineContext;
        this.sceneOperationsHelper = sceneOperationsHelper;
    }

    protected override string BuildJqQueryWithHeader(string userQuery) =>
        JqCommonHelpers.ScenesSlidesPrelude + "\n" + JqQueryRunner.BuildStandardQueryHeader(userQuery);

    protected override Task<(IProject? Context, IToolResult? Error)> ResolveContextAsync(
        UpdateScenesToolArgs args,
        CancellationToken cancellationToken)
    {
        IProject? project = storylineContext?.Project;
        return Task.FromResult<(IProject?, IToolResult?)>(project?.Scenes is null
            ? (null, ToolResult.Failure("No project is open."))
            : (project, null));
    }

    protected override string GetJsonInput(IProject project) => UpdateSlidesTool.GetSlidesJsonForProject(project);

    protected override (IReadOnlyList<SceneUpdateModel>? Parsed, IToolResult? Error) ParseJqQueryRoot(JsonElement? jqQueryRoot)
    {
        (List<SceneUpdateModel>? items, IToolResult? error) =
            TryDeserializeJqQueryRootAsArray<SceneUpdateModel>(jqQueryRoot, ToolFailureMessages.UpdateScenesQueryMustReturnArray);
        return (items, error);
    }

    protected override IReadOnlyList<SceneUpdateModel> FilterParsedUpdates(IReadOnlyList<SceneUpdateModel>? parsed) =>
        parsed?.Where(item => item is not null).ToList() ?? [];

    protected override async Task<IToolResult?> ApplyParsedUpdatesAsync(
        UpdateScenesToolArgs args,
        IProject project,
        IReadOnlyList<SceneUpdateModel> items,
        IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        await JoinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

        (List<(SceneUpdateModel Item, IScene? Scene)>? plan, IToolResult? error) = Plan(project, items);
        if (error is not null)
        {
            return error;
        }

        // A new story's starter scene: the user says whether it stays once real scenes are made.
        IScene? starter = SceneOperationsHelper.GetStarterScene(project);
        bool createsScenes = plan!.Any(update => update.Scene is null || update.Item.Duplicate || !string.IsNullOrWhiteSpace(update.Item.DuplicateFromId));
        bool deletesStarter = starter is not null && plan.Any(update => update.Item.Deleted && update.Scene == starter);
        if (args.StarterSceneAction == StarterSceneAction.Keep && deletesStarter)
        {
            return ToolResult.Failure(ToolFailureMessages.UpdateScenesStarterSceneActionConflict);
        }

        if (starter is not null && createsScenes && !deletesStarter && args.StarterSceneAction is null)
        {
            return Failure(ToolFailureMessages.UpdateScenesStarterSceneActionRequiredFormat, $"'{starter.DisplayName}'");
        }

        List<IScene> deletions = plan.Where(update => update.Item.Deleted).Select(update => update.Scene!).ToList();
        if (deletions.Count > 0 && !args.ConfirmDeletion)
        {
            SceneOperationsHelper.EnsureStoryView();
            return Failure(ToolFailureMessages.UpdateScenesRequiresConfirmationFormat, string.Join(", ", deletions.Select(scene => $"'{scene.DisplayName}'")));
        }

        bool removeStarter = starter is not null && args.StarterSceneAction == StarterSceneAction.Remove && !deletesStarter;
        return Apply(project, plan, removeStarter ? starter : null, args.StarterSceneAction == StarterSceneAction.Remove && !createsScenes, undoGroup);
    }

    private (List<(SceneUpdateModel Item, IScene? Scene)>? Plan, IToolResult? Error) Plan(IProject project, IReadOnlyList<SceneUpdateModel> items)
    {
        List<(SceneUpdateModel Item, IScene? Scene)> plan = [];
        HashSet<string> seenIds = new(StringComparer.OrdinalIgnoreCase);
        if (items.Count(item => item.IsStartingScene == true) > 1)
        {
            return (null, ToolResult.Failure(ToolFailureMessages.UpdateScenesSetStartingSceneMultipleItems));
        }

        foreach (SceneUpdateModel item in items)
        {
            string? id = string.IsNullOrWhiteSpace(item.Id) ? null : item.Id!.Trim();
            if (id is not null && !seenIds.Add(id))
            {
                return (null, Failure(ToolFailureMessages.UpdateScenesDuplicateSceneIdFormat, id, SceneListFormatter.FormatSceneList(project.Scenes)));
            }

            if (item.Deleted && id is null)
            {
                return (null, ToolResult.Failure(ToolFailureMessages.UpdateScenesDeleteRequiresId));
            }

            bool duplicate = item.Duplicate || !string.IsNullOrWhiteSpace(item.DuplicateFromId);
            if (item.Duplicate && id is null && string.IsNullOrWhiteSpace(item.DuplicateFromId))
            {
                return (null, ToolResult.Failure(ToolFailureMessages.UpdateScenesDuplicateRequiresSourceId));
            }

            if (item.RequestIncludesSlideCreation && (id is not null || duplicate))
            {
                return (null, ToolResult.Failure(ToolFailureMessages.UpdateScenesRequestIncludesSlideCreationRequiresCreate));
            }

            string? sceneId = id ?? item.DuplicateFromId?.Trim();
            IScene? scene = null;
            if (sceneId is not null)
            {
                scene = ProjectModelHelper.GetSceneFromId(sceneId);
                if (scene is null)
                {
                    return (null, Failure(ToolFailureMessages.SceneWithIdNotFoundFormat, sceneId));
                }
            }

            if (id is not null && item.Name is null && item.Index is null && item.IsStartingScene != true && item.Collapsed is null
                && !item.Duplicate && !item.Deleted)
            {
                return (null, Failure(ToolFailureMessages.UpdateScenesNoOperationForSceneFormat, id));
            }

            plan.Add((item, scene));
        }

        List<SceneUpdateModel> reorders = plan.Where(IsReorder).Select(update => update.Item).ToList();
        if (reorders.Count > 0 && SceneReorderValidator.Validate(project.Scenes, reorders) is { } reorderError)
        {
            return (null, ToolResult.Failure(reorderError));
        }

        return (plan, null);
    }

    private IToolResult Apply(IProject project, List<(SceneUpdateModel Item, IScene? Scene)> plan, IScene? starterToRemove, bool starterKeptWithoutNewScene, IUndoGroup undoGroup)
    {
        List<SceneOperationOutcome> outcomes = [];
        int createCount = 0, deleteCount = 0, duplicateCount = 0, reorderCount = 0, startingSceneCount = 0, renameCount = 0, collapseCount = 0;
        undoGroup.Add(project);

        foreach ((SceneUpdateModel item, IScene? named) in plan.Where(update => !update.Item.Deleted))
        {
            IScene? scene = named;
            bool duplicate = item.Duplicate || !string.IsNullOrWhiteSpace(item.DuplicateFromId);
            int? zeroBasedIndex = item.Index is null ? null : JqSceneReorderPlan.ToZeroBasedIndex(item);

            if (scene is null)
            {
                SceneOperationOutcome created = sceneOperationsHelper.CreateScene(project, item.Name, zeroBasedIndex);
                outcomes.Add(created);
                createCount++;
                scene = ProjectModelHelper.GetSceneFromId(created.SceneId);
            }
            else if (duplicate)
            {
                outcomes.Add(sceneOperationsHelper.Duplicate(project, scene, out scene));
                duplicateCount++;
                if (scene is not null && item.Name is not null)
                {
                    outcomes.Add(sceneOperationsHelper.Rename(scene, item.Name));
                    renameCount++;
                }
            }
            else
            {
                undoGroup.Add(scene);
                if (item.Name is not null)
                {
                    outcomes.Add(sceneOperationsHelper.Rename(scene, item.Name));
                    renameCount++;
                }
            }

            if (scene is null)
            {
                continue;
            }

            if (item.IsStartingScene == true)
            {
                outcomes.Add(sceneOperationsHelper.SetStartingScene(project, scene, undoGroup));
                startingSceneCount++;
            }

            if (item.Collapsed is bool collapsed)
            {
                outcomes.Add(sceneOperationsHelper.SetCollapsed(scene, collapsed));
                collapseCount++;
            }
        }

        List<SceneUpdateModel> reorders = plan.Where(IsReorder).Select(update => update.Item).ToList();
        if (reorders.Count > 0)
        {
            outcomes.AddRange(sceneOperationsHelper.ReorderScenes(project, reorders));
            reorderCount += reorders.Count;
        }

        IEnumerable<IScene> deletions = plan.Where(update => update.Item.Deleted).Select(update => update.Scene!);
        foreach (IScene scene in starterToRemove is null ? deletions : deletions.Append(starterToRemove))
        {
            outcomes.Add(sceneOperationsHelper.Delete(project, scene));
            deleteCount++;
        }

        IList<SceneModificationResultItem> resultItems = SceneBatchResultBuilder.ToModificationItems(outcomes, ResponseType.Update);
        string summary = string.Format(CultureInfo.InvariantCulture, "Updated {0} of {1} scene(s).", resultItems.Count(item => item.IsSuccess), resultItems.Count);
        if (starterKeptWithoutNewScene)
        {
            summary += " " + ToolFailureMessages.UpdateScenesStarterSceneRemovalRequiresNewScene;
        }

        ActionType actionType = createCount > 0 && createCount == outcomes.Count ? ActionType.Creating : ActionType.Modifying;
        return SceneBatchResultBuilder.BuildGroupedResult(resultItems, actionType, createCount, deleteCount, duplicateCount, reorderCount, startingSceneCount, renameCount, collapseCount, summary);
    }

    /// <summary>
    /// A new position for an existing scene.
    /// </summary>
    private static bool IsReorder((SceneUpdateModel Item, IScene? Scene) update) =>
        update.Scene is not null && update.Item.Index is not null && !update.Item.Deleted && !update.Item.Duplicate
        && string.IsNullOrWhiteSpace(update.Item.DuplicateFromId);

    private static IToolResult Failure(string format, params object[] args) =>
        ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, format, args));
}
