using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Undo;

namespace Zaldaren.Timeline.Interfaces.Model
{
    #region Enumerations

    /// <summary>
    /// Tells SelectedTimeManagerChanged listeners why the change happened.
    /// </summary>
    public enum TimeManagerChangeReason
    {
        Selected,
        Add,
        Remove,
        Change,
        Duplicate,
        ControllerChanged,
        /// <summary>A change with no particular reason (such as restoring the previous time manager).</summary>
        None,
        /// <summary>Added by a drag selection.</summary>
        DragSelection,
        /// <summary>Added by copying an asset.</summary>
        AssetCopied,
        /// <summary>Its visibility changed.</summary>
        Visible,
        /// <summary>Selected because its object was selected on the stage.</summary>
        SelectedOnScene
    }

    #endregion

    #region Delegates

    public delegate void TimeManagerChangeHandler(object sender, ITimeManager timemanager, TimeManagerChangeReason reason);

    public delegate void TimeManagerVisibilityChanged(object sender, BackgroundTimeManagerVisibilityState visibility);

    public delegate void TimeManagerHandler(object sender, ITimeManager timemanager);

    #endregion

    /// <summary>
    /// Hidden from COM; serialised through ISerializable and recorded in undo history through
    /// IHistoryData.
    /// </summary>
    [ComVisible(false)]
    public interface ITimeManager : IHistoryData, ISerializable
    {
        /// <summary>
        /// Gets the guid which uniquely identifies this item.
        /// </summary>
        Guid Guid { get; }

        /// <summary>
        /// Constructs a representative image of the Time Manager using its current state.
        /// </summary>
        /// <returns>An image of the Time Manager.</returns>
        IThumbnailFactory GetThumbnail();

        /// <summary>
        ///     Gets or Sets the TimingProperties for this TimeManager.
        /// </summary>
        ITimeManagerTimingProperties TimingProperties { get; }

        /// <summary>
        /// Gets or Sets whether the TimeManager is Focused or not.
        /// </summary>
        bool Focused { get; set; }

        /// <summary>
        /// Gets or Sets whether the TimeManager is visible in the Preview Stage or not.
        /// </summary>
        bool TimeManagerVisible { get; set; }

        /// <summary>
        /// Gets or Sets The text name of the TimeManager.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets the controller which oversees the TimeManager.
        /// </summary>
        ITimeManagerController TimeManagerController { get; }

        /// <summary>
        /// The service this manager paints and edits through.
        /// </summary>
        ITimelineService Service { get; }

        /// <summary>
        /// Also raised by NotifyTotalDurationChanged after a silent TotalDuration change.
        /// </summary>
        event EventHandler TotalDurationChanged;

        /// <summary>
        /// Gets or sets the current total duration of the TimeManager.
        /// </summary>
        int TotalDuration { get; set; }

        /// <summary>
        /// Gets or Sets if all objects should be visible no matter then current time in the editor.
        /// </summary>
        bool OnlyShowObjectsAtPlayhead { get; set; }

        /// <summary>
        /// Gets or Sets the current Time of the playhead for the TimeManager in MS
        /// </summary>
        int CurrentTime { get; set; }

        /// <summary>
        /// True when a blank-selector range from SelectionStart to SelectionEnd is active.
        /// </summary>
        bool HasSelection { get; }

        /// <summary>
        /// Gets or Sets the time in MS where the Blank Selector selection starts.
        /// </summary>
        int SelectionStart { get; set; }

        /// <summary>
        /// Gets or Sets the time in MS where the Blank Selector selection ends.
        /// </summary>
        int SelectionEnd { get; set; }

        /// <summary>
        /// Clears the range without removing any time.
        /// </summary>
        void CancelSelection();

        /// <summary>
        /// Gets the Time Cue points defined in the TimeManager.
        /// </summary>
        ITimelineCuePoints TimelineCuePoints { get; }

        /// <summary>
        /// Cue points from this manager and its children; TimelineCuePoints holds only this
        /// manager's own.
        /// </summary>
        List<ITimelineCuePoint> GetAllTimelineCuePoints();

        /// <summary>
        /// Gets or Sets whether the Time Manager's children are collapsed (rows are collapsed) or not.
        /// Collapsed states are saved/loaded.
        /// </summary>
        bool ChildrenCollapsed { get; set; }

        /// <summary>
        /// Gets whether the TimeManager has any children.
        /// </summary>
        bool HasChildren { get; }

        /// <summary>
        /// Total height in pixels of all rows shown, used for scrolling.
        /// </summary>
        int TotalRowHeight { get; }

        int RowCount { get; }

        /// <summary>
        /// False when reordering is not allowed here, for example when z-order is locked.
        /// </summary>
        bool AllowsZOrderChanges { get; }

        /// <summary>
        /// Tells whether a property panel applies to this manager.
        /// </summary>
        bool HasProperties { get; }

        #region Hide/Lock Properties

        /// <summary>
        /// Gets or Sets whether all TimeManager's TimeItems which can be hidden "During" extended time should be hidden or not.
        /// </summary>
        bool HideAllDuringExtendedTime { get; set; }

        /// <summary>
        /// Gets or Sets whether the TimeManager's visibilty can be toggled or not.
        /// </summary>
        bool TimeManagerVisibilityLocked { get; set; }

        #endregion

        /// <summary>
        /// Gets the total duration of the <see cref="ITimeManager"/> for the <see cref="ILanguage"/>.
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        int GetTotalDurationForLanguage(ILanguage language);

        /// <summary>
        /// Calling this method causes the TimeManager's TotalDurationChanged event to fire.
        /// Call this method when you change the total duration (TimeManager.TotalDuration = value) but don't want to fire events.
        /// </summary>
        void NotifyTotalDurationChanged();

        /// <summary>
        /// Gets a list of TimeLayers' as an ITime from the Children collection.
        /// </summary>
        /// <param name="deep">Whether to perform a deep search or not (searches items recursively, or just items at the root level).</param>
        /// <returns>List of ITime.</returns>
        IList<ITime> GetChildrenAsITime(bool deep);

        /// <summary>
        /// Gets a list of TimeLayers' as an ITime from the Children collection.
        /// </summary>
        /// <param name="deep">Whether to perform a deep search or not (searches items recursively, or just items at the root level).</param>
        /// <param name="skipCanShow">Whether to skip checking if ITimes can show or not.</param>
        /// <returns>List of ITime.</returns>
        IList<ITime> GetChildrenAsITime(bool deep, bool skipCanShow);

        /// <summary>
        /// Gets a list of TimeLayers' as an ITime from the Children collection, which are selected.
        /// </summary>
        /// <param name="deep">Whether to perform a deep search or not (searches items recursively, or just items at the root level).</param>
        /// <returns>List of ITime.</returns>
        IList<ITime> GetSelectedChildrenAsITime(bool deep);

        /// <summary>
        /// Collapsed branches are left out, so the list matches the rows on screen; the overload
        /// also returns their height in pixels.
        /// </summary>
        IList<ITime> GetChildrenAsITimeSkippingCollapsedChildren();
        IList<ITime> GetChildrenAsITimeSkippingCollapsedChildren(out int totalRowHeight);
        IList<ITime> GetSelectedChildrenAsITimeSkippingCollapsedChildren();

        /// <summary>
        /// Gets a list of TimeLayers' as an ITime from the Children collection, which are positioned at Y coordinate.
        /// </summary>
        /// <param name="y">Position on Y to search.</param>
        /// <returns>List of ITime.</returns>
        IList<ITime> GetChildrenAtPosition(int y);

        /// <summary>
        /// Gets a list of TimeLayers' as an ITime from the Children collection.
        /// </summary>
        IList<ITime> GetChildrenAsITime();

        /// <summary>
        /// Leaves out pinned top and bottom rows; background shapes are listed only when asked for.
        /// </summary>
        IList<ITime> GetChildrenAsITimeNoFixedRows(bool deep, bool includeBackgroundShapes);

        /// <summary>
        /// Used to return a cache of items which are not collapsed nor hidden.
        /// Perfomacnce Enchancement.
        /// </summary>
        IList<ITime> GetCachedVisibleChildren();

        /// <summary>
        /// Causes DirtyChildren to be fired on demand (in the main thread).
        /// </summary>
        void MakeDirty();

        /// <summary>
        /// Timing updates record their history through this manager.
        /// </summary>
        IUndoManager UndoManager { get; }

        /// <summary>
        /// Begins a timing update on the TimeManager. Usually handled by the Service automatically.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="useHistory"></param>
        /// <returns></returns>
        object BeginTimingUpdate(string context, bool useHistory = true);

        /// <summary>
        /// Ends a timing update on the TimeManager. Usually handled by the Service automatically.
        /// </summary>
        /// <param name="state">The state of the TimeManager before the update began.</param>
        /// <param name="useHistory">Whether to record a history state or not.</param>
        /// <param name="markDirty">Whether to mark the TimeManager as dirty or not.</param>
        void EndTimingUpdate(object state, bool useHistory = true, bool markDirty = true);

        /// <summary>
        /// Deletes the TimeManager from the collection which houses it (backgrounds or subslides).
        /// </summary>
        /// <returns></returns>
        bool DeleteTimeManager();

        /// <summary>
        /// Duplicates the TimeManager, sets the name of the duplicate to DuplicateXX and then adds the duplicate to the collection of TimeManagers.
        /// </summary>
        void Duplicate();

        /// <summary>
        /// Removes the blank-selector range of time from the children.
        /// </summary>
        void RemoveSelection();

        /// <summary>
        /// Pinned rows drawn above and below the scrolling rows.
        /// </summary>
        IList<ITime> GetTopFixedRows();

        IList<ITime> GetBottomFixedRows();
    }
}
