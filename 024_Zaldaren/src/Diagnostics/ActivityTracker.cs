/*
 * Builds one activity wrapper per diagnostic area and exposes each one through a read-only
 * property, so callers reach, say, BitmapWrapper.DeepCopy through a single tracker object. Each
 * wrapper is bound at construction to the event source for its own area.
 */
namespace Zaldaren.Diagnostics
{
    internal sealed class ActivityTracker : IActivityTracker
    {
        public IBitmapPrimitiveActivities BitmapPrimitive { get; }
        public IPublishDialogActivities PublishDialog { get; }
        public IPlayerSettingsDialogActivities PlayerSettingsDialog { get; }
        public IQuestionControlActivities QuestionControl { get; }
        public IStageActivities Stage { get; }
        public ISlideLayersActivities SlideLayers { get; }
        public ITriggersActivities Triggers { get; }
        public ITimelineActivities Timeline { get; }
        public IBitmapWrapperActivities BitmapWrapper { get; }
        public IProjectOpsActivities ProjectOps { get; }
        public IObjectClonerActivities ObjectCloner { get; }

        /// <summary>
        /// Reads each of the eleven properties of eventSources exactly once. With the lazily built
        /// EventSources, this creates every event source here, and the wrappers keep those
        /// instances for the tracker's lifetime.
        /// </summary>
        public ActivityTracker(IEventSources eventSources)
        {
            BitmapPrimitive = new BitmapPrimitiveActivities(eventSources.BitmapPrimitive);
            PublishDialog = new PublishDialogActivities(eventSources.PublishDialog);
            PlayerSettingsDialog = new PlayerSettingsDialogActivities(eventSources.PlayerSettingsDialog);
            QuestionControl = new QuestionControlActivities(eventSources.QuestionControl);
            Stage = new StageActivities(eventSources.Stage);
            SlideLayers = new SlideLayersActivities(eventSources.SlideLayers);
            Triggers = new TriggersActivities(eventSources.Triggers);
            Timeline = new TimelineActivities(eventSources.Timeline);
            BitmapWrapper = new BitmapWrapperActivities(eventSources.BitmapWrapper);
            ProjectOps = new ProjectOpsActivities(eventSources.ProjectOps);
            ObjectCloner = new ObjectClonerActivities(eventSources.ObjectCloner);
        }
    }
}
