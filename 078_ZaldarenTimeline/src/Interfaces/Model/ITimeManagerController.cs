using System;
using System.Collections.Generic;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Utility;

namespace Zaldaren.Timeline.Interfaces.Model
{
    /// <summary>
    /// The root manager; it owns the list of managers and tracks which ones are selected.
    /// </summary>
    public interface ITimeManagerController : ITimeManager
    {
        /// <summary>
        /// Fires when the Selected TimeManager changes.
        /// </summary>
        event TimeManagerChangeHandler SelectedTimeManagerChanged;

        /// <summary>
        /// Fires when the Background Time Manager visibility changes.
        /// </summary>
        event TimeManagerVisibilityChanged TimeManagerVisibilityChanged;

        /// <summary>
        /// Fires when a TimeManager tells us its thumbnail has changed and it should be updated.
        /// </summary>
        event TimeManagerHandler TimeManagerThumbnailChanged;

        /// <summary>
        /// Fires when the Name of a TimeManager is changed.
        /// </summary>
        event TimeManagerHandler TimeManagerNameChanged;

        /// <summary>
        /// Fires when a TimeManager is added.
        /// </summary>
        event TimeManagerHandler TimeManagerAdded;

        /// <summary>
        /// Fires when a TimeManager is removed.
        /// </summary>
        event TimeManagerHandler TimeManagerRemoved;

        /// <summary>
        /// Gives every pasted manager at once, so listeners can react to a multi-paste as one
        /// change.
        /// </summary>
        event EventHandler<TypedEventArgs<IEnumerable<ITimeManager>>> TimeManagerPasted;

        /// <summary>
        /// Gets the selected time manager.
        /// </summary>
        ITimeManager SelectedTimeManager { get; }

        /// <summary>
        /// Gets the selected time managers.
        /// </summary>
        IEnumerable<ITimeManager> SelectedTimeManagers { get; }

        /// <summary>
        /// Gets or Sets the visibility behavior of the Background time managers.
        /// </summary>
        BackgroundTimeManagerVisibilityState BackgroundTimeManagerVisibility { get; set; }

        /// <summary>
        /// The image context of the stage, where managers are drawn in preview.
        /// </summary>
        IImageContext StageContext { get; }

        /// <summary>
        /// Gets whether the TimeManager can paste a time manager.
        /// </summary>
        bool CanPasteTimeManager { get; }

        /// <summary>
        /// Returns a list; whether it is a copy is not defined by this contract.
        /// </summary>
        List<ITimeManager> GetTimeManagers();

        /// <summary>
        /// The reason reaches SelectedTimeManagerChanged listeners.
        /// </summary>
        void SetSelectedTimeManager(ITimeManager value, TimeManagerChangeReason reason);

        /// <summary>
        /// The collection form selects several; SelectedTimeManager then gives one of them.
        /// </summary>
        void SetSelectedTimeManagers(IEnumerable<ITimeManager> timeManagers, TimeManagerChangeReason reason);

        ITimeManager NewTimeManager();

        ITimeManager DuplicateTimeManager(ITimeManager timeManager);

        /// <summary>
        /// Copying fills the clipboard that CanPasteTimeManager and PasteTimeManager read.
        /// </summary>
        void CopyTimeManager(ITimeManager timeManager);

        void CopySubSlides(IEnumerable<ITimeManager> timeManagers);

        /// <summary>
        /// Pastes the clipboard TimeManager into the list of TimeManagers (or the subslides collection).
        /// </summary>
        void PasteTimeManager();

        void DeleteTimeManager(ITimeManager timeManager);

        /// <summary>
        /// The plural forms act as one batch, unlike calling the single form in a loop.
        /// </summary>
        void DeleteTimeManagers(IEnumerable<ITimeManager> timeManagersToDelete);

        void DuplicateTimeManagers(IEnumerable<ITimeManager> timeManagers);
    }
}
