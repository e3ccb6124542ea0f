using System;
using System.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.Model.Collections;

namespace Zaldaren.Timeline.Interfaces.Model
{
    /// <summary>
    /// The operation, context and the start and end times let listeners repeat or undo a removal
    /// without reading the item again.
    /// </summary>
    public delegate void TimeRemovedHandler(ITime sender, TimeRemoveOperation operation, ITimeLayerContext context, int startTime, int endTime);

    /// <summary>
    /// A timed object is itself a time manager, so it can hold children and be nested.
    /// </summary>
    public interface ITime : ITimeManager
    {
        event TimeRemovedHandler TimeRemoved;

        void RepaintViews();

        /// <summary>
        /// Returns whether the parent TimeManager is selected or not.
        /// </summary>
        bool ParentSelected { get; }

        /// <summary>
        /// Gets the <see cref="Collections.Generic.IThreadSafeList"/> which owns this Time Layer.
        /// </summary>
        Collections.Generic.IThreadSafeList Owner { get; }

        /// <summary>
        ///     Gets the root <see cref="ITimeManager"/> which owns the <see cref="ITime"/> item, which could be 3 levels higher
        /// </summary>
        ITimeManager RootTimeParent { get; }

        /// <summary>
        /// Gets the parent <see cref="ITimeManager"/> which owns this <see cref="ITime"/> item, could return itself if it does not have parent.
        /// </summary>
        ITimeManager TimeParent { get; }

        /// <summary>
        /// Image used for the row icon in the timeline panel.
        /// </summary>
        Image TimeLayerImage { get; }

        /// <summary>
        /// Gets the height of the Time Item.
        /// </summary>
        int Height { get; set; }

        /// <summary>
        /// Gets or sets the top position of the TimeItems's row in pixels.
        /// </summary>
        int Top { get; set; }

        /// <summary>
        /// Type label for the item; settable so a derived type can rename it.
        /// </summary>
        string TypeName { get; set; }

        /// <summary>
        /// Gets the display name of the TimeItem when in the timeline panel.
        /// </summary>
        string TimelineRowDisplayName { get; }

        /// <summary>
        /// Gets or sets the name of the Time Item.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets whether the Time Item is selected or not.
        /// </summary>
        bool Selected { get; }

        /// <summary>
        /// Gets whether the Time Item has children which are selected.
        /// </summary>
        bool HasSelectedChildren { get; }

        /// <summary>
        /// The reason is a 64-bit value; callers pass a code so listeners can tell why the
        /// selection changed.
        /// </summary>
        void Select(ulong reason);

        void Deselect(ulong reason);

        /// <summary>
        /// Each context is one span of time on this item's row; an item may have several.
        /// </summary>
        ITimeLayerContextCollection TimeLayerContexts { get; }

        /// <summary>
        /// Gets whether the Time Item contains TimeLayerContexts or not.
        /// </summary>
        bool HasTimeLayerContext { get; }

        /// <summary>
        /// Gets or sets the cached index of the Time Item.
        /// </summary>
        int CachedIndex { get; set; }

        /// <summary>
        /// Gets or sets the index of the Time Item.
        /// </summary>
        int Index { get; set; }

        /// <summary>
        /// Gets the tooltip displayed when mouse hovers over the TimeItem.
        /// </summary>
        string Tooltip { get; }

        /// <summary>
        /// Gets whether the TimeItem can show or not ("Can" denotes it does not take into account if the TimeItem is locked or hidden).
        /// </summary>
        bool CanShow { get; }

        /// <summary>
        /// Gets or sets whether the TimeItem is hidden or not.
        /// If the item is locked it should not be able to be hidden.
        /// </summary>
        bool Hidden { get; set; }

        /// <summary>
        /// Gets whether the TimeItem has an alternate end time "during" its parent's Hold Time or not.
        /// </summary>
        bool HasConditionalEndTime { get; }

        /// <summary>
        ///     Gets whether the TimeItem was changing its end point relative to HoldDuringParentTimeLayerDuration
        /// </summary>
        bool EditingConditionalEndTime { get; }

        /// <summary>
        /// Gets whether the TimeItem can show during its parent's HoldDuringParentTimeLayerDuration or not.
        /// </summary>
        bool CanShowDuringConditionalEndTime { get; }

        /// <summary>
        /// Gets or sets whether the TimeItem is hidden during its parent's HoldDuringParentTimeLayerDuration or not.
        /// </summary>
        bool HiddenDuringConditionalEndTime { get; set; }

        /// <summary>
        /// Gets or sets the duration when showing "During" its 
        /// parent layer. This is for sequential stacked objects, 
        /// so the first object starts at 0, and the last one might 
        /// be like, 5000ms. If the first one was 1000ms, the the 
        /// second one needs to start at 1001ms.
        /// </summary>
        int ConditionalEndTimeDuration { get; set; }

        /// <summary>
        /// When true, the item keeps showing to the end of the parent's conditional time rather
        /// than for its own duration.
        /// </summary>
        bool ShowUntilEndDuringConditionalEndTime { get; set; }

        /// <summary>
        /// Gets or sets whether the TimeItem is locked or not.
        /// If the item is locked it should not be editable.
        /// </summary>
        bool Locked { get; set; }

        /// <summary>
        /// Gets whether the TimeItem can be hidden or not.
        /// </summary>
        bool CanHide { get; }

        /// <summary>
        /// Gets whether the TimeItem can be locked or not.
        /// </summary>
        bool CanLock { get; }

        /// <summary>
        /// Gets or sets whether this TimeItem is visible to accesibility tools or not. This is to hide unuseful objects from a screen reader.
        /// E.g. background shape.
        /// </summary>
        bool VisibleToAccessibilityTools { get; set; }

        /// <summary>
        /// Gets whether the VisibleToAccessibilityTools can be modified depending on the TimeItem type.
        /// </summary>
        bool CanSetVisibleToAccessibilityTools { get; }

        /// <summary>
        /// Gets whether the TimeItem can be moved to different rows (used by Audio).
        /// </summary>
        bool CanMoveToDifferentRow { get; }

        /// <summary>
        /// Gets whether the TimeItem accepts children TimeItems or not.
        /// </summary>
        bool AcceptsChildren { get; }

        /// <summary>
        /// Tells the renderer whether to draw the pause marker behind this row.
        /// </summary>
        bool DrawBackroundPauseIndicator { get; }

        /// <summary>
        /// The default of -1 means no upper index is given; otherwise the move stops at the given
        /// top index.
        /// </summary>
        void BringForward(int topIndex = -1);

        void BringToFront();

        /// <summary>
        /// The default of -1 matches BringForward: no lower bound is given.
        /// </summary>
        void SendBackward(int topIndex = -1);

        void SendToBack();

        /// <summary>
        /// Moves the Time Item to a different index which is relative to its position in the 
        /// Children ThreadSafeList.
        /// </summary>
        /// <param name="index"></param>
        void MoveToPosition(int index);

        /// <summary>
        /// Times are in milliseconds on this item's timeline; the TimeRemoved event reports the
        /// operation applied.
        /// </summary>
        void RemoveTime(int start, int end);

        void Delete();

        /// <summary>
        /// Instantiates a new <see cref="ITimeLayerContext"/>.
        /// </summary>
        /// <param name="timeLayerContexts">A reference to the <see cref="ITimeLayerContext"/>'s parent collection.</param>
        /// <returns>A new <see cref="ITimeLayerContext"/> owned by the specified collection.</returns>
        ITimeLayerContext CreateTimeLayerContext(ITimeLayerContextCollection timeLayerContexts);

        /// <summary>
        /// Register and unregister must be called in pairs, or a removed context keeps raising
        /// events into this item.
        /// </summary>
        void RegisterTimeLayerContextEvents(ITimeLayerContext context);

        void UnRegisterTimeLayerContextEvents(ITimeLayerContext context);

        #region Play/Pause properties

        /// <summary>
        /// Audio linked to the item affects how play and pause are timed.
        /// </summary>
        bool HasLinkedAudio { get; }

        /// <summary>
        /// Animation durations are in milliseconds and count toward the item's visible time.
        /// </summary>
        int EntranceAnimationDurationMs { get; set; }

        int ExitAnimationDurationMs { get; set; }

        int DefaultMotionPathDurationMs { get; set; }

        bool HasEmphasisAnimation { get; }

        #endregion

        /// <summary>
        /// Collapsed state of the rows for linked items, stored apart from ChildrenCollapsed.
        /// </summary>
        bool LinkedItemsCollapsed { get; set; }

        /// <summary>
        /// KeepOnTop and KeepOnBottom fix the stacking position; z-order moves should respect them.
        /// </summary>
        bool KeepOnTop { get; }

        bool KeepOnBottom { get; }
    }
}
