/*
 * Copies selected triggers to the clipboard as XML trigger data and pastes them back onto the
 * current group's slide, either as whole triggers or as conditions appended to the selected
 * triggers. A paste reads either the single-trigger or the list format and turns each stored
 * trigger into a wrapped clone while undo registration is disabled. Each trigger is then routed by
 * its event: state-change sub-slide triggers go to shapes by state, other shape events go to the
 * selected shapes that are event sources, and everything else lands on the slide. All paste edits
 * run inside one trigger-operations update and one undo group, and the created triggers become the
 * new selection.
 */
using ClipboardEx = Zaldaren.Windows.Forms.ClipboardEx;
using System;
using System.Collections.Generic;
using ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;
using System.Reactive;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Model;
using System.Linq;
using Zaldaren.Runtime.Serialization;
using Undo = Zaldaren.Undo;
using IDataObject = System.Windows.Forms.IDataObject;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class TriggerClipboard : ITriggerClipboard, IPasteHandler, ICopyHandler
{
    private readonly ITriggerOperations triggerOperations;
    private readonly ISelection selection;
    private readonly ITriggerWrapperFactory triggerWrapperFactory;
    private readonly ITriggerChangedRulesService triggerChangedRulesService;
    private readonly ITriggerGroupManager triggerGroupManager;
    /// <summary>
    /// Resolved through Value only when an undo operation is first needed.
    /// </summary>
    private readonly Lazy<ITriggersUndoManager> triggersUndoManager;
    private readonly SourceObjectGuidUnitFactory sourceObjectGuidUnitFactory;
    private readonly StatesObjectsGuidsUnitFactory statesObjectsGuidsUnitFactory;
    private readonly SetShapeStateUnitFactory setShapeStateUnitFactory;
    private readonly ClickOutsideObjectUnitFactory clickOutsideObjectUnitFactory;
    private readonly ISelectionSynchronizer selectionSynchronizer;
    private readonly ILegacyAnalytics analytics;

    /// <summary>
    /// False for an empty selection or when any selected trigger is null, a hyperlink trigger or a
    /// text entry trigger, so copying is all or nothing.
    /// </summary>
    public bool CanCopy
    {
        get
        {
            var currentTriggers = selection.CurrentTriggers;
            if (currentTriggers.Length == 0)
            {
                return false;
            }

            return currentTriggers.Length == 1 ? IsValidTrigger(currentTriggers[0]) : currentTriggers.All(IsValidTrigger);

            static bool IsValidTrigger(ITrigger trigger) => trigger is not null && !trigger.IsHyperlinkTrigger && !trigger.IsTextEntryTrigger;
        }
    }

    public bool CanCut => false;

    public bool CanDuplicate => false;

    /// <summary>
    /// Passes only the destination slide, with no data object. A null current slide yields (false,
    /// false). Otherwise the second element is true only when the multiple-trigger format is
    /// reported present.
    /// </summary>
    public (bool Paste, bool PasteConditions) IsPasteButtonEnabled => CanPaste(triggerGroupManager.CurrentGroupResult.Slide?.LegacySlide);

    public IObservable<Unit> WhenClipboardUpdated { get; }

    public TriggerClipboard(
        ITriggerOperations triggerOperations,
        ISelection selection,
        TriggerEventObserver triggerEventObserver,
        ITriggerWrapperFactory triggerWrapperFactory,
        ITriggerChangedRulesService triggerChangedRulesService,
        ITriggerGroupManager triggerGroupManager,
        Lazy<ITriggersUndoManager> triggersUndoManager,
        SourceObjectGuidUnitFactory sourceObjectGuidUnitFactory,
        StatesObjectsGuidsUnitFactory statesObjectsGuidsUnitFactory,
        SetShapeStateUnitFactory setShapeStateUnitFactory,
        ClickOutsideObjectUnitFactory clickOutsideObjectUnitFactory,
        ISelectionSynchronizer selectionSynchronizer,
        ILegacyAnalytics analytics)
    {
        this.triggerOperations = triggerOperations;
        this.selection = selection;
        this.triggerWrapperFactory = triggerWrapperFactory;
        this.triggerChangedRulesService = triggerChangedRulesService;
        this.triggerGroupManager = triggerGroupManager;
        this.triggersUndoManager = triggersUndoManager;
        this.sourceObjectGuidUnitFactory = sourceObjectGuidUnitFactory;
        this.statesObjectsGuidsUnitFactory = statesObjectsGuidsUnitFactory;
        this.setShapeStateUnitFactory = setShapeStateUnitFactory;
        this.clickOutsideObjectUnitFactory = clickOutsideObjectUnitFactory;
        this.selectionSynchronizer = selectionSynchronizer;
        this.analytics = analytics;

        // Exposes the observer's clipboard-changed stream directly; this class raises no
        // notifications of its own.
        WhenClipboardUpdated = triggerEventObserver.WhenClipboardChanged;
    }

    public bool CanPasteConditions()
    {
        // Conditions can be pasted only from a single-trigger clipboard. A disabled paste or a
        // multi-trigger clipboard returns false before any clipboard data is deserialized.
        var (isEnabled, isMultiPastingEnabled) = IsPasteButtonEnabled;
        if (!isEnabled || isMultiPastingEnabled)
        {
            return false;
        }

        using (triggersUndoManager.Value.DisableUndoRegistration())
        using (var triggerClipboardData = ClipboardEx.GetDataObject().TryGetTypedDataFromXml<TriggerClipboardData>(TriggerClipboardData.XmlDataFormat.Name))
        {
            // True only when the first deserialized trigger has at least one condition; a missing
            // format gives null and so false.
            return triggerClipboardData?.Triggers.FirstOrDefault()?.Conditions.Any() == true;
        }
    }

    private static (bool Enabled, bool MultiPasteEnable) CanPaste(Zaldaren.Design.ISlideBase destinationSlide, IDataObject? dataObject = null)
    {
        if (destinationSlide is null)
        {
            return (false, false);
        }

        // The single-trigger format is checked first, so it wins if both formats are reported
        // present.
        if (TriggerClipboardData.SingleTriggerPresent(dataObject))
        {
            return (true, false);
        }

        if (TriggerClipboardData.MultipleTriggersPresent(dataObject))
        {
            return (true, true);
        }

        return (false, false);
    }

    public void Paste()
    {
        // Pastes the current clipboard onto the current group's slide, not in place, and discards
        // the bool result.
        Paste(ClipboardEx.GetDataObject(), triggerGroupManager.CurrentGroupResult.Slide?.LegacySlide, false);
    }

    public bool Paste(IDataObject dataObject, Zaldaren.Design.ISlideBase destinationSlide, bool pasteInPlace)
    {
        var triggers = new List<ITrigger>();
        // The list format yields every stored trigger. Otherwise exactly one trigger is read, and
        // a null result (no slide or no single-trigger data) returns false before anything is
        // tracked or changed.
        if (TriggerClipboardData.MultipleTriggersPresent(dataObject))
        {
            triggers.AddRange(GetTriggers(dataObject, destinationSlide)!);
        }
        else
        {
            var trigger = GetTrigger(dataObject, destinationSlide);
            if (trigger is null)
            {
                return false;
            }

            triggers.Add(trigger);
        }

        foreach (var itrigger in triggers)
        {
            // One analytics event is sent per pasted trigger, before any model change.
            analytics.Track("trigger-user-action-v2", TriggerAnalyticProvider.Get(itrigger, TriggerAnalyticUserAction.Paste));
        }

        // The shape selection is captured once, so every trigger in a multi-paste targets the same
        // shapes.
        var selectedShapes = GetSelectedShapes(destinationSlide);

        using (triggerOperations.BeginUpdate())
        {
            var description = triggers.Count > 1 ? Properties.Resources.PasteTriggers : Zaldaren.Design.Properties.Resources.PasteTrigger;
            using var undoGroup = triggersUndoManager.Value.BeginUndoGrouping(description);
            // ToArray forces the lazy SelectMany to run now, while the update batch and undo group
            // are still open. All pastes therefore form one undo step, named for one or for many
            // triggers.
            var createdTriggers = triggers.SelectMany(trigger => PasteTrigger(trigger, selectedShapes, destinationSlide, undoGroup)).ToArray();
            // The old selection is replaced by the created triggers. There can be more of them
            // than pasted triggers when one trigger is cloned onto several shapes.
            selection.Clear();
            selection.AddToSelection(createdTriggers);
        }

        // Scrolling happens only after the update batch has been disposed.
        selectionSynchronizer.ScrollSelectionIntoView();

        return true;
    }

    public void PasteConditions()
    {
        var dataObject = ClipboardEx.GetDataObject();
        var destinationSlide = triggerGroupManager.CurrentGroupResult.Slide?.LegacySlide;
        // This first read only decides whether anything can be pasted. A null result (no slide or
        // no single-trigger data) leaves everything unchanged.
        var trigger = GetTrigger(dataObject, destinationSlide);
        if (trigger is null)
        {
            return;
        }

        using var batch = triggerOperations.BeginUpdate();
        using var undoGroup = triggersUndoManager.Value.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.PasteTrigger);
        // Every selected trigger receives its own copy of the condition items from the clipboard
        // trigger. Analytics are tracked once per receiving trigger.
        foreach (var currentTrigger in selection.CurrentTriggers)
        {
            // The clipboard is deserialized again for each receiving trigger, falling back to the
            // first read when that returns null.
            var sourceTrigger = GetTrigger(dataObject, destinationSlide) ?? trigger;
            var conditions = sourceTrigger.ConditionsList.Select(item => item.LegacyConditionItem);
            currentTrigger.LegacyTrigger.Conditions.AddRange(conditions);
            analytics.Track("trigger-user-action-v2", TriggerAnalyticProvider.Get(trigger, TriggerAnalyticUserAction.PasteConditions));
        }
    }

    public void CopySelected()
    {
        // Does nothing unless CanCopy holds, so a selection containing any invalid trigger copies
        // nothing.
        if (!CanCopy)
        {
            return;
        }

        // PrepareForCopy is called on the live selected triggers, not on clones, right before they
        // are serialized.
        Zaldaren.Design.Triggers.ITriggerBase PrepareTriggerForCopy(ITrigger trigger)
        {
            trigger.LegacyTrigger.PrepareForCopy();
            return trigger.LegacyTrigger;
        }

        // The data object is built and handed to the clipboard while the clipboard data is still
        // alive; it is disposed when the method returns.
        using var data = new TriggerClipboardData(selection.CurrentTriggers.Select(PrepareTriggerForCopy).ToList());
        ClipboardEx.SetDataObject(data.GetDataObject(), true);
    }

    private IEnumerable<ITrigger> PasteTrigger(ITrigger trigger, IReadOnlyList<Zaldaren.Design.IShape> selectedShapes, Zaldaren.Design.ISlideBase destinationSlide, Undo.IUndoGroup undoGroup)
    {
        // Sub-slide triggers fired by a state change are checked first, so they bypass the
        // empty-selection and slide-only checks below.
        if (trigger.OnStringEvent.Equals("OnStateChange") && trigger.Action == Zaldaren.Design.Triggers.Action.showSubSlide)
        {
            return PasteWhenStateChangeState(trigger, selectedShapes, destinationSlide, undoGroup);
        }

        // With no selected shapes, or for timeline and variable-change events, the trigger itself
        // is attached to the slide.
        if (selectedShapes.Count == 0 || IsSlideOnlyTrigger(trigger))
        {
            return [PasteToSlide(trigger, destinationSlide, undoGroup)];
        }

        return PasteToShapes(trigger, selectedShapes, destinationSlide, undoGroup);
    }

    private ITrigger[] PasteToShapes(
        ITrigger copiedTrigger,
        IReadOnlyList<Zaldaren.Design.IShape> selectedShapes,
        Zaldaren.Design.ISlideBase destinationSlide,
        Undo.IUndoGroup undoGroup)
    {
        var createdTriggers = new List<ITrigger>();
        // For state-change and click-outside events the copied trigger is not cloned. Its
        // multi-object source list is set to the selected event source shapes, and because
        // createdTriggers stays empty it then also goes through PasteToSlide.
        if (Equals(copiedTrigger.OnStringEvent, "OnStateChange"))
        {
            PasteMultipleSource(copiedTrigger, selectedShapes, destinationSlide, undoGroup, statesObjectsGuidsUnitFactory);
        }
        else if (Equals(copiedTrigger.OnStringEvent, "OnClicksOutSide"))
        {
            PasteMultipleSource(copiedTrigger, selectedShapes, destinationSlide, undoGroup, clickOutsideObjectUnitFactory);
        }
        else
        {
            foreach (var selectedShape in selectedShapes)
            {
                // Only selected shapes that are already among the trigger's event sources get a
                // clone. For example, with three selected shapes of which two are sources, two
                // clones are created.
                if (!CanShapeBeSource(copiedTrigger, selectedShape))
                {
                    continue;
                }

                var clonedTrigger = CreateWrappedClone(copiedTrigger.LegacyTrigger, destinationSlide);
                // The shape's trigger collection is registered with the undo group before the
                // clone's source object is set to that shape.
                undoGroup.Add(selectedShape.Triggers);
                UpdateTrigger(sourceObjectGuidUnitFactory, selectedShape.Guid, clonedTrigger, copiedTrigger.LegacyTrigger.CopiedITriggerGuid, selectedShape.Guid);
                createdTriggers.Add(clonedTrigger);

                // Emphasis triggers also bring their animation. The animation found for the clone
                // and the copied shape Guid is cloned onto the shape only when the shape has no
                // emphasis animation of that type yet.
                if (copiedTrigger.Action == Zaldaren.Design.Triggers.Action.Emphasize)
                {
                    Zaldaren.Design.Triggers.EmphasisAnimation.EmphasisAnimationPublisher.GetEmphasisAnimationAndShapeFromTrigger(
                        clonedTrigger.LegacyTrigger,
                        out _,
                        out var animation,
                        copiedTrigger.Data.EmphasisAnimationData?.ShapeGuid);
                    if (animation is not null && selectedShape.Animations.EmphasisAnimations.All(emphasisAnimation => emphasisAnimation.EmphasisType != animation.EmphasisType))
                    {
                        selectedShape.Animations.EmphasisAnimations.Add(ObjectCloner.Clone(animation));
                    }
                }
            }
        }

        // When no selected shape qualified, the copied trigger falls back to the slide, so the
        // result always holds at least one trigger.
        return createdTriggers.Count > 0 ? createdTriggers.ToArray() : [PasteToSlide(copiedTrigger, destinationSlide, undoGroup)];
    }

    private ITrigger[] PasteWhenStateChangeState(
        ITrigger copiedTrigger,
        IReadOnlyList<Zaldaren.Design.IShape> selectedShapes,
        Zaldaren.Design.ISlideBase destinationSlide,
        Undo.IUndoGroup undoGroup)
    {
        // Each selected shape whose Guid is not in the trigger's current state-object list gets
        // its own clone, aimed at that shape.
        var processedShapes = selectedShapes.Where(selectedShape => !statesObjectsGuidsUnitFactory.Ungrouped.GetCurrent(copiedTrigger).Contains(selectedShape.Guid))
            .Select(shape => ProcessShape(shape))
            .ToArray();
        if (processedShapes.Any())
        {
            return processedShapes;
        }

        // With no such shape, the slide shape matching the trigger's current set-shape-state Guid
        // is used instead. SingleOrDefault throws if several shapes match, and no match falls back
        // to the slide.
        var targetShape = destinationSlide.Shapes.SingleOrDefault(shape => shape.Guid.Equals(setShapeStateUnitFactory.Ungrouped.GetCurrent(copiedTrigger)));
        return targetShape is null ? [PasteToSlide(copiedTrigger, destinationSlide, undoGroup)] : [ProcessShape(targetShape)];

        // Clones the copied trigger, registers the shape's triggers for undo and sets the clone's
        // set-shape-state value to the shape Guid.
        ITrigger ProcessShape(Zaldaren.Design.IShape targetShape)
        {
            var clonedTrigger = CreateWrappedClone(copiedTrigger.LegacyTrigger, destinationSlide);
            undoGroup.Add(targetShape.Triggers);
            UpdateTrigger(setShapeStateUnitFactory, targetShape.Guid, clonedTrigger, copiedTrigger.LegacyTrigger.CopiedITriggerGuid, targetShape.Guid);
            return clonedTrigger;
        }
    }

    /// <summary>
    /// Unlike the shape paths, this attaches the given trigger itself, already a clone from the
    /// clipboard, with the slide Guid as its source object.
    /// </summary>
    private ITrigger PasteToSlide(ITrigger trigger, Zaldaren.Design.ISlideBase slideBase, Undo.IUndoGroup undoGroup)
    {
        undoGroup.Add(slideBase.Triggers);
        UpdateTrigger(sourceObjectGuidUnitFactory, slideBase.Guid, trigger, trigger.LegacyTrigger.CopiedITriggerGuid, slideBase.Guid);
        return trigger;
    }

    private void PasteMultipleSource(
        ITrigger trigger,
        IEnumerable<Zaldaren.Design.IShape> selectedShapes,
        Zaldaren.Design.ISlideBase destinationSlide,
        Undo.IUndoGroup undoGroup,
        ITriggerUnitFactory<IEnumerable<Guid>> factory)
    {
        // Keeps the trigger's event source shapes that are also selected, matched by Guid; an
        // empty match still sets an empty source list.
        var shapes = TriggerObjectHelper.GetEventSourceShapes(trigger).ToList()
            .Where(shape => selectedShapes.Any(selectedShape => Equals(shape.Guid, selectedShape.Guid))).ToList();
        shapes.ForEach(shape => undoGroup.Add(shape.LegacyShape.Triggers));
        // Here the Guid replacement uses the destination slide Guid rather than a shape Guid.
        UpdateTrigger(factory, shapes.Select(shape => shape.Guid), trigger, trigger.LegacyTrigger.CopiedITriggerGuid, destinationSlide.Guid);
    }

    /// <summary>
    /// Sets the value inside a change-rules scope. After that scope closes, it calls ReplaceGuid
    /// with the copied Guid, the new owner Guid and the trigger's own Guid.
    /// </summary>
    private void UpdateTrigger<T>(ITriggerUnitFactory<T> factory, T newValue, ITrigger trigger, Guid originalGuid, Guid newGuid)
    {
        using (triggerChangedRulesService.BeginChange(trigger))
        {
            factory.Ungrouped.SetValue(trigger, newValue);
        }

        trigger.LegacyTrigger.ITrigger.Triggers.ReplaceGuid(originalGuid, newGuid, trigger.Guid);
    }

    private List<ITrigger>? GetTriggers(IDataObject dataObject, Zaldaren.Design.ISlideBase? destinationSlide)
    {
        if (destinationSlide is null)
        {
            return null;
        }

        using (triggersUndoManager.Value.DisableUndoRegistration())
        {
            return GetXmlTriggers(TriggerClipboardData.XmlDataListFormat.Name, dataObject, destinationSlide);
        }
    }

    private ITrigger? GetTrigger(IDataObject dataObject, Zaldaren.Design.ISlideBase? destinationSlide)
    {
        if (destinationSlide is null)
        {
            return null;
        }

        using (triggersUndoManager.Value.DisableUndoRegistration())
        {
            // Single throws unless the single-trigger format holds exactly one trigger; a missing
            // format gives null.
            return GetXmlTriggers(TriggerClipboardData.XmlDataFormat.Name, dataObject, destinationSlide)?.Single();
        }
    }

    /// <summary>
    /// Returns null when the format is absent. Otherwise each stored trigger becomes a wrapped
    /// clone for the destination slide, and the deserialized data is disposed on return.
    /// </summary>
    private List<ITrigger>? GetXmlTriggers(string formatName, IDataObject dataObject, Zaldaren.Design.ISlideBase destinationSlide)
    {
        if (destinationSlide is null)
        {
            return null;
        }

        using var clipboardData = dataObject.TryGetTypedDataFromXml<TriggerClipboardData>(formatName);
        return clipboardData?.Triggers.Select(trigger => CreateWrappedClone(trigger, destinationSlide)).ToList();
    }

    /// <summary>
    /// A shape qualifies when its Guid matches one of the trigger's event source shapes.
    /// </summary>
    private static bool CanShapeBeSource(ITrigger trigger, Zaldaren.Design.IShape selectedShape)
    {
        return TriggerObjectHelper.GetEventSourceShapes(trigger).Any(shape => shape.Guid.Equals(selectedShape.Guid));
    }

    private ITrigger CreateWrappedClone(Zaldaren.Design.Triggers.ITriggerBase trigger, Zaldaren.Design.ISlideBase? destinationSlide)
    {
        // CopiedITriggerGuid is set on the clone from the original explicitly, because
        // UpdateTrigger later uses it as the Guid to replace.
        var clonedTrigger = (Zaldaren.Design.Triggers.ITriggerBase)trigger.Clone();
        clonedTrigger.CopiedITriggerGuid = trigger.CopiedITriggerGuid;
        // The last argument is the slide only when the slide also implements the legacy trigger
        // interface; otherwise it is null.
        return triggerWrapperFactory.Create(clonedTrigger, _ => null, null, destinationSlide as Zaldaren.Design.Triggers.ITrigger);
    }

    private static IReadOnlyList<Zaldaren.Design.IShape> GetSelectedShapes(Zaldaren.Design.ISlideBase destinationSlide)
    {
        return destinationSlide.SelectedShapes;
    }

    /// <summary>
    /// Timeline and variable-change events always paste to the slide, whatever shapes are selected.
    /// </summary>
    private static bool IsSlideOnlyTrigger(ITrigger trigger) => trigger.OnStringEvent switch
    {
        "OnTimelineEvent" => true,
        "OnVariableValueChange" => true,
        _ => false
    };

    bool IPasteHandler.CanPaste(IDataObject dataObject, Zaldaren.Design.ISlideBase? destinationSlide)
    {
        // Unlike IsPasteButtonEnabled, this checks the supplied data object and reports only
        // whether a paste is possible.
        return CanPaste(destinationSlide, dataObject).Enabled;
    }

    void ICopyHandler.Copy()
    {
        CopySelected();
    }
}
