/*
 * Defines timing and lifecycle members shared by items in a time-manager collection: current time,
 * total duration with per-language variants, cue points, bracketed timing and drag updates, and
 * dirty marking.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Collections;
using Zaldaren.Model;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Translation;

namespace Zaldaren.Timeline.Model
{
    public interface ITimeManagerCollectionItem : ICollectionItem
    {
        ITimelineCuePoints TimelineCuePoints { get; }

        bool TimeManagerVisible { get; set; }

        bool TimeManagerVisibilityLocked { get; set; }

        ITimeManagerController TimeManagerController { get; }

        int CurrentTime { get; set; }

        int TotalDuration { get; set; }

        bool Focused { get; set; }

        bool OnlyShowObjectsAtPlayhead { get; set; }

        int GetTotalDurationForLanguage(ILanguage language);

        void SetTotalDurationForLanguage(ILanguage language, int value);

        void ResetTimingToSourceForLanguage(ILanguage language);

        void RecalculateTimingForLanguage(ILanguage language);

        bool DeleteTimeManager();

        /// <summary>
        /// Begin returns an opaque state object that must be passed back to EndTimingUpdate to
        /// close the update.
        /// </summary>
        object BeginTimingUpdate(string context, bool useHistory = true);

        /// <summary>
        /// The optional parameter here is named makeDirty, while ITimeManager's is markDirty, so
        /// callers using named arguments must match the interface they call through.
        /// </summary>
        void EndTimingUpdate(object state, bool useHistory = true, bool makeDirty = true);

        IList<ITime> GetChildrenAsITime();

        ITimelineCuePoint GetMarker(int markerId);

        /// <summary>
        /// Takes an explicit start and end, unlike ITimeManager.RemoveSelection, which takes none.
        /// </summary>
        void RemoveSelection(int start, int end);

        void MakeRowHeightDirty();

        void MakeTimeManagerDirty();

        /// <summary>
        /// Pairs the same way: the object BeginDragUpdate returns is handed to EndDragUpdate.
        /// </summary>
        object BeginDragUpdate(string context, IList<IHistoryData> historyData);

        void EndDragUpdate(object state);

        event EventHandler TimeChanged;
    }
}
