using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.Presenter;
using Zaldaren.Timeline.View;

namespace Zaldaren.Design.Timeline.Presenter;

/// <summary>
/// The timeline presenter of the design part's slide view (<see cref="SlideView.Timeline"/>): the
/// timeline view, its service and its tab strip. The program's slide view creates it, or its own
/// kind of it.
/// </summary>
public class TimelinePresenter : TimelinePresenterBase
{
    public TimelinePresenter(Zaldaren.Timeline.View.Timeline view, ITimelineService service, TimelineTabControl tabControl)
        : base(view, service, tabControl)
    {
    }
}
