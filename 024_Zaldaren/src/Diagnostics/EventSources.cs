/*
 * Holds one event source per diagnostic area; each is created only on first access to its property
 * and then shared by every later caller. Dispose releases just the sources that were actually
 * created, so an untouched area never builds a source merely to tear it down.
 */
using System;

namespace Zaldaren.Diagnostics
{
    internal sealed class EventSources : IEventSources
    {
        /// <summary>
        /// A Lazy built from a factory alone uses its thread-safe default, so two threads reading
        /// the same property at once still get one shared instance.
        /// </summary>
        private readonly Lazy<IPublishDialogEventSource> publishDialog = new Lazy<IPublishDialogEventSource>(() => new PublishDialogEventSource());
        private readonly Lazy<IPlayerSettingsDialogEventSource> playerSettingsDialog = new Lazy<IPlayerSettingsDialogEventSource>(() => new PlayerSettingsDialogEventSource());
        private readonly Lazy<IQuestionControlEventSource> questionControl = new Lazy<IQuestionControlEventSource>(() => new QuestionControlEventSource());
        private readonly Lazy<IStageEventSource> stage = new Lazy<IStageEventSource>(() => new StageEventSource());
        private readonly Lazy<ISlideLayersEventSource> slideLayers = new Lazy<ISlideLayersEventSource>(() => new SlideLayersEventSource());
        private readonly Lazy<ITriggersEventSource> triggers = new Lazy<ITriggersEventSource>(() => new TriggersEventSource());
        private readonly Lazy<ITimelineEventSource> timeline = new Lazy<ITimelineEventSource>(() => new TimelineEventSource());
        private readonly Lazy<IBitmapPrimitiveEventSource> bitmapPrimitive = new Lazy<IBitmapPrimitiveEventSource>(() => new BitmapPrimitiveEventSource());
        private readonly Lazy<IBitmapWrapperEventSource> bitmapWrapper = new Lazy<IBitmapWrapperEventSource>(() => new BitmapWrapperEventSource());
        private readonly Lazy<IProjectOpsEventSource> projectOps = new Lazy<IProjectOpsEventSource>(() => new ProjectOpsEventSource());
        private readonly Lazy<IObjectClonerEventSource> objectCloner = new Lazy<IObjectClonerEventSource>(() => new ObjectClonerEventSource());

        /// <summary>
        /// Each property returns the same instance on every read, including after Dispose, when
        /// that instance is already disposed. A source first read after Dispose is created fresh.
        /// </summary>
        public IPublishDialogEventSource PublishDialog => publishDialog.Value;
        public IPlayerSettingsDialogEventSource PlayerSettingsDialog => playerSettingsDialog.Value;
        public IQuestionControlEventSource QuestionControl => questionControl.Value;
        public IStageEventSource Stage => stage.Value;
        public ISlideLayersEventSource SlideLayers => slideLayers.Value;
        public ITriggersEventSource Triggers => triggers.Value;
        public ITimelineEventSource Timeline => timeline.Value;
        public IBitmapPrimitiveEventSource BitmapPrimitive => bitmapPrimitive.Value;
        public IBitmapWrapperEventSource BitmapWrapper => bitmapWrapper.Value;
        public IProjectOpsEventSource ProjectOps => projectOps.Value;
        public IObjectClonerEventSource ObjectCloner => objectCloner.Value;

        /// <summary>
        /// Covers all eleven fields in declaration order. A second call disposes the created
        /// sources again, leaving each source's own Dispose to handle that.
        /// </summary>
        public void Dispose()
        {
            DisposeLazy(publishDialog);
            DisposeLazy(playerSettingsDialog);
            DisposeLazy(questionControl);
            DisposeLazy(stage);
            DisposeLazy(slideLayers);
            DisposeLazy(triggers);
            DisposeLazy(timeline);
            DisposeLazy(bitmapPrimitive);
            DisposeLazy(bitmapWrapper);
            DisposeLazy(projectOps);
            DisposeLazy(objectCloner);
        }

        /// <summary>
        /// The IDisposable constraint means every interface passed here extends IDisposable.
        /// IsValueCreated is checked first because reading Value would otherwise build the source.
        /// </summary>
        private static void DisposeLazy<T>(Lazy<T> lazy) where T : IDisposable
        {
            if (lazy.IsValueCreated)
                lazy.Value.Dispose();
        }
    }
}
