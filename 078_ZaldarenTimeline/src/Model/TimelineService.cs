/*
 * Holds the shared view state of a timeline control, such as zoom, interval type, panel width,
 * playhead time, selection rectangle and drag flags, and converts between times and pixel
 * positions. Property changes go out through one PropertyChanged event that the constructor
 * switches off, so listeners hear nothing until ResumeUpdate is called. Assigning
 * TimeManagerController subscribes to the controller's selection changes and routes each selected
 * manager through SetTimeManager. SetTimeManager raises TimeManagerChanging before the swap,
 * rewires the TotalDurationChanged handler, and raises TimeManagerChanged after it. TimeChanged
 * and both time-manager events bypass the suspend flag. Pixel positions are offset by PanelWidth,
 * the panel drawn to the left of the tracks.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Zaldaren.Timeline.Events;
using Zaldaren.Timeline.Interfaces.Model;

namespace Zaldaren.Timeline.Model
{
	using System.Drawing;

	public sealed class TimelineService : ITimelineService, INotifyTimelinePropertyChanged
	{
		private bool previewEnabled= true;
		/// <summary>
		/// Gates only PropertyChanged, through OnPropertyChanged. It starts false and the
		/// constructor calls SuspendUpdate as well.
		/// </summary>
		private bool canRaiseEvents;

		public TimelineService()
		{
            // Both minimum times start at the interval of the initial QuarterSeconds type and do
            // not track later IntervalType changes.
            this.layerrectmintime = Interval;
            this.cachemintime = Interval;

			// Keeps property setters quiet during setup until a caller runs ResumeUpdate.
			this.SuspendUpdate();
		}

		public void SuspendUpdate()
		{
			this.canRaiseEvents = false;
		}

		public bool PreviewEnabled
		{
			get { return this.previewEnabled; }
			set
			{
				this.previewEnabled = value;
				// Raises a notification even when the value is unchanged.
				this.NotifyPropertyChanged("PreviewEnabled");
			}
		}

		/// <summary>
		/// The flag must be set before raising "Reload", otherwise OnPropertyChanged would drop
		/// that notification.
		/// </summary>
		public void ResumeUpdate(bool reload)
		{
			this.canRaiseEvents = true;

			if(reload)
			{
                this.NotifyPropertyChanged("Reload");
			}
		}

		public bool CanRaiseEvents
		{
			get
			{
				return this.canRaiseEvents;
			}
		}

		// Events ///////////////////////////////////////
		#region Events
		public event TimelinePropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// The context object reaches listeners through the event args; GroupingChanged uses it to
		/// pass the affected ITime.
		/// </summary>
		internal void NotifyPropertyChanged(string property, object context)
		{
			this.OnPropertyChanged(new TimelinePropertyChangedEventArgs(property, context));
		}

		internal void NotifyPropertyChanged(string property)
		{
			this.OnPropertyChanged(new TimelinePropertyChangedEventArgs(property, null));
		}

		private void OnPropertyChanged(TimelinePropertyChangedEventArgs e)
		{
			// While suspended the notification is discarded, not queued, so changes made then are
			// never reported.
			if(this.CanRaiseEvents && this.PropertyChanged != null)
			{
				this.PropertyChanged(this, e);
			}
		}


		public event ScrubbingEvent TimeChanged;
		/// <summary>
		/// Raised whether or not updates are suspended.
		/// </summary>
		internal void NotifyTimeChanged(int seconds)
		{
			this.OnTimeChanged(new ScrubbingEventArgs(seconds));
		}
		private void OnTimeChanged(ScrubbingEventArgs e)
		{
			if(this.TimeChanged != null)
			{
				this.TimeChanged(this, e);
			}
		}

		public event TimeManagerChangedHandler TimeManagerChanged;
		internal void NotifyTimeManagerChanged(Interfaces.Model.ITimeManager controller, Interfaces.Model.TimeManagerChangeReason reason)
		{
			this.OnTimeManagerChanged(new TimeManagerChangedEventArgs(controller, reason));
		}

		private void OnTimeManagerChanged(TimeManagerChangedEventArgs e)
		{
			if (this.TimeManagerChanged != null)
			{
				this.TimeManagerChanged(this, e);
			}
		}

        /// <summary>
        /// Raised before the swap and carries the outgoing manager, which may be null.
        /// </summary>
        public event TimeManagerChangedHandler TimeManagerChanging;
	    internal void NotifyTimeManagerChanging(ITimeManager timeManager, TimeManagerChangeReason reason)
        {
	        this.OnTimeManagerChanging(new TimeManagerChangedEventArgs(timeManager, reason));
	    }

        private void OnTimeManagerChanging(TimeManagerChangedEventArgs e)
		{
            if (this.TimeManagerChanging != null)
            {
                this.TimeManagerChanging(this, e);
            }
		}
		#endregion

		// Timeline //////////////////////////
		#region Timeline

		private ITimeManagerController timeManagerController;
		public ITimeManagerController TimeManagerController
		{
			get
			{
				return this.timeManagerController;
			}
			set
			{
				// Reassigning the same controller does nothing. The old handler is removed first
				// so the previous controller can no longer drive this service.
				if (this.timeManagerController != value)
				{
					if (this.timeManagerController != null)
					{
						this.timeManagerController.SelectedTimeManagerChanged -= this.timeManagerController_SelectedTimeManagerChanged;
					}

					this.timeManagerController = value;

					if (this.timeManagerController != null)
					{
						// Adopts the controller's current selection before subscribing, with
						// ControllerChanged as the reason.
						this.SetTimeManager(this.timeManagerController.SelectedTimeManager, TimeManagerChangeReason.ControllerChanged);
						this.timeManagerController.SelectedTimeManagerChanged += this.timeManagerController_SelectedTimeManagerChanged;
					}
					else
					{
						// Clearing the controller also clears the time manager and raises both
						// change events with a null manager.
						this.SetTimeManager(null, TimeManagerChangeReason.ControllerChanged);
					}
				}
			}
		}

		private void timeManagerController_SelectedTimeManagerChanged(object sender, ITimeManager timemanager, TimeManagerChangeReason reason)
		{
			this.SetTimeManager(timemanager, reason);
		}

		private ITimeManager timemanager;
		public ITimeManager TimeManager
		{
			get
			{
				return this.timemanager;
			}
		}

		private void SetTimeManager(ITimeManager value, TimeManagerChangeReason reason)
        {
	        // Compares by reference, so reselecting the same instance raises no events.
	        if(!ReferenceEquals(this.timemanager, value))
            {

				this.NotifyTimeManagerChanging(this.timemanager, reason);

                if (this.timemanager != null)
                {
                    this.timemanager.TotalDurationChanged -= this.timemanager_TotalDurationChanged;
                }

	            this.timemanager = value;

                if(this.timemanager != null)
                {
                    ((ITimeManagerCollectionItem)this.timemanager).MakeTimeManagerDirty();
                    // With a null manager this branch is skipped, so PaintedEndTime keeps its
                    // previous value.
                    this.PaintedEndTime = this.timemanager.TotalDuration;
                    this.timemanager.TotalDurationChanged += this.timemanager_TotalDurationChanged;
                }

                this.ResetLongestDurationCache();
                this.NotifyTimeManagerChanged(this.timemanager, reason);
            }
		}

		/// <summary>
		/// A shorter duration pulls the playhead back; the CurrentTime setter clamps it and raises
		/// "Playhead" before "MinTime" is raised here.
		/// </summary>
		private void timemanager_TotalDurationChanged(object sender, EventArgs e)
		{
			ITimeManager tm = (ITimeManager)sender;
			if(this.CurrentTime > tm.TotalDuration)
			{
				this.CurrentTime = tm.TotalDuration;
			}

			PaintedEndTime = tm.TotalDuration;
            this.NotifyPropertyChanged("MinTime");
		}

		private int _paintedEndTime;
		public int PaintedEndTime
		{
			get
			{
				return this._paintedEndTime;
			}
			set
			{
				this._paintedEndTime = value;
			}
		}

		public int PaintedEndTimePixels(Point scrollOffset)
		{
			// Example: PanelWidth 225, TimeToPixel(PaintedEndTime) 300 and scroll X -50 give 475.
			return this.PanelWidth + this.TimeToPixel(this.PaintedEndTime) + scrollOffset.X;
		}

		private bool onlyShowObjectsAtPlayhead = false;
		public bool OnlyShowObjectsAtPlayhead
		{
			get { return this.onlyShowObjectsAtPlayhead; }
			set
			{
				// Returning early keeps a repeated assignment from raising a notification.
				if(this.onlyShowObjectsAtPlayhead == value)
				{
					return;
				}

				this.onlyShowObjectsAtPlayhead = value;
				this.NotifyPropertyChanged(TimelineService.OnlyShowObjectsAtPlayheadProperty);
			}
		}

		public bool Debugging { get; set; }
		public void ToggleDebug()
		{
			this.Debugging = !this.Debugging;
		}

		public bool IgnoreMouse { get; set; }

		public int MarginScrollPadding
		{
			get
			{
				return 100;
			}
		}

		public const string OnlyShowObjectsAtPlayheadProperty = "OnlyShowObjectsAtPlayhead";

		#endregion

		private const int rulerheight = 27;
		public int RulerHeight
		{
			get
			{
				return TimelineService.rulerheight;
			}
		}

		private const int markerheight = 10;
		public int MarkerHeight
		{
			get
			{
				return TimelineService.markerheight;
			}
		}

		public int HeaderHeight
		{
			get
			{
				return this.RulerHeight;
			}
		}


		/// <summary>
		/// Types not listed in the switch fall back to 4, the same as QuarterSeconds.
		/// </summary>
		public int IntervalsPerUnit
		{
			get
			{
				switch (this.IntervalType)
				{
					case TimelineIntervalType.Eighths:
						return 8;
					case TimelineIntervalType.QuarterSeconds:
						return 4;
					case TimelineIntervalType.HalfSeconds:
						return 2;
					case TimelineIntervalType.Seconds:
						return 1;
					case TimelineIntervalType.TenSeconds:
						return 1;
                    case TimelineIntervalType.ThirtySeconds:
                        return 1;
					case TimelineIntervalType.Minutes:
						return 1;
					case TimelineIntervalType.Hours:
						return 1;
					default:
						return 4;
				}
			}
		}

		private TimelineIntervalType intervalType = TimelineIntervalType.QuarterSeconds;
		public TimelineIntervalType IntervalType
		{
			get
			{
				return this.intervalType;
			}
			set
			{
				this.intervalType = value;
			}
		}

		public int SmallInterval
		{
			get
			{
				// Truncates a tenth of Interval, so an Interval of 25 gives 2.
				return (int)(this.Interval / 10f);
			}
		}

		public int Interval
		{
			get
			{
				// The enum member's numeric value is used directly; TimeToPixel divides a time by
				// it, so it acts as the time covered by one cell.
				return (int)this.IntervalType;
			}
		}

		private int cellwidth = 12;
		public int CellWidth
		{
			get
			{
				// Eighths halves the reported width, so a stored 24 reads as 12.
				if(this.IntervalType == TimelineIntervalType.Eighths)
				{
					return this.cellwidth / 2;
				}
				else
				{
					return this.cellwidth;
				}
			}
			set
			{
				this.cellwidth = value;
			}
		}

		public int MaxCellWidth
		{
			get
			{
				return 44;
			}
		}

		public int MinCellWidth
		{
			get
			{
				return 4;
			}
		}


		public int ZoomLevel
		{
			get
			{
				// Uses the stored field, not the halved CellWidth: 12 / 4 gives level 3, and 14 /
				// 4 = 3.5 rounds to 4.
				return (int)System.Math.Round((this.cellwidth / 4.0f));
			}
		}
		public void Zoom(int zoomLevel)
		{
			// Zoom(6) stores 24, which is above 20, and selects Eighths, so CellWidth reports 12.
			// Zoom(5) stores 20 and keeps QuarterSeconds.
			this.cellwidth = zoomLevel * 4;

			if(this.cellwidth > 20)
			{
				this.IntervalType = TimelineIntervalType.Eighths;
			}
			else
			{
				this.IntervalType = TimelineIntervalType.QuarterSeconds;
			}
		}



		public void ZoomToFit(int width)
		{
			int size;
			TimelineIntervalType type;

			// Requires a non-null TimeManager. The calculator picks the cell size and interval
			// type from the total duration and the available width.
			TimelineIntervalCalculator.CalcIntervalSizeAndType(this.TimeManager.TotalDuration, width, out size, out type);

			this.IntervalType = type;
			this.CellWidth = size;
		}

		public void ZoomIn()
		{
			// Steps by 4 up to MaxCellWidth. From 12 it goes to 16, which exceeds markerheight
			// (10), so the type becomes Eighths.
			if(this.cellwidth < this.MaxCellWidth)
			{
				this.cellwidth += 4;
			}
			else
			{
				this.cellwidth = this.MaxCellWidth;
			}

			if(this.cellwidth > TimelineService.markerheight)
			{
				this.IntervalType = TimelineIntervalType.Eighths;
			}
			else
			{
				this.IntervalType = TimelineIntervalType.QuarterSeconds;
			}
		}

		public void ZoomOut()
		{
			// Steps down by 4 to MinCellWidth. From 12 it goes to 8, which is not above 10, so
			// QuarterSeconds is chosen.
			if (this.cellwidth > this.MinCellWidth)
			{
				this.cellwidth -= 4;
			}
			else
			{
				this.cellwidth = this.MinCellWidth;;
			}

			if (this.cellwidth > TimelineService.markerheight)
			{
				this.IntervalType = TimelineIntervalType.Eighths;
			}
			else
			{
				this.IntervalType = TimelineIntervalType.QuarterSeconds;
			}
		}

		public int DefaultCellHeight
		{
			get
			{
				return 19;
			}
		}

		public int PanelButtonWidth
		{
			get
			{
				return this.PanelWidth + 140;
			}
		}

		public int MinPanelWidth
		{
			get
			{
				return 225;
			}
		}

		private int panelwidth = 174;
		public int PanelWidth
		{
			get
			{
				// The getter never returns less than MinPanelWidth, so the initial field value of
				// 174 reads as 225.
				return Math.Max(this.panelwidth, this.MinPanelWidth);
			}
			set
			{
				// Compares against the clamped getter value, and the setter stores the value
				// constrained to 225 through 900.
				if (this.PanelWidth != value)
				{
					this.panelwidth = MathEx.Constrain(value, this.MinPanelWidth, 900);
					this.NotifyPropertyChanged("PanelWidth");
				}
			}
		}


		public int TimeToPixel(int time)
		{
			// Uses decimal arithmetic, and Math.Round on decimal rounds midpoints to even.
			// Example: Interval 100, CellWidth 12 and time 250 give 2.5 × 12 = 30.
			return (int)System.Math.Round((decimal)time / (decimal)this.Interval * (decimal)this.CellWidth, 0);
		}

		public int PixelToTime(int pixel)
		{
			// The inverse of TimeToPixel, so pixel 30 maps back to 250 under the same settings.
			// Rounding can keep a round trip from matching exactly.
			return (int)System.Math.Round((decimal)pixel / (decimal)this.CellWidth * (decimal)this.Interval, 0);
		}

		public bool ValidateRectangleWidthHeight(Size r)
		{
			return r.Width > 0 && r.Height > 0;
		}
		public bool ValidateRectangleWidthHeight(Rectangle r)
		{
			return r.Width > 0 && r.Height > 0;
		}



		public int BlankSelectorStartTime
		{
			get
			{
				// The selector rectangle is in control coordinates, so PanelWidth is subtracted
				// before the pixel is converted to a time.
				return this.PixelToTime(this.BlankSelectorLocation.Left - this.PanelWidth);
			}
		}

		public int BlankSelectorEndTime
		{
			get
			{
				return this.PixelToTime(this.BlankSelectorLocation.Right - this.PanelWidth);
			}
		}

		private bool blankSelectorVisible;
		public bool BlankSelectorVisible
		{
			get
			{
				return this.blankSelectorVisible;
			}
			set
			{
				this.blankSelectorVisible = value;
				this.NotifyPropertyChanged("BlankSelectorVisible");
			}
		}

		private Rectangle blankSelectorLocation = Rectangle.Empty;
		public Rectangle BlankSelectorLocation
		{
			get
			{
				return this.blankSelectorLocation;
			}
			set
			{
				this.blankSelectorLocation = value;
				this.NotifyPropertyChanged("BlankSelectorLocation");
			}
		}


		/// <summary>
		/// Returns a five-point marker with its tip one pixel above the ruler bottom and its box
		/// from rulerheight-16 to rulerheight-7. The half-width is 5 unless the text is wider than
		/// 10; a 20-pixel text gives round(22 / 2) = 11.
		/// </summary>
		public Point[] GetTimelineCuePointPoints(int time, Size textsize)
		{
			int startend = 5;
			if (textsize.Width > TimelineService.markerheight)
			{
				startend = (int)System.Math.Round((textsize.Width + 2) / 2.0f, 0);
			}


			return new Point[] {
                               new Point(this.PanelWidth + this.TimeToPixel(time), TimelineService.rulerheight - 1),
                               new Point(this.PanelWidth + this.TimeToPixel(time) - startend, TimelineService.rulerheight - 7),
                               new Point(this.PanelWidth + this.TimeToPixel(time) - startend, TimelineService.rulerheight - 16),
                               new Point(this.PanelWidth + this.TimeToPixel(time) + startend, TimelineService.rulerheight - 16),
                               new Point(this.PanelWidth + this.TimeToPixel(time) + startend, TimelineService.rulerheight - 7),
                       };
		}

		/// <summary>
		/// For 20-pixel text the half-width is 10, giving a rectangle 21 wide and 9 high, starting
		/// at y = 12 (27 - 15).
		/// </summary>
		public Rectangle GetTimelineCuePointTextRectangle(int time, Size textsize)
		{
			int startend = 5;
			if (textsize.Width > TimelineService.markerheight)
			{
				startend = (int)System.Math.Round((textsize.Width / 2.0f), 0);
			}

			return new Rectangle(
				this.PanelWidth + this.TimeToPixel(time) - startend, 
				TimelineService.rulerheight - 15, 
				(startend * 2) + 1,
				9);
		}


		private int currenttime;
		public int CurrentTime
		{
			get
			{
				return this.currenttime;
			}
			set
			{
				this.SetCurrentTime(value, true);
			}
		}

		public void SetCurrentTime(int value, bool notify)
		{
			// Records the old time before clamping. This needs a non-null TimeManager, and a value
			// of -5 becomes 0.
			this.PreviousCurrentTime = this.CurrentTime;

			value = MathEx.Constrain(value, 0, this.TimeManager.TotalDuration);
			this.currenttime = value;

			if(notify)
			{
				this.NotifyPropertyChanged("Playhead");
			}
		}

		public int PreviousCurrentTime { get; set; }

		private bool timelayerdragging;
		private int draggingCount;
		public bool TimeLayerDragging
		{
			get
			{
				return this.timelayerdragging;
			}
			// Counts only real transitions, and the counter moves only while a TimeManager is
			// present.
			set
			{
				if(this.timelayerdragging != value)
				{
					this.timelayerdragging = value;
					if(this.TimeManager != null)
					{
						if (this.timelayerdragging)
						{
							Interlocked.Increment(ref this.draggingCount);
						}
						else
						{
                            Interlocked.Decrement(ref this.draggingCount);
						}
					}
				}
			}
		}

		public int SelectedCountAtDragStart { get; set; }



		private int layerrectmintime;
		public int LayerRectMinTime
		{
			get
			{
				return this.layerrectmintime;
			}
			set
			{
				if (this.layerrectmintime != value)
				{
					this.layerrectmintime = value;
					this.NotifyPropertyChanged("LayerRectMinTime");
				}
			}
		}

        private int cachemintime;
        public int CachedMinTime
        {
            get
            {
                return this.cachemintime;
            }
            set
            {
                if (this.cachemintime != value)
                {
                    this.cachemintime = value;
                    this.NotifyPropertyChanged("CachedMinTime");
                }
            }
        }

		private bool minTimeDragging;
		private int minTimeCount;
		public bool MinTimeDragging
		{
			get
			{
				return this.minTimeDragging;
			}
			set
			{
				// Unlike TimeLayerDragging, every assignment, including a repeated one, moves the
				// counter and sets LockZOrder when a TimeManager is present.
				this.minTimeDragging = value;
				if(this.TimeManager != null)
				{
					if(this.minTimeDragging)
					{
						this.LockZOrder = true;
						Interlocked.Increment(ref this.minTimeCount);
					}
					else
					{
						this.LockZOrder = false;
						Interlocked.Decrement(ref this.minTimeCount);
					}
				}
			}
		}


		#region Cache the longest time just incase.
		/// <summary>
		/// A shared, read-only, zero-length list.
		/// </summary>
		public static readonly IList<ITime> Empty = new List<ITime>(0).AsReadOnly();

        /// <summary>
        /// For each ITime, a context adds EndTime when its time is locked and Duration otherwise.
        /// This happens only when the context is neither AlwaysShow nor ShowUntilEnd and the time
        /// has no children. Otherwise the context adds one Interval, but only if there is more than
        /// one context. Each sum is rounded to the interval and the maximum is kept, starting from
        /// one Interval. Example: unlocked contexts of 300 and 450 add up to 750 before rounding.
        /// </summary>
        private void BuildLongestDuration()
		{
			int longest = this.Interval;

			if(this.TimeManager == null)
			{
				return;
			}

			IList<ITime> times = this.TimeManager.GetChildrenAsITime(true);

			if(times != null)
			{
				foreach(ITime time in times)
				{
					int tempduration = 0;
					foreach (var context in time.TimeLayerContexts)
					{
						if (!(context.AlwaysShow || context.ShowUntilEnd || time.HasChildren))
						{
							if (context.Time.Locked)
							{
								tempduration += context.EndTime;
							}
							else
							{
								tempduration += context.Duration;
							}
						}
						else if(time.TimeLayerContexts.Count > 1)
						{
							tempduration += this.Interval;
						}

                    }

					longest = Math.Max(longest, (int)CommonUtils.RoundToInterval(tempduration, this.Interval));
				}
			}

			
		}

		/// <summary>
		/// SetTimeManager calls this after each manager swap.
		/// </summary>
		public void ResetLongestDurationCache()
		{
			this.BuildLongestDuration();
		}
		#endregion

		private bool inScrubbing;
		public bool InScrubbing
		{
			get
			{
				return this.inScrubbing;
			}
			set
			{
				if (this.inScrubbing != value)
				{
					this.inScrubbing = value;
					this.NotifyPropertyChanged("InScrubbing");
				}
			}
		}

		public void StartPlayback()
		{
		}

		public void StopPlayback()
		{
		}
		/// <summary>
		/// MinTimeDragging sets this while a TimeManager is present.
		/// </summary>
		public bool LockZOrder { get; set; }

        public void GroupingChanged(ITime time)
        {
            // Goes through the gated path, so it is dropped while updates are suspended.
            this.NotifyPropertyChanged("Grouping", time);
        }
    }
}
