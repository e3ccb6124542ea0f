using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.JQ;
using ElbeLia.AI.Chat.Tools.MasterLayouts.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Microsoft.VisualStudio.Threading;
using Serilog;
using Zaldaren.Design;
using Zaldaren.Design.UI;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.MasterLayouts;

/// <summary>
/// Creates, renames, duplicates, copies, moves and deletes content masters and layouts, for the update objects
/// a <c>jq</c> query computes over the project's content masters.
/// </summary>
[Description("Creates, renames, duplicates, copies or moves (layouts, between content masters) and deletes content slide masters and layouts, for the update objects a jq query computes over the masters JSON (.masters: id, name, preserved, useCount, layouts: id, name, useCount; .selectedId).")]
internal sealed class UpdateMasterLayoutsTool
    : JqToolBase<UpdateMasterLayoutsToolArgs, IProject, IReadOnlyList<MasterLayoutUpdateModel>>
{
    /// <summary>
    /// The most masters, and separately the most layouts, one call may create, duplicate or copy.
    /// </summary>
    private const int MaxNewPerCall = 10;

    private readonly IStorylineContext storylineContext;
    private readonly MasterLayoutOperationsHelper operationsHelper;

    public override ResponseType ResponseType => ResponseType.Update;

    protected override string NoUpdatesFailureMessage => ToolFailureMessages.UpdateMasterLayoutsQueryReturnedNoUpdates;

    public UpdateMasterLayoutsTool(
        IStorylineContext storylineContext,
        ProjectModelHelper projectModelHelper,
        JqEngine jqEngine,
        MasterLayoutOperationsHelper operationsHelper,
        ILogger logger,
        JoinableTaskFactory joinableTaskFactory)
        : base(projectModelHelper, jqEngine, logger, joinableTaskFactory)
    {
        this.storylineContext = storylineContext;
        this.operationsHelper = operationsHelper;
    }

    protected override Task<(IProject? Context, IToolResult? Error)> ResolveContextAsync(
        UpdateMasterLayoutsToolArgs args,
        CancellationToken cancellationToken)
    {
        IProject? project = storylineContext?.Project;
        return Task.FromResult<(IProject?, IToolResult?)>(project?.DefaultTheme is null
            ? (null, ToolResult.Failure("No project is open."))
            : (project, null));
    }

    protected override string GetJsonInput(IProject project)
    {
        var input = new
        {
            masters = ProjectModelHelper.GetContentMasters(project).Select(master => new
            {
                id = master.UniqueKey,
                name = master.Name,
                preserved = master.Preserve,
                useCount = master.UseCount,
                layouts = master.GetAllLayouts().Select(layout => new
                {
                    id = layout.UniqueKey,
                    name = layout.Name,
                    useCount = layout.UseCount,
                }),
            }),
            selectedId = (storylineContext.CurrentSlideBase as IBaseLayout)?.UniqueKey,
        };

        return JsonSerializer.Serialize(input);
    }

    protected override (IReadOnlyList<MasterLayoutUpdateModel>? Parsed, IToolResult? Error) ParseJqQueryRoot(JsonElement? jqQueryRoot)
    {
        (List<MasterLayoutUpdateModel>? items, IToolResult? error) =
            TryDeserializeJqQueryRootAsArray<MasterLayoutUpdateModel>(jqQueryRoot, ToolFailureMessages.UpdateMasterLayoutsQueryMustReturnArray);
        return (items, error);
    }

    protected override IReadOnlyList<MasterLayoutUpdateModel> FilterParsedUpdates(IReadOnlyList<MasterLayoutUpdateModel>? parsed) =>
        parsed?.Where(item => item is not null).ToList() ?? [];

    protected override async Task<IToolResult?> ApplyParsedUpdatesAsync(
        UpdateMasterLayoutsToolArgs args,
        IProject project,
        IReadOnlyList<MasterLayoutUpdateModel> items,
        IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        await JoinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

        (List<PlannedUpdate>? plan, IToolResult? error) = Plan(items);
        if (error is not null)
        {
            return error;
        }

        int newMasters = plan!.Count(update => !update.Item.Deleted && update.Master is null && (update.Source is null || update.Source is IMasterSlide));
        if (newMasters > MaxNewPerCall)
        {
            return ToolResult.Failure(Format(ToolFailureMessages.UpdateMasterLayoutsTooManyNewMastersFormat, newMasters, MaxNewPerCall));
        }

        int newLayouts = plan.Count(update => !update.Item.Deleted && (update.Source is ILayout ? update.Item.Duplicate || !string.IsNullOrWhiteSpace(update.Item.DuplicateFromId) : update.Source is null && update.Master is not null));
        if (newLayouts > MaxNewPerCall)
        {
            return ToolResult.Failure(Format(ToolFailureMessages.UpdateMasterLayoutsTooManyNewLayoutsFormat, newLayouts, MaxNewPerCall));
        }

        List<PlannedUpdate> deletions = plan.Where(update => update.Item.Deleted).ToList();
        if (deletions.Count > 0 && !args.ConfirmDeletion)
        {
            return DeletionPreview(deletions);
        }

        return Apply(plan, undoGroup);
    }

    private (List<PlannedUpdate>? Plan, IToolResult? Error) Plan(IReadOnlyList<MasterLayoutUpdateModel> items)
    {
        List<PlannedUpdate> plan = [];
        HashSet<string> seenIds = new(StringComparer.OrdinalIgnoreCase);

        foreach (MasterLayoutUpdateModel item in items)
        {
            string? id = string.IsNullOrWhiteSpace(item.Id) ? null : item.Id!.Trim();
            if (id is not null && !seenIds.Add(id))
            {
                return (null, Failure(ToolFailureMessages.UpdateMasterLayoutsDuplicateIdFormat, id));
            }

            if (item.Deleted && id is null)
            {
                return (null, ToolResult.Failure(ToolFailureMessages.UpdateMasterLayoutsDeleteRequiresId));
            }

            if (item.Duplicate && id is null && string.IsNullOrWhiteSpace(item.DuplicateFromId))
            {
                return (null, ToolResult.Failure(ToolFailureMessages.UpdateMasterLayoutsDuplicateRequiresSourceId));
            }

            var update = new PlannedUpdate(item);
            string? sourceId = id ?? item.DuplicateFromId?.Trim();
            if (sourceId is not null)
            {
                update.Source = ProjectModelHelper.GetSlideBaseFromId(sourceId) as IBaseLayout;
                if (update.Source is null || !ProjectModelHelper.IsContentMasterOrLayout(update.Source))
                {
                    return (null, Failure(ToolFailureMessages.UpdateMasterLayoutsIdNotFoundFormat, sourceId));
                }
            }

            if (!string.IsNullOrWhiteSpace(item.MasterId))
            {
                ISlideBase? master = ProjectModelHelper.GetSlideBaseFromId(item.MasterId!.Trim());
                if (master is ILayout)
                {
                    return (null, Failure(ToolFailureMessages.UpdateMasterLayoutsMasterIdIsLayoutFormat, item.MasterId!));
                }

                update.Master = master as IMasterSlide;
                if (update.Master is null || !ProjectModelHelper.IsContentMasterOrLayout(update.Master))
                {
                    return (null, Failure(ToolFailureMessages.UpdateMasterLayoutsMasterNotFoundFormat, item.MasterId!));
                }
            }

            if (id is not null && !item.Duplicate && !item.Deleted)
            {
                if (update.Master is not null && (update.Source is not ILayout layout || ReferenceEquals(layout.MasterSlide, update.Master)))
                {
                    return (null, ToolResult.Failure(ToolFailureMessages.UpdateMasterLayoutsMoveRequiresDifferentMaster));
                }

                if (update.Master is null && string.IsNullOrWhiteSpace(item.Name))
                {
                    return (null, Failure(ToolFailureMessages.UpdateMasterLayoutsNoOperationFormat, id));
                }
            }

            plan.Add(update);
        }

        return (plan, null);
    }

    /// <summary>
    /// Shows the master view and lists what the deletions would remove (a fully unused master whose deletable
    /// layouts are all asked for goes in their place) and what can't be deleted, for the user to confirm.
    /// </summary>
    private IToolResult DeletionPreview(List<PlannedUpdate> deletions)
    {
        operationsHelper.EnsureMasterView();
        (List<IBaseLayout> willDelete, List<(IBaseLayout Item, string Reason)> skipped) = ResolveDeletions(deletions);
        if (willDelete.Count == 0)
        {
            return ToolResult.FailureWithResponse(new
            {
                message = ToolFailureMessages.UpdateMasterLayoutsNothingToDelete,
                skippedTree = FormatSkipped(skipped),
            });
        }

        var tree = new StringBuilder();
        IEnumerable<IGrouping<IMasterSlide, IBaseLayout>> byMaster = willDelete
            .GroupBy(item => item as IMasterSlide ?? ((ILayout)item).MasterSlide)
            .OrderBy(group => group.Key.Preserve);
        foreach (IGrouping<IMasterSlide, IBaseLayout> group in byMaster)
        {
            string preserved = group.Key.Preserve ? " (preserved)" : string.Empty;
            tree.Append("**").Append(group.Key.Name).Append("**").Append(preserved).AppendLine();
            foreach (IBaseLayout layout in group.Where(item => item is ILayout))
            {
                tree.Append("  - ").Append(layout.Name).AppendLine();
            }
        }

        return ToolResult.FailureWithResponse(new
        {
            message = ToolFailureMessages.UpdateMasterLayoutsRequiresConfirmation,
            willDeleteTree = tree.ToString().TrimEnd(),
            skippedTree = skipped.Count == 0 ? null : FormatSkipped(skipped),
        });
    }

    private (List<IBaseLayout> WillDelete, List<(IBaseLayout Item, string Reason)> Skipped) ResolveDeletions(List<PlannedUpdate> deletions)
    {
        List<IMasterSlide> contentMasters = ProjectModelHelper.GetContentMasters(storylineContext.Project).ToList();
        List<IBaseLayout> willDelete = [];
        List<(IBaseLayout, string)> skipped = [];

        foreach (IGrouping<IMasterSlide, PlannedUpdate> layoutsOfMaster in deletions
            .Where(update => update.Source is ILayout)
            .GroupBy(update => ((ILayout)update.Source!).MasterSlide))
        {
            List<ILayout> layouts = layoutsOfMaster.Select(update => (ILayout)update.Source!).ToList();
            bool masterAlsoAsked = deletions.Any(update => ReferenceEquals(update.Source, layoutsOfMaster.Key));
            if (!masterAlsoAsked && MasterLayoutOperationsHelper.ShouldPromoteFullyUnusedMasterForLayoutDeletes(layoutsOfMaster.Key, layouts, contentMasters))
            {
                willDelete.Add(layoutsOfMaster.Key);
                continue;
            }

            foreach (ILayout layout in layouts)
            {
                if (masterAlsoAsked)
                {
                    continue;
                }

                string? reason = MasterLayoutOperationsHelper.GetDeleteBlockReason(layout, contentMasters);
                if (reason is null)
                {
                    willDelete.Add(layout);
                }
                else
                {
                    skipped.Add((layout, reason));
                }
            }
        }

        foreach (IMasterSlide master in deletions.Select(update => update.Source).OfType<IMasterSlide>())
        {
            string? reason = MasterLayoutOperationsHelper.GetDeleteBlockReason(master, contentMasters);
            if (reason is null)
            {
                willDelete.Add(master);
            }
            else
            {
                skipped.Add((master, reason));
            }
        }

        return (willDelete, skipped);
    }

    private IToolResult Apply(List<PlannedUpdate> plan, IUndoGroup undoGroup)
    {
        operationsHelper.RegisterMasterStripUndoRefresh(undoGroup);
        List<MasterLayoutOperationOutcome> outcomes = [];
        int createCount = 0, deleteCount = 0, duplicateCount = 0, copyCount = 0, moveCount = 0, renameCount = 0;

        foreach (PlannedUpdate update in plan.Where(update => !update.Item.Deleted))
        {
            MasterLayoutUpdateModel item = update.Item;
            string? name = string.IsNullOrWhiteSpace(item.Name) ? null : item.Name!.Trim();
            bool duplicate = item.Duplicate || !string.IsNullOrWhiteSpace(item.DuplicateFromId);

            if (update.Source is null)
            {
                outcomes.Add(update.Master is null
                    ? operationsHelper.InsertMaster(name, undoGroup)
                    : operationsHelper.InsertLayout(update.Master, name, undoGroup));
                createCount++;
            }
            else if (duplicate && update.Source is ILayout layoutToCopy && update.Master is not null && !ReferenceEquals(layoutToCopy.MasterSlide, update.Master))
            {
                outcomes.Add(operationsHelper.CopyLayoutToMaster(layoutToCopy, update.Master, name, undoGroup));
                copyCount++;
            }
            else if (duplicate)
            {
                outcomes.Add(update.Source is IMasterSlide masterToCopy
                    ? operationsHelper.DuplicateMaster(masterToCopy, name, undoGroup)
                    : operationsHelper.DuplicateLayout((ILayout)update.Source, name, undoGroup));
                duplicateCount++;
            }
            else if (update.Master is not null)
            {
                outcomes.Add(operationsHelper.MoveLayoutToMaster((ILayout)update.Source, update.Master, name, undoGroup));
                moveCount++;
            }
            else
            {
                outcomes.Add(operationsHelper.Rename(update.Source, name!, undoGroup));
                renameCount++;
            }
        }

        List<PlannedUpdate> deletions = plan.Where(update => update.Item.Deleted).ToList();
        if (deletions.Count > 0)
        {
            (List<IBaseLayout> willDelete, List<(IBaseLayout Item, string Reason)> skipped) = ResolveDeletions(deletions);
            foreach (IBaseLayout item in willDelete)
            {
                outcomes.Add(item is IMasterSlide master
                    ? operationsHelper.DeleteMaster(master, undoGroup)
                    : operationsHelper.DeleteLayout((ILayout)item, undoGroup));
                deleteCount++;
            }

            outcomes.AddRange(skipped.Select(entry => MasterLayoutOperationOutcome.Failure(entry.Item.UniqueKey, MasterLayoutOperationsHelper.GetUserFacingName(entry.Item), entry.Reason)));
        }

        if (outcomes.LastOrDefault(outcome => outcome.IsSuccess && outcome.TouchedLayout is not null)?.TouchedLayout is { } touched)
        {
            operationsHelper.NavigateTo(touched);
        }

        IList<MasterLayoutModificationResultItem> resultItems = MasterLayoutBatchResultBuilder.ToModificationItems(outcomes, ResponseType.Update);
        string summary = Format("Updated {0} of {1} master(s) and layout(s).", resultItems.Count(item => item.IsSuccess), resultItems.Count);
        ActionType actionType = createCount > 0 && createCount == outcomes.Count ? ActionType.Creating : ActionType.Modifying;
        return MasterLayoutBatchResultBuilder.BuildGroupedResult(resultItems, actionType, createCount, deleteCount, duplicateCount, copyCount, moveCount, renameCount, summary);
    }

    private static string FormatSkipped(List<(IBaseLayout Item, string Reason)> skipped) =>
        string.Join("\n", skipped.Select(entry => $"- {MasterLayoutOperationsHelper.GetUserFacingName(entry.Item)}: {entry.Reason}"));

    private static IToolResult Failure(string format, params object[] args) => ToolResult.Failure(Format(format, args));

    private static string Format(string format, params object[] args) => string.Format(CultureInfo.InvariantCulture, format, args);

    private sealed class PlannedUpdate(MasterLayoutUpdateModel item)
    {
        public MasterLayoutUpdateModel Item { get; } = item;

        /// <summary>The master or layout the object names (id or duplicateFromId).</summary>
        public IBaseLayout? Source { get; set; }

        /// <summary>The content master of masterId.</summary>
        public IMasterSlide? Master { get; set; }
    }
}
