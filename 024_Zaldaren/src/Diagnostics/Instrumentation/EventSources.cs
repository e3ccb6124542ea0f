/*
 * Creates one instance of each instrumentation event source when the holder is constructed and
 * exposes them through get-only properties, so every consumer shares the same sources. Dispose
 * disposes them in declaration order.
 */
namespace Zaldaren.Diagnostics.Instrumentation
{
    internal sealed class EventSources : IEventSources
    {
        /// <summary>
        /// These initializers run during construction, so each source exists for the holder's whole
        /// lifetime and is never replaced.
        /// </summary>
        public AccessibilityCheckerEventSource AccessibilityChecker { get ; } =
            new AccessibilityCheckerEventSource();
        public BatchOperationEventSource BatchOperation { get; } =
            new BatchOperationEventSource();
        public BitmapPrimitiveEventSource BitmapPrimitive { get ; } =
            new BitmapPrimitiveEventSource();
        public BitmapWrapperEventSource BitmapWrapper { get; } =
            new BitmapWrapperEventSource();
        public ObjectClonerEventSource ObjectCloner { get; } =
            new ObjectClonerEventSource();
        public PlayerSettingsDialogEventSource PlayerSettingsDialog { get; } =
            new PlayerSettingsDialogEventSource();
        public PreloaderEventSource Preloader { get; } =
            new PreloaderEventSource();
        public ProjectFileEventSource ProjectFile { get; } =
            new ProjectFileEventSource();
        public ProjectOpsEventSource ProjectOps { get; } =
            new ProjectOpsEventSource();
        public PublishDialogEventSource PublishDialog { get; } =
            new PublishDialogEventSource();
        public QuestionControlEventSource QuestionControl { get; } =
            new QuestionControlEventSource();
        public SlideLayersEventSource SlideLayers { get; } =
            new SlideLayersEventSource();
        public StageEventSource Stage { get; } =
            new StageEventSource();
        public TimelineEventSource Timeline { get; } =
            new TimelineEventSource();
        public TriggersEventSource Triggers { get; } = new TriggersEventSource();

        /// <summary>
        /// Disposing an EventSource unregisters it from event tracing. A source added above needs a
        /// matching line here to be released.
        /// </summary>
        public void Dispose()
        {
            AccessibilityChecker?.Dispose();
            BatchOperation?.Dispose();
            BitmapPrimitive?.Dispose();
            BitmapWrapper?.Dispose();
            ObjectCloner?.Dispose();
            PlayerSettingsDialog?.Dispose();
            Preloader?.Dispose();
            ProjectFile?.Dispose();
            ProjectOps?.Dispose();
            PublishDialog?.Dispose();
            QuestionControl?.Dispose();
            SlideLayers?.Dispose();
            Stage?.Dispose();
            Timeline?.Dispose();
            Triggers?.Dispose();
        }
    }
}
