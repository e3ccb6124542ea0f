/*
 * Disposable holder of 15 named event sources, one per area such as the stage, timeline, triggers,
 * publish dialog and project file, so instrumentation reaches each of them through one object.
 */
using System;

namespace Zaldaren.Diagnostics.Instrumentation
{
    public interface IEventSources : IDisposable
    {
        /// <summary>
        /// Each property returns a concrete event source class, not an interface.
        /// </summary>
        AccessibilityCheckerEventSource AccessibilityChecker { get; }
        BatchOperationEventSource BatchOperation { get; }
        BitmapPrimitiveEventSource BitmapPrimitive { get; }
        BitmapWrapperEventSource BitmapWrapper { get; }
        ObjectClonerEventSource ObjectCloner { get; }
        PlayerSettingsDialogEventSource PlayerSettingsDialog { get; }
        PreloaderEventSource Preloader { get; }
        ProjectFileEventSource ProjectFile { get; }
        ProjectOpsEventSource ProjectOps { get; }
        PublishDialogEventSource PublishDialog { get; }
        QuestionControlEventSource QuestionControl { get; }
        SlideLayersEventSource SlideLayers { get; }
        StageEventSource Stage { get; }
        TimelineEventSource Timeline { get; }
        TriggersEventSource Triggers { get; }
    }
}
