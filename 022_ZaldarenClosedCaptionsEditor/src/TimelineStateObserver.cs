/*
 * Connects the timeline's data, playback, view and caption dragger to an undo/redo stack that it
 * owns. Collection changes, finished drags and text edits are turned into modifications and pushed
 * onto that stack. When an undo or redo runs, the affected caption is brought back into view:
 * playback seeks to it, positions are refreshed and the view pages to it. Text edits pass through
 * a consolidator, which also decides whether an undone text change triggers that refresh. The
 * constructor subscribes to every source, and nothing here unsubscribes.
 */
using System.Windows.Documents;
using Zaldaren.ClosedCaptions;
using Zaldaren.ClosedCaptionsEditor.TimelineDragging;
using Zaldaren.ClosedCaptionsEditor.UndoRedo;
using Zaldaren.ClosedCaptionsEditor.ViewModel;
using Zaldaren.ThreeSixty.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.ClosedCaptionsEditor;

/// <summary>
/// An object that when constructed, becomes the observer for relevant changes that
/// happen in the ViewModel, creating undo/redo events as appropriate.
/// </summary>
internal sealed class TimelineStateObserver
{
    private readonly TimelineData timelineData;
    private readonly TimelinePlayback timelinePlayback;
    private readonly TimelineView timelineView;
    private readonly Action captionPositionsChanged;
    /// <summary>
    /// Snapshot of the caption taken when a drag starts. It serves as the before state of the
    /// position change when the drag completes, and is then cleared.
    /// </summary>
    private CaptionCue? draggingCaption;

    public TimelineUndoRedo UndoStack { get; }
    private readonly TextChangedModificationConsolidator textChangedModificationConsolidator;

    public TimelineStateObserver(TimelineData timelineData, TimelinePlayback timelinePlayback, TimelineView timelineView,
        CaptionDragger captionDragger, Action captionPositionsChanged)
    {
        this.timelineData = timelineData;
        this.timelinePlayback = timelinePlayback;
        this.timelineView = timelineView;
        this.captionPositionsChanged = captionPositionsChanged;
        this.UndoStack = new TimelineUndoRedo();
        this.textChangedModificationConsolidator = new TextChangedModificationConsolidator(this.UndoStack);

        this.UndoStack.WhenUndoRedoExecuted.Subscribe(this.ModificationExecuted);

        // Single throws if OldItems or NewItems holds more than one item, so each collection
        // change must add or remove at most one caption. A replace pushes a removal and then an
        // addition.
        this.timelineData.Captions.CollectionChanged += (_, arg) =>
        {
            if (arg.OldItems != null)
            {
                this.UndoStack.Push(new CaptionRemovedModification(this.timelineData, arg.OldItems.Cast<Caption>().Single()));
            }

            if (arg.NewItems != null)
            {
                this.UndoStack.Push(new CaptionAddedModification(this.timelineData, arg.NewItems.Cast<Caption>().Single()));
            }

            captionPositionsChanged();
        };

        // Edge adjustments during a drag only move the playhead and refresh positions. The undo
        // entry is pushed once, when the drag completes.
        captionDragger.CaptionAdjusted += (_, arg) => this.EdgeAdjusted(arg.Value);

        captionDragger.WhenDragInitiated.Subscribe(caption =>
        {
            this.draggingCaption = CaptionCue.Clone(caption);
        });

        captionDragger.WhenDragCompleted.Subscribe(caption =>
        {
            // Pairs the snapshot taken in WhenDragInitiated with the caption's final state, so a
            // drag must be initiated before it completes.
            this.UndoStack.Push(new CaptionPositionChangedModification(this.draggingCaption!, caption));
            this.draggingCaption = null;
        });
    }

    public void TextChanged(Caption caption, List<Inline> previous)
    {
        this.textChangedModificationConsolidator.TextChanged(caption, previous);
    }

    private void ModificationExecuted(TimelineModification modification)
    {
        // Aggregates are unpacked recursively in ModificationsAddFirst order, so every inner
        // modification gets the same refresh.
        if (modification is AggregateTimelineModification aggregateModification)
        {
            foreach (var subModification in aggregateModification.ModificationsAddFirst)
            {
                this.ModificationExecuted(subModification);
            }
            return;
        }

        var serializeCaptions = true;
        var caption = modification.Caption;

        // For text changes the consolidator decides whether to refresh. When it returns false, the
        // method stops before seeking or paging.
        if (modification is CaptionTextChangedModification)
        {
            // Ensure that caption text changed events are consolidated when required
            serializeCaptions = this.textChangedModificationConsolidator.TextChangeUndone(caption);
        }

        if (!serializeCaptions)
        {
            return;
        }

        // Seeks to the caption's start, so the playhead and the paged view both land on the
        // caption that just changed.
        this.timelinePlayback.Seek(caption.StartTime);

        this.captionPositionsChanged();
        this.timelineData.NotifyPlayheadCaptionMoved();
        caption.StateChanged();
        this.timelineView.PageTo(caption.StartTime);
    }

    private void EdgeAdjusted(TimeSpan playheadPosition)
    {
        // Playback is paused so the playhead stays at the adjusted edge's time rather than moving
        // on.
        this.timelinePlayback.Pause();
        this.timelinePlayback.Seek(playheadPosition);
        this.captionPositionsChanged();
        this.timelineData.NotifyPlayheadCaptionMoved();
    }
}
