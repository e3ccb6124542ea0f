/*
 * Entry point for activity tracing: each property returns one area's factory of IActivity scopes,
 * covering the same areas as the event sources grouped in IEventSources.
 */
namespace Zaldaren.Diagnostics;

public interface IActivityTracker
{
    IBitmapPrimitiveActivities BitmapPrimitive { get; }
    IPublishDialogActivities PublishDialog { get; }
    IPlayerSettingsDialogActivities PlayerSettingsDialog { get; }
    IQuestionControlActivities QuestionControl { get; }
    IStageActivities Stage { get; }
    ISlideLayersActivities SlideLayers { get; }
    ITriggersActivities Triggers { get; }
    ITimelineActivities Timeline { get; }
    IBitmapWrapperActivities BitmapWrapper { get; }
    IProjectOpsActivities ProjectOps { get; }
    IObjectClonerActivities ObjectCloner { get; }
}
