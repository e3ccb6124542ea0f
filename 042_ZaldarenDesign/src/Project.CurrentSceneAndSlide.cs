namespace Zaldaren.Design
{
    /// <summary>
    /// The project's current scene and slide handed on to the program's current state (whose
    /// change raises the current-scene and current-slide notifications), and its timeline time.
    /// </summary>
    public abstract partial class Project
    {
        /// <summary>Whether the project's LMS publish keeps the older tracking detection; saved only when set.</summary>
        public bool UseLegacyLmsTrackingDetection { get; set; }

        private void NotifyCurrentSceneChanged(IScene scene) => ProjectProvider.CurrentScene = scene;

        private void NotifyCurrentSlideChanged(ISlide slide) => ProjectProvider.CurrentSlide = slide;

        protected virtual void OnTimelineTimeChanged(Zaldaren.Timeline.Events.ScrubbingEventArgs e)
        {
            (Events[EventTimelineTimeChanged] as Zaldaren.Timeline.Events.ScrubbingEvent)?.Invoke(this, e);
        }
    }
}
