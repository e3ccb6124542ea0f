/*
 * Bundles one event source per traced area, matching the areas in IActivityTracker; the bundle is
 * IDisposable, and each source it exposes is IDisposable as well.
 */
using System;

namespace Zaldaren.Diagnostics;

public interface IEventSources: IDisposable
{
    IPublishDialogEventSource PublishDialog { get; }
    IPlayerSettingsDialogEventSource PlayerSettingsDialog { get; }
    IQuestionControlEventSource QuestionControl { get; }
    IStageEventSource Stage { get; }
    ISlideLayersEventSource SlideLayers { get; }
    ITriggersEventSource Triggers { get; }
    ITimelineEventSource Timeline { get; }
    IBitmapPrimitiveEventSource BitmapPrimitive { get; }
    IBitmapWrapperEventSource BitmapWrapper { get; }
    IProjectOpsEventSource ProjectOps { get; }
    IObjectClonerEventSource ObjectCloner { get; }
}
