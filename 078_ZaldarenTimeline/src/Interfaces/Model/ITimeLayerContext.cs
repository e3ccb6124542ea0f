/*
 * Defines a timed span on a time item's row, along with a factory for it. A context exposes its
 * owning collection and time item, a start time and duration with a read-only end time,
 * per-language timing, group setters, links to neighbouring contexts, and change events. The
 * factory builds contexts either from serialized XML or directly for a given collection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.Model.Collections;
using Zaldaren.Timeline.View.Layers;
using Zaldaren.Translation;

namespace Zaldaren.Timeline.Interfaces.Model
{
    public interface ITimeLayerContextClassFactory
    {
        /// <summary>
        /// Returns a plain object built from the XML element and the serialization context, so
        /// callers cast the result.
        /// </summary>
        object CreateInstance(XElement xelement, IXContext context);

        ITimeLayerContext CreateTimeLayerContext(ITimeLayerContextCollection contexts);
    }

    public interface ITimeLayerContext : ICollectionItem
    {
        string Name { get; set; }

        bool Selected { get; }

        bool CanResize { get; }

        ITime Time { get; }

        ITimeManager RootTimeParent { get; }

        ITimeLayerContextCollection TimeLayerContexts { get; }

        BoolState GroupShowUntilEnd { get; }

        bool HasLayer { get; }

        TimeLayer Layer { get; }

        bool ShowUntilEnd { get; set; }

        bool AlwaysShow { get; set; }

        int StartTime { get; set; }

        int Duration { get; set; }

        /// <summary>
        /// Read-only here; through this interface the end moves only by changing StartTime or
        /// Duration.
        /// </summary>
        int EndTime { get; }

        Image[] Images { get; set; }

        /// <summary>
        /// Gets or sets the time offset into the asset when asset is ready to play at a later part of the asset! useful for chunking. The start time of the asset.
        /// </summary>
        int AssetStartTime { get; set; }

        List<ITimeLayerContext> Children { get; }

        bool CanDeleteFromTimeline { get; }

        string VersionHash { get; }

        int TotalTimeLayerContextTimeBefore { get; set; }

        int TotalTimeLayerContextTimeAfter { get; set; }

        bool CanSnapTo { get; }

        ITimeLayerContext Parent { get; }

        bool IsOnlyContext { get; }

        DragEdge DragEdge { get; set; }

        int MinDuration { get; set; }

        int MaxDuration { get; }

        bool CanShowUntilEnd { get; }

        bool CanAlignToPlayhead { get; }

        bool CanShowAlways { get; }

        bool HasChildren { get; }

        ITimeLayerContext NextContext { get;}

        ITimeLayerContext PreviousContext { get;}

        ITimeLayerContext LastContext { get;}

        bool SnapUntilEnd { get; }

        int CachedDragDuration { get; }

        int CachedDragStartTime { get; }

        event EventHandler Invalidated;

        /// <summary>
        /// Uses TimeChangedHandler, which passes the context with its old and new times, so
        /// handlers can work out the shift.
        /// </summary>
        event TimeChangedHandler StartTimeChanged;

        event TimeChangedHandler DurationChanged;

        /// <summary>
        /// A plain EventHandler with no old or new values, unlike StartTimeChanged and
        /// DurationChanged.
        /// </summary>
        event EventHandler TimeChanged;

        TimeLayerRenderer Renderer { get; }

        void Paste();

        int GetSelectedContextCount();

        void BuildDragCache();

        /// <summary>
        /// notify is optional and defaults to true, as in SetStartTime.
        /// </summary>
        void SetDuration(int value, bool notify = true);

        int CompareTo(ITimeLayerContext other);

        /// <summary>
        /// Takes a flags operation, a start and a duration, whereas ITime.RemoveTime takes a start
        /// and an end.
        /// </summary>
        void RemoveTime(TimeRemoveOperation operation, int selectionstart, int selectionduration);

        /// <summary>
        /// The language argument selects which language's timing is read; the plain properties take
        /// no language.
        /// </summary>
        int GetStartTimeForLanguage(ILanguage language);

        int GetDurationForLanguage(ILanguage language);

        void SetDurationForLanguage(ILanguage language, int value);

        int GetEndTimeForLanguage(ILanguage language);

        int GetMinEndTime();

        /// <summary>
        /// Determines if the context can change its end time.
        /// </summary>
        /// <returns></returns>
        bool GetHasFixedEndTime();

        bool GetShowUntilEndForLanguage(ILanguage language);

        BoolState GetGroupShowUntilEndForLanguage(ILanguage language);

        bool GetAlwaysShowForLanguage(ILanguage language);

        void ResetToSourceForLanguage(ILanguage language);

        void SetStartTime(int value, bool notify = true);

        /// <summary>
        /// The group setters take only a value, with no notify flag, unlike SetStartTime and
        /// SetDuration.
        /// </summary>
        void SetGroupStartTime(int time);

        void SetGroupDuration(int time);

        void SetGroupShowUntilEnd(bool show);

        void Invalidate();
    }
}
