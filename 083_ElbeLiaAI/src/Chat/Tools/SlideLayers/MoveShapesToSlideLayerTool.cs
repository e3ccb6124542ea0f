/*
 * Moves or copies a batch of shapes from their current slide layers onto one layer of the same
 * root slide, as an undoable chat tool. ExecuteAsync validates the target layer id and the
 * optional source layer id, then switches to the main thread. It analyzes the requested ids for
 * grouped children and fails early, asking for a scope, when a child is requested alone. Each id
 * is resolved to the shape that will actually travel, and members of groups that are already in
 * the batch are dropped. It then registers undo participants, temporarily selects the target
 * layer's time manager, and either pastes clones (copy mode, or grouped shapes in move mode) or
 * moves plain shapes between shape collections. Every shape ends up as a success row or a skipped
 * row, and skip texts are collected for the response.
 */
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI;
using Zaldaren.Model;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.SlideLayers.Args;
using ElbeLia.AI.Chat.Tools.SlideLayers.Results;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;
using Microsoft.VisualStudio.Threading;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ElbeLia.AI.Chat.Tools.SlideLayers
{
    using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;
    /// <summary>
    /// Moves or copies multiple shapes from one slide layer to another on the same root slide (batched).
    /// When <see cref="MoveShapesToSlideLayerToolArgs.CopyInsteadOfMove"/> is true, shapes are duplicated onto the target layer and the source is unchanged.
    /// </summary>
    [Description("Moves or copies multiple shapes to another slide layer on the same root slide (set copyInsteadOfMove true to duplicate shapes onto the target layer and leave originals). Use the root slide id as targetLayerId for the base layer, or a slide layer id from GetSlideContext. When context about the active layer is ambiguous, pass sourceLayerId (root id or layer id) matching where those shapes currently live.")]
    internal sealed class MoveShapesToSlideLayerTool : AsyncToolBase<MoveShapesToSlideLayerToolArgs>, ISupportUndo
    {
        /// <summary>
        /// Turns requested shape ids and layer ids into model objects, both for request analysis
        /// and for layer resolution.
        /// </summary>
        private readonly ProjectModelHelper projectModelHelper;
        /// <summary>
        /// Used only to repaint the slide view's timeline after a transfer; every link in that
        /// chain is null-checked.
        /// </summary>
        private readonly IStorylineContext storylineContext;
        /// <summary>
        /// Provides the switch to the main thread that must happen before any model lookup or edit.
        /// </summary>
        private readonly JoinableTaskFactory joinableTaskFactory;

        /// <summary>
        /// The same move-object transaction name is used for both move and copy requests.
        /// </summary>
        public string UndoActionName => Zaldaren.Design.Properties.Resources.MoveObjectTransactionName;

        public override ResponseType ResponseType => ResponseType.Update;

        public override string TaskTypeOverride => "shape:edit";

        public MoveShapesToSlideLayerTool(
            ProjectModelHelper projectModelHelper,
            IStorylineContext storylineContext,
            JoinableTaskFactory joinableTaskFactory)
        {
            this.projectModelHelper = projectModelHelper;
            this.storylineContext = storylineContext;
            this.joinableTaskFactory = joinableTaskFactory;
        }

        /// <summary>
        /// Returns a plain failure for invalid arguments or layers, FailureWithResponse when every
        /// shape was filtered out before editing, and otherwise a grouped result whose success flag
        /// is true even if no shape ended up transferred. All model work happens after the
        /// main-thread switch, and the timeline selection it changes is restored in the finally
        /// block.
        /// </summary>
        protected override async Task<IToolResult> ExecuteAsync(string toolCallId, MoveShapesToSlideLayerToolArgs args, IUndoGroup undoGroup, CancellationToken cancellationToken)
        {
            // An empty or missing id list is rejected before any thread switch or model access.
            if (args.ShapeIds == null || args.ShapeIds.Length == 0)
            {
                return ToolResult.Failure("At least one shape id is required.");
            }

            if (string.IsNullOrWhiteSpace(args.TargetLayerId))
            {
                return ToolResult.Failure("targetLayerId is required.");
            }

            // The target may be the root slide id (base layer) or a sub-slide id. The rootSlide
            // returned here is the frame every later check compares against.
            if (!TryResolveLayerSlideBase("targetLayerId", args.TargetLayerId, out var targetSlideBase, out var rootSlide, out var targetResolveError))
            {
                return ToolResult.Failure(targetResolveError);
            }

            // Both casts are required: the root must be able to select time managers, and the
            // target layer must be one itself, because EnsureTargetLayerTimelineAligned selects it
            // during the transfer.
            if (rootSlide is not ITimeManagerController timeControllerRoot || targetSlideBase is not ITimeManager targetAsTimeManager)
            {
                return ToolResult.Failure("This slide type does not support slide layer operations.");
            }

            // Stays null when no sourceLayerId is given. Shapes are then accepted from any layer
            // of the root slide, subject to the eligibility checks.
            ISlideBase expectedSourceLayerBase = null;
            if (!string.IsNullOrWhiteSpace(args.SourceLayerId))
            {
                // The source id is resolved with the same rules as the target, so a root slide id
                // names the base layer here too.
                if (!TryResolveLayerSlideBase(
                        "sourceLayerId",
                        args.SourceLayerId.Trim(),
                        out expectedSourceLayerBase,
                        out var sourceRootSlide,
                        out var sourceResolveError))
                {
                    return ToolResult.Failure(sourceResolveError);
                }

                // A source layer on a different root slide aborts the whole request; it does not
                // skip individual shapes.
                if (!string.Equals(sourceRootSlide.UniqueKey, rootSlide.UniqueKey, StringComparison.OrdinalIgnoreCase))
                {
                    return ToolResult.Failure("sourceLayerId and targetLayerId must refer to layers on the same root slide.");
                }
            }

            var culture = CultureInfo.CurrentCulture;
            // Blank ids are dropped and ids differing only by case collapse to the first spelling,
            // so ["a1", "A1", " ", "b2"] becomes ["a1", "b2"].
            var distinctIds = args.ShapeIds
                .Where(id => !string.IsNullOrWhiteSpace(id))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();

            // Keyed by the transfer root's key. Two requested ids that resolve to the same shape,
            // such as two children of an implied whole group, collapse into one entry without a
            // skipped row.
            var shapesToTransfer = new Dictionary<string, IShape>(StringComparer.OrdinalIgnoreCase);
            var skipped = new List<string>();
            var modificationItems = new List<SlideLayerModificationResultItem>();

            // Every lookup and edit below runs on the main thread. The earlier checks touched the
            // model only through the layer-id resolution.
            await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

            // Each id is resolved once here, and the same lookups are reused in the loop below.
            // The scope failure returns before any model edit or undo registration.
            var requestAnalysis = AnalyzeShapeTransferRequest(distinctIds, args.GroupedChildTransferScope);
            var groupScopeFailure = requestAnalysis.FormatGroupedChildScopeFailure(culture);
            if (groupScopeFailure is not null)
            {
                return ToolResult.Failure(groupScopeFailure);
            }

            foreach (var id in distinctIds)
            {
                // A null value means the id did not resolve to a shape. That case gets a not-found
                // row with no shape id.
                requestAnalysis.ShapesByRequestedId.TryGetValue(id, out var root);
                if (root is null)
                {
                    var notFoundDetail = string.Format(
                        CultureInfo.CurrentCulture,
                        Properties.Resources.SlideLayerTool_Move_DetailNotFoundFormat,
                        id);
                    skipped.Add(notFoundDetail);
                    modificationItems.Add(SkippedShapeRow(null, notFoundDetail));
                    continue;
                }

                // Shapes whose Slide is a state (IShapeState) are skipped with their own reason
                // instead of being transferred.
                if (root.Slide is IShapeState)
                {
                    var stateProtectedDetail = string.Format(
                        CultureInfo.CurrentCulture,
                        Properties.Resources.SlideLayerTool_Move_DetailStateShapeFormat,
                        root.DisplayName);
                    skipped.Add(stateProtectedDetail);
                    modificationItems.Add(SkippedShapeRow(root.UniqueKey, stateProtectedDetail));
                    continue;
                }

                // The shape that travels may differ from the one requested. It can be the
                // outermost parent of an ungrouped shape, the grouped child itself, or its top
                // group, depending on the scope and on the implied whole groups.
                var transferRoot = ResolveShapeToTransfer(root, args.GroupedChildTransferScope, requestAnalysis);
                // The source-layer check applies to the resolved shape's layer, not the requested
                // shape's. So a child resolved to its top group is compared by the group's layer.
                if (expectedSourceLayerBase is not null)
                {
                    var shapeLayer = transferRoot.Slide;
                    if (shapeLayer is null)
                    {
                        var detailFormat = string.Format(
                            CultureInfo.CurrentCulture,
                            Properties.Resources.SlideLayerTool_Move_DetailNoSlideFormat,
                            transferRoot.DisplayName);
                        skipped.Add(detailFormat);
                        modificationItems.Add(SkippedShapeRow(transferRoot.UniqueKey, detailFormat));
                        continue;
                    }

                    if (!string.Equals(shapeLayer.UniqueKey, expectedSourceLayerBase.UniqueKey, StringComparison.OrdinalIgnoreCase))
                    {
                        var detailFormat2 = string.Format(
                            CultureInfo.CurrentCulture,
                            Properties.Resources.SlideLayerTool_Move_DetailWrongSourceLayerFormat,
                            transferRoot.DisplayName,
                            expectedSourceLayerBase.DisplayName,
                            shapeLayer.DisplayName);
                        skipped.Add(detailFormat2);
                        modificationItems.Add(SkippedShapeRow(transferRoot.UniqueKey, detailFormat2));
                        continue;
                    }
                }

                // Assigning by key keeps one entry per shape even when several requests resolve to
                // it.
                shapesToTransfer[transferRoot.UniqueKey] = transferRoot;
            }

            // Any grouped shape whose top group is also in the batch is removed, because
            // transferring the group carries it. For example, with moveChildOnly, requesting group
            // G and its child c leaves only G. The ToList lets the dictionary be changed while
            // looping over that snapshot.
            var explicitGroupIds = new HashSet<string>(
                shapesToTransfer.Values.OfType<IGroup>().Select(g => g.UniqueKey),
                StringComparer.OrdinalIgnoreCase);
            foreach (var duplicate in shapesToTransfer.Values.Where(s => s.IsGrouped && explicitGroupIds.Contains(s.TopGroup.UniqueKey)).ToList())
            {
                shapesToTransfer.Remove(duplicate.UniqueKey);
            }

            // Nothing is left to transfer, so the skip texts and rows are returned as a failure
            // payload without touching undo or the timeline.
            if (shapesToTransfer.Count == 0)
            {
                return ToolResult.FailureWithResponse(new
                {
                    summary = "No shapes could be moved.",
                    skippedReasons = skipped,
                    modificationItems
                });
            }

            // The concrete ShapeCollection is needed because Add and PasteFromDataObject are
            // called on that type.
            var targetCollection = targetSlideBase.Shapes as ShapeCollection;
            if (targetCollection is null)
            {
                return ToolResult.Failure("Could not resolve the target layer shape collection.");
            }

            // The current timeline controller and the root's selected time manager are saved here.
            // The finally block restores them, but only if EnsureTargetLayerTimelineAligned
            // actually changed them, which the flag records.
            var timeline = ProjectFile.TimelineService;
            var savedTimeController = timeline.TimeManagerController;
            var savedTimeManager = timeControllerRoot.SelectedTimeManager;
            var layerAlignmentActive = false;

            var transferredShapeDisplayNames = new List<string>();

            // The project is only needed for clipboard-style pastes. A null project is checked at
            // the point a paste is about to happen.
            var project = rootSlide.Project;

            try
            {
                if (args.CopyInsteadOfMove)
                {
                    // Copy mode leaves the sources untouched, so only the root slide, its layers,
                    // the target shapes and the target time manager are registered for undo.
                    RegisterUndoParticipantsForLayerCopy(undoGroup, rootSlide, targetSlideBase, targetAsTimeManager);

                    // OrderBy consumes the whole lazy enumeration before yielding. Eligibility
                    // skip rows are therefore recorded before any paste, and pasted results follow
                    // display-name order, compared case-insensitively.
                    var shapesToPaste = EnumerateEligibleTransfers(
                            shapesToTransfer.Values,
                            targetSlideBase,
                            rootSlide,
                            culture,
                            skipped,
                            modificationItems)
                        .OrderBy(s => s.DisplayName, StringComparer.OrdinalIgnoreCase)
                        .ToList();

                    // When no shape is eligible, neither alignment nor paste happens, and the flag
                    // stays false so the finally block changes nothing.
                    if (shapesToPaste.Count > 0)
                    {
                        if (project is null)
                        {
                            // This returns from inside the try block before alignment. The finally
                            // block runs but finds the flag false and restores nothing.
                            return ToolResult.Failure("Could not resolve project open for copying shapes.");
                        }

                        // The alignment happens before the paste, so the paste runs while the
                        // target layer's time manager is selected on the root and the timeline
                        // service points at the root controller.
                        EnsureTargetLayerTimelineAligned(
                            timeline,
                            timeControllerRoot,
                            targetAsTimeManager,
                            ref layerAlignmentActive);

                        // All eligible shapes are pasted in one batch, and TryGetPastedShape maps
                        // each source back to its clone.
                        var pasted = PasteShapesOntoLayer(project, shapesToPaste, targetCollection);
                        foreach (var shape in shapesToPaste)
                        {
                            if (pasted.TryGetPastedShape(shape, out var pastedShape))
                            {
                                AddTransferModification(
                                    shape,
                                    shape.Slide,
                                    targetSlideBase,
                                    rootSlide,
                                    culture,
                                    Properties.Resources.SlideLayerResultCopiedShapeTitleFormat,
                                    transferredShapeDisplayNames,
                                    modificationItems,
                                    pastedShape.UniqueKey);
                            }
                            else
                            {
                                // When a clone cannot be attributed to this source, the pasted
                                // shapes assigned to it are deleted again before the failure row
                                // is written.
                                pasted.RevertUnmappedPaste(shape);
                                RecordPasteFailure(shape, culture, skipped, modificationItems);
                            }
                        }
                    }
                }
                else
                {
                    // Move mode also registers each shape, its group members or top group, and its
                    // source layer with that layer's shapes. Removing shapes from their source
                    // layers must therefore be undoable as well.
                    RegisterUndoParticipantsForLayerMove(
                        undoGroup,
                        rootSlide,
                        targetSlideBase,
                        targetAsTimeManager,
                        shapesToTransfer.Values);

                    // The eligibility skip rows are all written when OrderBy first pulls from the
                    // iterator. Only then does the first transfer start.
                    foreach (var shapeToTransfer in EnumerateEligibleTransfers(
                                 shapesToTransfer.Values,
                                 targetSlideBase,
                                 rootSlide,
                                 culture,
                                 skipped,
                                 modificationItems)
                             .OrderBy(s => s.DisplayName, StringComparer.OrdinalIgnoreCase))
                    {
                        // The source layer is captured before the transfer, so the result row
                        // still names the layer the shape came from.
                        var sourceSlide = shapeToTransfer.Slide;
                        // The cast matches what the eligibility check required, since shapes whose
                        // layer lacks a ShapeCollection were filtered out.
                        var sourceCollection = (ShapeCollection)sourceSlide.Shapes;
                        // The call repeats for every shape, but only the first call acts, because
                        // of the ref flag.
                        EnsureTargetLayerTimelineAligned(
                            timeline,
                            timeControllerRoot,
                            targetAsTimeManager,
                            ref layerAlignmentActive);

                        string resultShapeId;
                        // Grouped shapes and non-empty groups go through a paste on the target
                        // followed by a delete on the source. Only plain shapes are moved by
                        // reference.
                        if (RequiresClipboardLayerTransfer(shapeToTransfer))
                        {
                            if (project is null)
                            {
                                // In move mode a missing project skips only this shape, whereas
                                // copy mode fails the whole request.
                                RecordClipboardTransferUnavailable(shapeToTransfer, skipped, modificationItems);
                                continue;
                            }

                            var pasted = PasteShapesOntoLayer(project, new[] { shapeToTransfer }, targetCollection);
                            if (!pasted.TryGetPastedShape(shapeToTransfer, out var pastedShape))
                            {
                                pasted.RevertUnmappedPaste(shapeToTransfer);
                                RecordPasteFailure(shapeToTransfer, culture, skipped, modificationItems);
                                continue;
                            }

                            // The source is deleted only after its clone was mapped, so a failed
                            // paste never loses the original. The reported id is the clone's new
                            // key.
                            DeleteShapeFromLayer(shapeToTransfer, sourceSlide);
                            resultShapeId = pastedShape.UniqueKey;
                        }
                        else
                        {
                            // Removing and then adding moves the same object, so the shape keeps
                            // its UniqueKey.
                            sourceCollection.Remove(shapeToTransfer);
                            targetCollection.Add(shapeToTransfer);
                            resultShapeId = shapeToTransfer.UniqueKey;
                        }

                        AddTransferModification(
                            shapeToTransfer,
                            sourceSlide,
                            targetSlideBase,
                            rootSlide,
                            culture,
                            Properties.Resources.SlideLayerResultMovedShapeTitleFormat,
                            transferredShapeDisplayNames,
                            modificationItems,
                            resultShapeId);
                    }
                }
            }
            finally
            {
                // The root's selected time manager is restored first, then the timeline service
                // gets back its previous controller.
                if (layerAlignmentActive)
                {
                    timeControllerRoot.SetSelectedTimeManager(
                        savedTimeManager,
                        TimeManagerChangeReason.None);
                    timeline.TimeManagerController = savedTimeController;
                }
            }

            // Invalidation happens whether or not any shape was transferred.
            InvalidateTimeline();

            // The count comes from the success rows, so shapes silently skipped because they were
            // already on the target layer are not counted.
            var summary = transferredShapeDisplayNames.Count > 0
                ? string.Format(
                    CultureInfo.InvariantCulture,
                    args.CopyInsteadOfMove ? "Copied {0} shape(s) to '{1}'." : "Moved {0} shape(s) to '{1}'.",
                    transferredShapeDisplayNames.Count,
                    targetSlideBase.DisplayName)
                : "No shapes were moved or copied (already on target layer or skipped).";

            return new SlideLayerManagementGroupedResult(
                true,
                new
                {
                    summary,
                    isCopy = args.CopyInsteadOfMove,
                    targetLayerId = targetSlideBase.UniqueKey,
                    targetLayerDisplayName = targetSlideBase.DisplayName,
                    sourceLayerId = expectedSourceLayerBase?.UniqueKey,
                    sourceLayerDisplayName = expectedSourceLayerBase?.DisplayName,
                    movedShapeDisplayNames = transferredShapeDisplayNames,
                    skippedReasons = skipped,
                    modificationItems
                },
                rootSlide.UniqueKey,
                modificationItems,
                null);
        }

        /// <summary>
        /// Builds a failure row that uses the detail text as both description and error message.
        /// shapeId is null for ids that did not resolve to a shape.
        /// </summary>
        private static SlideLayerModificationResultItem SkippedShapeRow(string shapeId, string detail)
        {
            return new SlideLayerModificationResultItem(
                isSuccess: false,
                shapeId: shapeId,
                title: Properties.Resources.SlideLayerResultItemSkippedShape,
                description: detail,
                responseType: ResponseType.Update,
                errorMessage: detail);
        }

        /// <summary>
        /// The three outcomes of the eligibility check. Only FailWithSkippedReason produces a skip
        /// text and a row.
        /// </summary>
        private enum ShapeLayerTransferDisposition
        {
            Proceed,
            SkipSilentlyAlreadyOnTarget,
            FailWithSkippedReason
        }

        /// <summary>
        /// The checks run in a fixed order: no layer, already on the target, on another root slide,
        /// then a layer without a ShapeCollection. The first match decides, and skipReason is only
        /// set for failures.
        /// </summary>
        private static ShapeLayerTransferDisposition EvaluateShapeLayerTransferEligibility(
            IShape root,
            ISlideBase targetSlideBase,
            ISlide rootSlide,
            CultureInfo culture,
            out string skipReason)
        {
            skipReason = null;

            var sourceSlide = root.Slide;
            if (sourceSlide is null)
            {
                skipReason = string.Format(
                    culture,
                    Properties.Resources.SlideLayerTool_Move_DetailNoSlideFormat,
                    root.DisplayName);
                return ShapeLayerTransferDisposition.FailWithSkippedReason;
            }

            // A shape already on the target layer produces no row and no name, so it is neither
            // counted nor reported.
            if (string.Equals(sourceSlide.UniqueKey, targetSlideBase.UniqueKey, StringComparison.OrdinalIgnoreCase))
            {
                return ShapeLayerTransferDisposition.SkipSilentlyAlreadyOnTarget;
            }

            // Checked separately from the optional source-layer check, so it also applies when no
            // source layer was given.
            if (!string.Equals(
                    sourceSlide.RootSlide.UniqueKey,
                    rootSlide.UniqueKey,
                    StringComparison.OrdinalIgnoreCase))
            {
                skipReason = string.Format(
                    culture,
                    Properties.Resources.SlideLayerTool_Move_DetailDifferentSlideFormat,
                    root.DisplayName);
                return ShapeLayerTransferDisposition.FailWithSkippedReason;
            }

            if (sourceSlide.Shapes is not ShapeCollection)
            {
                skipReason = string.Format(
                    culture,
                    Properties.Resources.SlideLayerTool_Move_DetailNoShapeCollectionFormat,
                    root.DisplayName);
                return ShapeLayerTransferDisposition.FailWithSkippedReason;
            }

            return ShapeLayerTransferDisposition.Proceed;
        }

        /// <summary>
        /// A lazy iterator whose side effects (adding skip texts and rows) happen during
        /// enumeration. Enumerating it twice would record each skip twice.
        /// </summary>
        private static IEnumerable<IShape> EnumerateEligibleTransfers(
            IEnumerable<IShape> shapes,
            ISlideBase targetSlideBase,
            ISlide rootSlide,
            CultureInfo culture,
            List<string> skipped,
            List<SlideLayerModificationResultItem> modifications)
        {
            foreach (var root in shapes)
            {
                var disposition = EvaluateShapeLayerTransferEligibility(
                    root,
                    targetSlideBase,
                    rootSlide,
                    culture,
                    out var skipReason);

                switch (disposition)
                {
                    case ShapeLayerTransferDisposition.SkipSilentlyAlreadyOnTarget:
                        continue;
                    case ShapeLayerTransferDisposition.FailWithSkippedReason:
                        skipped.Add(skipReason);
                        modifications.Add(SkippedShapeRow(root.UniqueKey, skipReason));
                        continue;
                    default:
                        yield return root;
                        break;
                }
            }
        }

        /// <summary>
        /// The title is formatted with the shape name and then the target layer name. When
        /// resultShapeId is null, the row falls back to the original shape's key.
        /// </summary>
        private static void AddTransferModification(
            IShape shapeToTransfer,
            ISlideBase sourceSlide,
            ISlideBase targetSlideBase,
            ISlide rootSlide,
            CultureInfo culture,
            string titleFormat,
            List<string> transferredShapeDisplayNames,
            List<SlideLayerModificationResultItem> modificationItems,
            string resultShapeId = null)
        {
            // The title uses the caller-supplied culture, while the tool's summary uses the
            // invariant culture.
            var title = string.Format(culture, titleFormat, shapeToTransfer.DisplayName, targetSlideBase.DisplayName);
            var description = FormatMovedShapeDescription(culture, sourceSlide, targetSlideBase, rootSlide);
            transferredShapeDisplayNames.Add(shapeToTransfer.DisplayName);
            modificationItems.Add(new SlideLayerModificationResultItem(
                isSuccess: true,
                shapeId: resultShapeId ?? shapeToTransfer.UniqueKey,
                title: title,
                description: description,
                responseType: ResponseType.Update,
                errorMessage: null));
        }

        /// <summary>
        /// The flag makes this run once per request. It points the timeline service at the root
        /// controller, then selects the target layer's time manager; the caller's finally block
        /// undoes both.
        /// </summary>
        private static void EnsureTargetLayerTimelineAligned(
            ITimelineService timeline,
            ITimeManagerController timeControllerRoot,
            ITimeManager targetAsTimeManager,
            ref bool layerAlignmentActive)
        {
            if (layerAlignmentActive)
            {
                return;
            }

            timeline.TimeManagerController = timeControllerRoot;
            timeControllerRoot.SetSelectedTimeManager(
                targetAsTimeManager,
                TimeManagerChangeReason.None);
            layerAlignmentActive = true;
        }

        /// <summary>
        /// Produces one skip text and one row carrying the shape's original key. No other state is
        /// changed.
        /// </summary>
        private static void RecordPasteFailure(
            IShape shapeToTransfer,
            CultureInfo culture,
            List<string> skipped,
            List<SlideLayerModificationResultItem> modificationItems)
        {
            var detail = string.Format(
                culture,
                "Could not paste '{0}' onto the target layer; the source shape was left unchanged.",
                shapeToTransfer.DisplayName);
            skipped.Add(detail);
            modificationItems.Add(SkippedShapeRow(shapeToTransfer.UniqueKey, detail));
        }

        /// <summary>
        /// The same fixed text is used for both the skip list and the row.
        /// </summary>
        private static void RecordClipboardTransferUnavailable(
            IShape shapeToTransfer,
            List<string> skipped,
            List<SlideLayerModificationResultItem> modificationItems)
        {
            skipped.Add("Could not resolve project open for copying shapes.");
            modificationItems.Add(SkippedShapeRow(
                shapeToTransfer.UniqueKey,
                "Could not resolve project open for copying shapes."));
        }

        /// <summary>
        /// Holds the results of AnalyzeShapeTransferRequest, which ExecuteAsync uses for the id
        /// lookups, for implied whole groups and for the scope failure message.
        /// </summary>
        private sealed class ShapeTransferRequestAnalysis
        {
            /// <summary>
            /// Maps every requested id to its shape, or to null when the id did not resolve.
            /// </summary>
            public Dictionary<string, IShape> ShapesByRequestedId { get; }
            /// <summary>
            /// Top group keys whose members were all requested. Without an explicit scope, these
            /// groups travel whole.
            /// </summary>
            public HashSet<string> ImplicitWholeGroupIds { get; }
            /// <summary>
            /// Pairs a grouped child requested alone with its top group. It is only read by
            /// FormatGroupedChildScopeFailure.
            /// </summary>
            private List<(IShape Child, IGroup Group)> GroupedChildrenNeedingScope { get; }

            public ShapeTransferRequestAnalysis(
                Dictionary<string, IShape> shapesByRequestedId,
                HashSet<string> implicitWholeGroupIds,
                List<(IShape Child, IGroup Group)> groupedChildrenNeedingScope)
            {
                ShapesByRequestedId = shapesByRequestedId;
                ImplicitWholeGroupIds = implicitWholeGroupIds;
                GroupedChildrenNeedingScope = groupedChildrenNeedingScope;
            }

            /// <summary>
            /// Returns null when no child needs a scope. Otherwise it builds one bullet per
            /// distinct child, such as "- **Star** in **Badge**" for a child Star in group Badge,
            /// and wraps them in the instruction to ask the user and retry.
            /// </summary>
            public string FormatGroupedChildScopeFailure(CultureInfo culture)
            {
                if (GroupedChildrenNeedingScope.Count == 0)
                {
                    return null;
                }

                var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                var lines = new List<string>();
                foreach (var (child, group) in GroupedChildrenNeedingScope)
                {
                    // Duplicates are removed by UniqueKey, ignoring case, so one shape reached
                    // through several requested ids is listed once.
                    if (!seen.Add(child.UniqueKey))
                    {
                        continue;
                    }

                    lines.Add(string.Format(
                        culture,
                        "- **{0}** in **{1}**",
                        child.DisplayName,
                        group.DisplayName));
                }

                var listed = string.Join(Environment.NewLine, lines);
                // The message is the header, a newline, the bullets and a newline, then the retry
                // instruction naming both scope values.
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "The request includes shape(s) inside a group:{0}{1}Ask the user in chat whether to move only the requested shape(s) or the whole group(s). Then retry with the same shapeIds and groupedChildTransferScope set to moveChildOnly (extract member) or moveWholeGroup (move entire group).",
                    Environment.NewLine,
                    listed + Environment.NewLine);
            }
        }

        /// <summary>
        /// Maps source shapes to the shapes a paste produced, by position, and removes pasted
        /// shapes that cannot be attributed to a source.
        /// </summary>
        private sealed class ShapeLayerPasteResult
        {
            private readonly IReadOnlyList<IShape> sources;
            private readonly IReadOnlyList<IShape> pastedShapes;

            public ShapeLayerPasteResult(IReadOnlyList<IShape> sources, IReadOnlyList<IShape> pastedShapes)
            {
                this.sources = sources;
                this.pastedShapes = pastedShapes;
            }

            /// <summary>
            /// Matching counts map by index, so with sources [A, B] and pasted [A', B'], B maps to
            /// B'. With a single source and a different count, a group source picks the first
            /// pasted group with the same child count, or else the first pasted group. A non-group
            /// source picks the first non-group, or else the first pasted shape.
            /// </summary>
            public bool TryGetPastedShape(IShape source, out IShape pastedShape)
            {
                pastedShape = null;
                if (pastedShapes.Count == 0)
                {
                    return false;
                }

                var index = IndexOfSource(source);
                if (index < 0)
                {
                    return false;
                }

                if (pastedShapes.Count == sources.Count)
                {
                    pastedShape = pastedShapes[index];
                    return true;
                }

                // With several sources and a count mismatch, no source can be matched by position,
                // so every lookup fails.
                if (sources.Count != 1 || index != 0)
                {
                    return false;
                }

                if (sources[0] is IGroup sourceGroup)
                {
                    pastedShape = pastedShapes.OfType<IGroup>()
                                              .OrderByDescending(group => group.Children.Count)
                                              .FirstOrDefault(group => group.Children.Count == sourceGroup.Children.Count)
                                  ?? pastedShapes.OfType<IGroup>().FirstOrDefault();
                }
                else
                {
                    pastedShape = pastedShapes.FirstOrDefault(shape => shape is not IGroup) ?? pastedShapes[0];
                }

                return pastedShape is not null;
            }

            /// <summary>
            /// Each pasted shape is deleted from the layer it now sits on, using the same cut-style
            /// removal as a move.
            /// </summary>
            public void RevertUnmappedPaste(IShape source)
            {
                foreach (var shape in GetPastedShapesToRevert(source))
                {
                    DeleteShapeFromLayer(shape, shape.Slide);
                }
            }

            /// <summary>
            /// An unknown source reverts every pasted shape. Matching counts revert only the clone
            /// at the source's index, and a single source reverts everything pasted.
            /// </summary>
            private IReadOnlyList<IShape> GetPastedShapesToRevert(IShape source)
            {
                if (pastedShapes.Count == 0)
                {
                    return Array.Empty<IShape>();
                }

                var index = IndexOfSource(source);
                if (index < 0)
                {
                    return pastedShapes;
                }

                if (pastedShapes.Count == sources.Count && index < pastedShapes.Count)
                {
                    return new[] { pastedShapes[index] };
                }

                if (sources.Count == 1)
                {
                    return pastedShapes;
                }

                // For several sources with a count mismatch, the shape at the source's index is
                // removed, the last source also removes every extra shape after it, and nothing is
                // removed when that index is past the end of the pasted list.
                if (index >= pastedShapes.Count)
                {
                    return Array.Empty<IShape>();
                }

                if (index == sources.Count - 1)
                {
                    return pastedShapes.Skip(index).ToList();
                }

                return new[] { pastedShapes[index] };
            }

            /// <summary>
            /// Matches by reference first, then by key ignoring case, and returns the first match
            /// or -1.
            /// </summary>
            private int IndexOfSource(IShape source)
            {
                for (var i = 0; i < sources.Count; i++)
                {
                    if (ReferenceEquals(sources[i], source) ||
                        string.Equals(sources[i].UniqueKey, source.UniqueKey, StringComparison.OrdinalIgnoreCase))
                    {
                        return i;
                    }
                }

                return -1;
            }
        }

        /// <summary>
        /// With an explicit scope, only the id lookups are done. There are then no implied whole
        /// groups and no scope failure, and ResolveShapeToTransfer follows the scope alone.
        /// </summary>
        private ShapeTransferRequestAnalysis AnalyzeShapeTransferRequest(
            IReadOnlyList<string> shapeIds,
            GroupedChildTransferScope? scope)
        {
            var shapesByRequestedId = new Dictionary<string, IShape>(StringComparer.OrdinalIgnoreCase);
            var implicitWholeGroupIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var groupedChildrenNeedingScope = new List<(IShape Child, IGroup Group)>();

            if (scope.HasValue)
            {
                foreach (var id in shapeIds)
                {
                    shapesByRequestedId[id] = projectModelHelper.GetShapeFromId(id);
                }

                return new ShapeTransferRequestAnalysis(
                    shapesByRequestedId,
                    implicitWholeGroupIds,
                    groupedChildrenNeedingScope);
            }

            // Case-insensitive sets, so the membership checks below agree with the way ids were
            // deduplicated.
            var requestedSet = new HashSet<string>(shapeIds, StringComparer.OrdinalIgnoreCase);
            var requestedGroupIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var analyzedGroupIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // First pass: gather shapes and any requested group ids (groups may be listed after children).
            foreach (var id in shapeIds)
            {
                var root = projectModelHelper.GetShapeFromId(id);
                shapesByRequestedId[id] = root;
                if (root is IGroup group)
                {
                    requestedGroupIds.Add(group.UniqueKey);
                }
            }

            // Second pass: only ask when a grouped child is moved alone; whole group implied when all
            // direct children are requested. Requesting the group itself defers to that whole-group transfer.
            foreach (var id in shapeIds)
            {
                if (!shapesByRequestedId.TryGetValue(id, out var root) || root is null)
                {
                    continue;
                }

                if (root.IsGrouped)
                {
                    var topGroup = root.TopGroup;
                    // Adding to analyzedGroupIds short-circuits the check, so each top group is
                    // tested for full coverage only once.
                    if (topGroup is not null
                        && analyzedGroupIds.Add(topGroup.UniqueKey)
                        && IsGroupFullySpelledOut(topGroup, requestedSet))
                    {
                        implicitWholeGroupIds.Add(topGroup.UniqueKey);
                    }
                }

                // For example, in group G with children a and b: [a] needs a scope, [a, b] implies
                // moving G, and [a, G] does not ask. Shapes on a state layer are not listed,
                // because the main loop skips them anyway.
                if (root.Slide is not IShapeState
                    && root.IsGrouped
                    && root.TopGroup is IGroup directGroup
                    && !requestedGroupIds.Contains(root.UniqueKey)
                    && !requestedGroupIds.Contains(directGroup.UniqueKey)
                    && !IsGroupFullySpelledOut(directGroup, requestedSet))
                {
                    groupedChildrenNeedingScope.Add((root, directGroup));
                }
            }

            return new ShapeTransferRequestAnalysis(
                shapesByRequestedId,
                implicitWholeGroupIds,
                groupedChildrenNeedingScope);
        }

        /// <summary>
        /// Groups with children and shapes inside a group are transferred by copying and pasting
        /// instead of moving them between shape collections.
        /// </summary>
        private static bool RequiresClipboardLayerTransfer(IShape shape)
        {
            // Any shape inside a group, or a group that has children, goes through
            // paste-then-delete; every other shape is moved by reference.
            return (shape is IGroup && shape.HasChildren) || shape.IsGrouped;
        }

        /// <summary>
        /// An ungrouped shape resolves to its outermost parent. With moveChildOnly the shape itself
        /// travels. With moveWholeGroup a group travels as itself and a child as its top group.
        /// Without a scope, the top group travels only if it is an implied whole group.
        /// </summary>
        private static IShape ResolveShapeToTransfer(
            IShape shape,
            GroupedChildTransferScope? scope,
            ShapeTransferRequestAnalysis requestAnalysis)
        {
            if (!shape.IsGrouped)
            {
                return GetRootShape(shape);
            }

            if (scope == GroupedChildTransferScope.MoveChildOnly)
            {
                return shape;
            }

            if (scope == GroupedChildTransferScope.MoveWholeGroup)
            {
                return shape is IGroup group ? group : shape.TopGroup;
            }

            if (requestAnalysis.ImplicitWholeGroupIds.Contains(shape.TopGroup.UniqueKey))
            {
                return shape.TopGroup;
            }

            return shape;
        }

        /// <summary>
        /// Returns false for a group with no members, so an empty group is never implied whole.
        /// Otherwise every member key returned by GetAllChildren must be in the case-insensitive
        /// requested set.
        /// </summary>
        private static bool IsGroupFullySpelledOut(IGroup group, HashSet<string> requestedIds)
        {
            var members = group.GetAllChildren();
            if (members.Count == 0)
            {
                return false;
            }

            return members.All(m => requestedIds.Contains(m.UniqueKey));
        }

        /// <summary>
        /// Follows Parent links until one is null and returns the last shape reached, which may be
        /// the input itself.
        /// </summary>
        private static IShape GetRootShape(IShape shape)
        {
            var rootShape = shape;
            while (rootShape.Parent is not null)
            {
                rootShape = rootShape.Parent;
            }

            return rootShape;
        }

        /// <summary>
        /// A root slide id resolves to the root slide as the base layer. Any other id must match a
        /// sub-slide of the root it belongs to. On failure, error names the parameter so the caller
        /// can pass it straight to the response.
        /// </summary>
        private bool TryResolveLayerSlideBase(string idParameterName, string layerId, out ISlideBase resolvedLayer, out ISlide rootSlide, out string error)
        {
            resolvedLayer = null;
            rootSlide = null;
            error = null;

            var slideBase = projectModelHelper.GetSlideBaseFromId(layerId);
            if (slideBase is null)
            {
                error = string.Format(CultureInfo.InvariantCulture, "{0} '{1}' was not found.", idParameterName, layerId);
                return false;
            }

            // A slide is its own root; any other layer uses its RootSlide.
            rootSlide = slideBase as ISlide ?? slideBase.RootSlide;
            if (rootSlide is null)
            {
                error = string.Format(CultureInfo.InvariantCulture, "Could not resolve the root slide for {0}.", idParameterName);
                return false;
            }

            // The root slide is accepted only when the id equals its own key, ignoring case. An id
            // that resolves to the root some other way falls through to the sub-slide search.
            if (slideBase is ISlide resolvedSlide && layerId.Equals(resolvedSlide.UniqueKey, StringComparison.OrdinalIgnoreCase))
            {
                resolvedLayer = resolvedSlide;
                return true;
            }

            // The search compares keys ignoring case. An id found in the model but not among this
            // root's sub-slides is reported together with the root slide's name.
            var subSlide = rootSlide.SubSlides.FirstOrDefault(s => s.UniqueKey.Equals(layerId, StringComparison.OrdinalIgnoreCase));
            if (subSlide is null)
            {
                error = string.Format(
                    CultureInfo.InvariantCulture,
                    "Slide layer '{0}' from {1} was not found on slide '{2}'.",
                    layerId,
                    idParameterName,
                    rootSlide.DisplayName);
                return false;
            }

            resolvedLayer = subSlide;
            return true;
        }

        private void InvalidateTimeline()
        {
            storylineContext?.SlideView?.Timeline?.Invalidate(true);
        }

        /// <summary>
        /// Formats the source layer and the target layer through the same location-phrase
        /// formatter, relative to the root slide. The two formatted lines are joined by ". " and
        /// end with a period.
        /// </summary>
        private static string FormatMovedShapeDescription(
            CultureInfo culture,
            ISlideBase sourceLayer,
            ISlideBase targetLayer,
            ISlide rootSlide)
        {
            var fromPhrase = SlideLayerLocationPhraseFormatter.Format(culture, sourceLayer, rootSlide);
            var toPhrase = SlideLayerLocationPhraseFormatter.Format(culture, targetLayer, rootSlide);
            var fromLine = string.Format(culture, Properties.Resources.SlideLayerResultMovedPreviouslyOnFormat, fromPhrase);
            var toLine = string.Format(culture, Properties.Resources.SlideLayerResultMovedNowOnFormat, toPhrase);
            return fromLine + ". " + toLine + ".";
        }

        /// <summary>
        /// Dedupes undo registrations within one <see cref="IUndoGroup"/> so each history item is added once.
        /// </summary>
        private static Action<IHistoryData> CreateUndoTracker(IUndoGroup undoGroup)
        {
            // Tracking relies on the default equality of the history objects. Null entries are
            // ignored, so tracking a registration that resolved to null does nothing.
            var tracked = new HashSet<object>();
            return data =>
            {
                if (data is null || !tracked.Add(data))
                {
                    return;
                }

                undoGroup.Add(data);
            };
        }

        /// <summary>
        /// Registers the root slide, its slide layer collection, the target layer's shapes and the target time manager.
        /// </summary>
        private static void TrackLayerTransferContext(
            Action<IHistoryData> track,
            ISlide rootSlide,
            ISlideBase targetLayer,
            ITimeManager targetLayerTimeManager)
        {
            track((IHistoryData)rootSlide);
            track(rootSlide.SubSlides as IHistoryData);
            track((IHistoryData)targetLayer.Shapes);
            track((IHistoryData)targetLayerTimeManager);
        }

        /// <summary>
        /// Tracks a shape and, for a group, all of its members; for a grouped shape, its <see cref="IShape.TopGroup"/>.
        /// </summary>
        private static void TrackShapeAndGroupContext(IShape shape, Action<IHistoryData> track)
        {
            track((IHistoryData)shape);

            if (shape is IGroup group)
            {
                foreach (var child in group.GetAllChildren(includeChildGroups: true))
                {
                    track((IHistoryData)child);
                }

                return;
            }

            if (shape.IsGrouped)
            {
                track((IHistoryData)shape.TopGroup);
            }
        }

        /// <summary>
        /// Records the target's existing keys, clones each root through CopyTo and serializes the
        /// clones as shape XML with cutting off. That XML goes into an in-memory DataObject, which
        /// is pasted into the target collection at the empty point with current formatting.
        /// </summary>
        private static ShapeLayerPasteResult PasteShapesOntoLayer(IProject project, IReadOnlyList<IShape> roots, ShapeCollection targetCollection)
        {
            var existingKeys = new HashSet<string>(targetCollection.Select(shape => shape.UniqueKey), StringComparer.OrdinalIgnoreCase);
            var clones = new List<IShape>();
            foreach (var root in roots)
            {
                root.CopyTo(clones);
            }

            using var data = new ShapeClipboardData(project, clones);
            data.IsCutting = false;
            var xml = data.GenerateXmlData();
            var dataObject = new DataObject();
            dataObject.SetData(ShapeClipboardData.XmlDataFormat.Name, false, xml);
            targetCollection.PasteFromDataObject(dataObject, PointF.Empty, PasteFormatting.UseCurrentFormatting, pasteSpecialOptions: null);
            // Pasted shapes are found as keys that were not present before the paste, in the
            // collection's order. TryGetPastedShape relies on that order when counts match.
            var pasted = targetCollection.Where(shape => !existingKeys.Contains(shape.UniqueKey)).ToList();

            return new ShapeLayerPasteResult(roots, pasted);
        }

        /// <summary>
        /// The removing notice and the delete bracket come first, and the delete runs inside an
        /// update scope with the cut reason. The finally block closes the bracket and sends the
        /// removed notice even if the delete throws.
        /// </summary>
        private static void DeleteShapeFromLayer(IShape shape, ISlideBase sourceSlide)
        {
            var deletedShapes = new List<IShape> { shape };
            sourceSlide.NotifyShapeRemoving(deletedShapes);
            sourceSlide.BeginShapeDelete();
            try
            {
                using (sourceSlide.BeginUpdate())
                {
                    shape.Delete(DeleteReason.Cut);
                }
            }
            finally
            {
                sourceSlide.EndShapeDelete();
                sourceSlide.NotifyShapeRemoved(deletedShapes);
            }
        }

        /// <summary>
        /// Copy registration covers only the shared layer context, because source shapes are not
        /// changed.
        /// </summary>
        private static void RegisterUndoParticipantsForLayerCopy(
            IUndoGroup undoGroup,
            ISlide rootSlide,
            ISlideBase targetLayer,
            ITimeManager targetLayerTimeManager)
        {
            var track = CreateUndoTracker(undoGroup);
            TrackLayerTransferContext(track, rootSlide, targetLayer, targetLayerTimeManager);
        }

        /// <summary>
        /// Move registration adds every shape in the batch, including ones later skipped for
        /// eligibility. Because each registration is deduplicated, shapes sharing a source layer
        /// register that layer once.
        /// </summary>
        private static void RegisterUndoParticipantsForLayerMove(
            IUndoGroup undoGroup,
            ISlide rootSlide,
            ISlideBase targetLayer,
            ITimeManager targetLayerTimeManager,
            IEnumerable<IShape> shapesToTransfer)
        {
            var track = CreateUndoTracker(undoGroup);

            TrackLayerTransferContext(track, rootSlide, targetLayer, targetLayerTimeManager);

            foreach (var shape in shapesToTransfer)
            {
                TrackShapeAndGroupContext(shape, track);

                // The layer may be null; the null-conditional access then passes null, which the
                // tracker ignores.
                var sourceLayer = shape.Slide;
                track((IHistoryData)sourceLayer);
                track((IHistoryData)sourceLayer?.Shapes);
            }
        }
    }
}
