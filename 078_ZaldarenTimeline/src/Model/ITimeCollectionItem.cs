/*
 * Extends the collection-item contract for time managers with what a single timed row needs:
 * naming, lock and hide state, selection, ordering moves, layer binding, and one context plus its
 * collection.
 */
using System.Drawing;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model.Collections;
using Zaldaren.Translation;

namespace Zaldaren.Timeline.Model
{
    public interface ITimeCollectionItem : ITimeManagerCollectionItem
    {
        string Name { get; set; }

        string Tooltip { get; }

        bool Locked { get; set; }

        bool Hidden { get; set; }

        bool ShowUntilEnd { get; set; }

        bool Selected { get; }

        /// <summary>
        /// Settable here, whereas ITimeLayerContext.EndTime is read-only.
        /// </summary>
        int EndTime { get; set; }

        ITimeManager AsITimeManager { get; }

        Image TimeLayerImage { get; }

        ITimeLayerContext TimeLayerContext { get; }

        ITimeLayerContextCollection TimeLayerContexts { get; }

        bool AlwaysShow { get; set; }

        bool HasConditionalEndTime { get; }

        ITimeManager RootTimeParent { get; }

        int GetStartTimeForLanguage(ILanguage language);

        int GetEndTimeForLanguage(ILanguage language);

        void MoveToPosition(int index);

        /// <summary>
        /// Takes the time manager to check against, unlike ITime's HiddenDuringConditionalEndTime
        /// property.
        /// </summary>
        bool GetHiddenDuringConditionalEndTime(ITimeManager tm);

        void BindTimeLayers(Zaldaren.Drawing.Imaging.Layers parentLayer);

        void UpdateGuids(GuidChangedEventArgs e);

        void Deselect(ulong reason);

        void Select(ulong reason);

        void Delete();

        /// <summary>
        /// topIndex defaults to -1, the same default as the matching methods on ITime.
        /// </summary>
        void SendBackward(int topIndex = -1);

        void SendToBack();

        void BringForward(int topIndex = -1);

        void BringToFront();
    }
}
