/*
 * Connects a timeline view to a timeline service. Its constructor subscribes to view events, which
 * are re-raised as the presenter's own events or turned into service calls, and to the service's
 * time manager change events. A playhead drag first stops playback and raises ScrubbingStart,
 * later moves raise Scrubbing at most once per 100 ms, and release raises ScrubbingEnd, or
 * TimeChanged after a click that did not scrub. When the time manager changes, its time is copied
 * into the service, shape focus moves, the change is re-raised and the table scrolls to the
 * playhead. Disposal unhooks the service events and disposes the view.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Model;
using Zaldaren.Timeline.Events;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.View;

namespace Zaldaren.Timeline.Presenter;

public class TimelinePresenterBase : DisposableBase
{
	private readonly ITimelineService service;
	protected View.Timeline view;
	// as scrubbing events can get called many times we really don't need to do more than about 
	// 10 updates per second for this scenario
	private DateTime lastScrubTime = DateTime.Now;

	/// <summary>
	/// Events are hooked at once, so view and service must be non-null when the presenter is built.
	/// </summary>
	public TimelinePresenterBase(View.Timeline view, ITimelineService service, TimelineTabControl tabControl)
	{
		TabControl = tabControl;
		this.view = view;
		this.service = service;

		HookupViewEvents();
		HookupServiceEvents();
	}

	/// <summary>
	/// The tab control is the outermost control when present; otherwise the view itself.
	/// </summary>
	public Control RootTimelineControl => TabControl == null ? (Control)View : TabControl;

	public TimelineTabControl TabControl { get; set; }

	public ITimeManagerController TimeManagerController
	{
		set => service.TimeManagerController = value;
		get => service.TimeManagerController;
	}

	public ITimelineService Service => service;

	public View.Timeline View => view;

	public DockStyle Dock
	{
		set => view.Dock = value;
		get => view.Dock;
	}

	public bool IsFocused => View.IsFocused;

	public void StartPlayback() => Service.StartPlayback();

	/// <summary>Stops the playback (the view's play button shows paused again).</summary>
	public void StopPlayback()
	{
		Service.StopPlayback();
		View.StopPlayback();
	}

	/// <summary>
	/// Unlike StopPlayback, only the play button is reset on the view.
	/// </summary>
	public void PausePlayback()
	{
		Service.StopPlayback();
		View.PlayButton.PausePlayback();

		// put this here so that if the user clicks play when the timeline has finished playback
		// that it starts over again
		if (Service.TimeManager != null && Service.CurrentTime == Service.TimeManager.TotalDuration)
		{
			Service.SetCurrentTime(0, false);
		}
	}

	/// <summary>
	/// Like BeginUpdate, but calls OnPaint for caller to draw, then EndUpdate upon its return.
	/// </summary>
	/// <param name="state"></param>
	/// <returns></returns>
	public IDisposable BeginVisualUpdate(object state)
	{
		return View.TimelineTable.BeginVisualUpdate(state);
	}

	/// <summary>
	/// Clears the update flag and gives caller chance to update state before calling OnPaint.
	/// </summary>
	public void EndVisualUpdate(object state)
	{
		View.TimelineTable.EndVisualUpdate(state);
	}

	/// <summary>
	/// Nothing is done when called off the UI thread; the call is dropped, not marshalled.
	/// </summary>
	public void Refresh()
	{
		if (!view.InvokeRequired)
		{
			view.Refresh();
		}
	}

	public void Invalidate(bool invalidateChildren)
	{
		view.Invalidate(invalidateChildren);
	}

	public virtual event EventHandler TimelineUndock;

	internal void NotifyTimelineUndock()
	{
		OnTimelineUndock(new EventArgs());
	}

	protected virtual void OnTimelineUndock(EventArgs e)
	{
		TimelineUndock?.Invoke(this, e);
	}

	public virtual event PlaybackEventHandler PlaybackChanged;

	internal void NotifyPlaybackChanged(bool play)
	{
		OnPlaybackChanged(new PlaybackEventArgs(play));
	}

	protected virtual void OnPlaybackChanged(PlaybackEventArgs e)
	{
		PlaybackChanged?.Invoke(this, e);
	}

	public event EventHandler TimeVisibilityChanged;

	internal void NotifyTimeVisibilityChanged()
	{
		OnTimeVisibilityChanged(EventArgs.Empty);
	}

	protected virtual void OnTimeVisibilityChanged(EventArgs e)
	{
		TimeVisibilityChanged?.Invoke(this, e);
	}

	public event EventHandler AnimationSelected;

	internal void NotifyAnimationSelected()
	{
		OnAnimationSelected(EventArgs.Empty);
	}

	private void OnAnimationSelected(EventArgs e)
	{
		// The local copy keeps the null check and the call on the same delegate.
		var handler = AnimationSelected;
		handler?.Invoke(this, e);
	}

	public virtual event ScrubbingEvent ScrubbingStart;
	public virtual event ScrubbingEvent Scrubbing;
	public virtual event ScrubbingEvent ScrubbingEnd;
	public virtual event ScrubbingEvent TimeChanged;

	internal void NotifyStartScrubbing(int milliseconds)
	{
		OnStartScrubbing(new ScrubbingEventArgs(milliseconds));
	}

	protected virtual void OnStartScrubbing(ScrubbingEventArgs e)
	{
		ScrubbingStart?.Invoke(this, e);
	}

	internal void NotifyScrubbing(int milliseconds)
	{
		OnScrubbing(new ScrubbingEventArgs(milliseconds));
	}

	/// <summary>
	/// Events that arrive within 100 ms of the last raised one are dropped, not queued. Example:
	/// calls at 40 ms and 130 ms after a raise fire only the second. lastScrubTime starts at
	/// construction, so calls in the first 100 ms are dropped too.
	/// </summary>
	protected virtual void OnScrubbing(ScrubbingEventArgs e)
	{
		if ((DateTime.Now - lastScrubTime).TotalMilliseconds > 100)
		{
			Scrubbing?.Invoke(this, e);

			lastScrubTime = DateTime.Now;
		}
	}

	internal void NotifyEndScrubbing(int milliseconds)
	{
		OnEndScrubbing(new ScrubbingEventArgs(milliseconds));
	}

	protected virtual void OnEndScrubbing(ScrubbingEventArgs e)
	{
		ScrubbingEnd?.Invoke(this, e);
	}

	/// <summary>
	/// With no TimeChanged subscribers the call stops here, so PlaybackChanged(false) is not raised
	/// either.
	/// </summary>
	internal protected virtual void NotifyTimeChanged(int milliseconds)
	{
		if (TimeChanged != null)
		{
			OnTimeChanged(new ScrubbingEventArgs(milliseconds));
		}
	}

	protected virtual void OnTimeChanged(ScrubbingEventArgs e)
	{
		// Playback is reported stopped before time-changed subscribers run.
		NotifyPlaybackChanged(false);
		TimeChanged?.Invoke(this, e);
	}

	private void HookupServiceEvents()
	{
		service.TimeManagerChanging += Service_TimeManagerChanging;
		service.TimeManagerChanged += Service_TimeManagerChanged;
	}

	private void HookupViewEvents()
	{
		View.BlankRegionSelected += View_BlankRegionSelected;
		View.TimelineCuePointMoved += View_TimelineCuePointMoved;
		View.MinTimeChanged += View_MinTimeChanged;
		View.PlayheadMoving += View_PlayheadMoving;
		View.PlayheadMoved += View_PlayheadMoved;
		View.CachedMinTimeChanging += View_CachedMinTimeChanging;
		View.Closing += Timeline_Closing;
		View.PlaybackChanged += View_PlaybackChanged;
		View.PlaybackStopped += View_PlaybackStopped;
		View.TimelineUndock += View_TimelineUndock;
		View.TimeVisibilityChanged += View_TimeVisibilityChanged;
		View.AnimationSelected += View_AnimationSelected;
	}

	private void View_AnimationSelected(object sender, EventArgs e)
	{
		NotifyAnimationSelected();
	}

	private void View_TimeVisibilityChanged(object sender, EventArgs e)
	{
		NotifyTimeVisibilityChanged();
	}

	private void View_TimelineUndock(object sender, EventArgs e)
	{
		NotifyTimelineUndock();
	}

	private void View_PlaybackStopped(object sender, EventArgs e)
	{
		NotifyPlaybackChanged(false);
		OnPlaybackStopped();
	}

	protected virtual void OnPlaybackStopped()
	{
		// Rewinds to the selection start, or to 0 without a selection; this needs a non-null
		// TimeManager.
		Service.CurrentTime = Service.TimeManager.HasSelection ? Service.TimeManager.SelectionStart : 0;
		View.TimelineTable.ScrollToPlayhead();
	}

	private void View_PlaybackChanged(object sender, PlaybackEventArgs e)
	{
		NotifyPlaybackChanged(e.Play);
	}

	private void View_TimelineCuePointMoved(object sender, TimelineDragEventArgs e)
	{
		// Calculate new time based on current zoom level
		var cuePoint = service.PixelToTime(e.X);

		var cuePointForTime = service.TimeManager.TimelineCuePoints.Find(item => item.PaintTime == cuePoint);
		if (cuePointForTime == null && cuePoint >= 0 && cuePoint <= service.TimeManager.TotalDuration)
		{
			// e.Index selects the dragged point; the same point is then changed through its
			// PaintTime.
			service.TimeManager.TimelineCuePoints.AsReadOnly()[e.Index].PaintTime = cuePoint;
		}
	}

	private void View_BlankRegionSelected(object sender, BlankSelectorEventArgs e)
	{
		service.BlankSelectorLocation = e.Location;
		service.BlankSelectorVisible = true;
	}

	private void View_MinTimeChanged(object sender, TimeEventArgs e)
	{
	}

	/// <summary>
	/// e.X is passed to SetCurrentTime as it is. Only a move that really changes the time counts:
	/// the first one stops playback and raises ScrubbingStart before InScrubbing is set, and later
	/// ones raise Scrubbing.
	/// </summary>
	private void View_PlayheadMoving(object sender, TimelineDragEventArgs e)
	{
		var oldTime = service.CurrentTime;
		service.SetCurrentTime(e.X, false);
		if (oldTime != service.CurrentTime)
		{
			if (!service.InScrubbing)
			{
				service.StopPlayback();
				NotifyStartScrubbing(service.CurrentTime);
				service.InScrubbing = true;
			}
			else
			{
				NotifyScrubbing(service.CurrentTime);
			}
		}
	}

	private void View_PlayheadMoved(object sender, EventArgs e)
	{
		// The service time is committed to the time manager on release, before the scrub state is
		// checked.
		service.TimeManager.CurrentTime = service.CurrentTime;

		if (service.InScrubbing)
		{
			service.InScrubbing = false;
			NotifyEndScrubbing(service.CurrentTime);
		}
		else
		{
			// A release without scrubbing is treated as a click that sets the time, so playback is
			// stopped before TimeChanged.
			service.StopPlayback();
			NotifyTimeChanged(service.CurrentTime);
		}
	}

	private void View_CachedMinTimeChanging(object sender, TimeEventArgs e)
	{
		service.CachedMinTime = e.Seconds;
	}

	public virtual event TimeManagerChangedHandler TimeManagerChanged;

	private void NotifyTimeManagerChanged(ITimeManager timeManager, TimeManagerChangeReason reason)
	{
		TimeManagerChanged?.Invoke(this, new TimeManagerChangedEventArgs(timeManager, reason));
	}

	private void Service_TimeManagerChanging(object sender, TimeManagerChangedEventArgs e)
	{
		// The outgoing manager named in the event loses focus before the switch completes.
		if (e.TimeManager is IShapeManager loseFocusShape)
		{
			loseFocusShape.LostFocus(loseFocusShape);
		}
	}

	private void Service_TimeManagerChanged(object sender, TimeManagerChangedEventArgs e)
	{
		OnTimeManagerChanged(e);
	}

	protected virtual void OnTimeManagerChanged(TimeManagerChangedEventArgs e)
	{
		// A null manager keeps the service's current time.
		if (e.TimeManager != null)
		{
			service.CurrentTime = e.TimeManager.CurrentTime;
		}

		if (e.TimeManager is IShapeManager gotFocusShape)
		{
			gotFocusShape.GotFocus(gotFocusShape);
		}

		// Subscribers see the change only after time and focus are updated, and the table scrolls
		// afterwards.
		NotifyTimeManagerChanged(e.TimeManager, e.Reason);
		View.TimelineTable.ScrollToPlayhead();
	}

	protected override void DisposeManagedResources()
	{
		// View events are not unhooked here; the view is disposed and dropped instead.
		service.TimeManagerChanging -= Service_TimeManagerChanging;
		service.TimeManagerChanged -= Service_TimeManagerChanged;
		if (view != null)
		{
			view.Dispose();
			view = null;
		}
	}

	protected override void DisposeUnmanagedResources()
	{
	}

	public virtual event EventHandler Closing;

	internal void NotifyClosing()
	{
		OnClosing(new EventArgs());
	}

	protected virtual void OnClosing(EventArgs e)
	{
		Closing?.Invoke(this, e);
	}

	private void Timeline_Closing(object sender, EventArgs e)
	{
		NotifyClosing();
	}

	public void UpdateShapeTypeName()
	{
		// Starts name editing in the timeline table.
		View.TimelineTable.EditName();
	}
}
