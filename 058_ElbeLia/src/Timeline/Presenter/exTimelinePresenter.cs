/*
 * Adds storyline editing commands to the timeline presenter: splitting video, inserting a pause at
 * the current time and removing a time range. Each command casts the service's time manager to
 * IStorylineTimeManager, which throws InvalidCastException if the manager does not implement it.
 */
using System.Windows.Forms;

using Zaldaren.Design;
using Zaldaren.Design.Timeline.Presenter;
using ElbeLia.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.View;

namespace ElbeLia.Timeline.Presenter
{
    public sealed class exTimelinePresenter : TimelinePresenter
    {
        public exTimelinePresenter(Zaldaren.Timeline.View.Timeline view,
            ITimelineService service, TimelineTabControl tabControl)
            : base(view, service, tabControl)
        {
        }

        public void SplitVideo()
        {
            ((IStorylineTimeManager)Service.TimeManager).SplitVideo(Service);
            // Invalidate(true) also marks child controls dirty; the repaint happens on the next
            // paint cycle.
            View.Invalidate(true);
        }

        public void InsertPauseFrame(float duration)
        {
            ((IStorylineTimeManager)Service.TimeManager).InsertPause(Service.CurrentTime, duration);
            // Refresh repaints at once, so the inserted pause shows before the method returns.
            View.Refresh();
        }

        /// <summary>
        /// Unlike the other two commands, this one leaves any redraw to the caller.
        /// </summary>
        public void RemoveTime(float startTime, float endTime)
        {
            ((IStorylineTimeManager)Service.TimeManager).RemoveTime(startTime, endTime);
        }
    }
}
