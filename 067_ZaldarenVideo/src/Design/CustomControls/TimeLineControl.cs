/*
 * Draws and drives a horizontal time ruler for a loaded video: tick marks with time labels,
 * shading outside the trim range, two trim markers and a red playhead. Times map to pixels through
 * a visible window (current start and end) that lies inside the full video range (original start
 * and end). Mouse drags, arrow keys and two timers move the playhead or a trim marker and scroll
 * that window. The window's cell position lives in an external scroll bar and its zoom comes from
 * an external slider. Initialize wires those controls and the video player before OpenVideo loads
 * a duration, Reset and Close return the state to full range or zero, and the trim and playhead
 * setters clamp each other and report changes to the timeline control.
 */
namespace Zaldaren.Video.Design.CustomControls
{
    using Zaldaren.Drawing.Imaging;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using Zaldaren.Video.Design.Interfaces;
    using Zaldaren.Video.Encoding;
    using Zaldaren.Windows.Forms.Metro;

    /// <summary>
    /// Panel subclass that paints everything itself. All geometry derives from the visible window
    /// over the usable width, so any change to that window or to CellWidth needs an Invalidate
    /// before it shows.
    /// </summary>
    public class TimeLineControl : Panel
    {
        /// <summary>
        /// Fixed palette for the ruler. RulerTrimSelectionColor has alpha 175, so the shade laid
        /// over time outside the trim range lets the tick marks beneath show through.
        /// </summary>
        private static readonly Color RulerBackgroundColor = Color.FromArgb(228, 232, 239);
        private static readonly Color RulerOutlineColor = Color.FromArgb(166, 172, 182);
        private static readonly Color RulerGradientStartColor = Color.FromArgb(207, 213, 225);
        private static readonly Color RulerGradientEndColor = Color.FromArgb(225, 230, 237);
        private static readonly Color RulerMarkingColor = Color.FromArgb(117, 124, 135);
        private static readonly Color RulerPlayheadColor = Color.Red;
        private static readonly Color RulerTrimMarkerLineColor = Color.Black;
        private static readonly Color RulerTrimMarkerHandleColor = Color.LimeGreen;
        private static readonly Color RulerTrimSeperatorDarkColor = Color.FromArgb(139, 145, 157);
        private static readonly Color RulerTrimSeperatorLightColor = Color.FromArgb(255, 255, 255);
        private static readonly Color RulerTrimSelectionColor = Color.FromArgb(175, 100, 100, 100);

        /// <summary>
        /// The ruler is a 25-pixel band from RulerTop to RulerBottom. Hit tests, trim markers and
        /// the playhead all use this band, so changing it moves every interaction area.
        /// </summary>
        private static readonly int RulerPlayheadWidth = 2;
        private static readonly int RulerTrimMarkerHandleSize = 5;
        private static readonly int RulerTop = 0;
        private static readonly int RulerBottom = 25;
        /// <summary>
        /// Zoom maps slider value v to a cell width of 14 + 5v, and the CellWidth setter clamps it
        /// to 14..59, so v = 9 already gives the widest 59-pixel cells.
        /// </summary>
        private static readonly int RulerCellWidthMin = 14;
        private static readonly int RulerCellWidthMax = 59;
        private static readonly int RulerCellWidthStep = 5;
        private static readonly int RulerMarkerVerticalOffset = 2;
        private static readonly int RulerMinorMarkerHeight = 2;
        private static readonly int RulerMajorMarkerHeight = 5;
        private static readonly int RulerPaddingLeft = 1;
        private static readonly int RulerPaddingRight = 1;
        /// <summary>
        /// Every fifth absolute cell gets a longer tick and a time label.
        /// </summary>
        private static readonly int RulerMajorMarkerInterval = 5;
        /// <summary>
        /// Edge scrolling ticks every 50 ms. The keyboard interval set here is replaced with 300 ms
        /// on each key-down before the timer starts, then with 100 ms from its first tick.
        /// </summary>
        private static readonly int ScrollTimerInterval = 50;
        private static readonly int KeyboardTimerInterval = 25;
        /// <summary>
        /// Each zoom step removes a tenth of the video length from the visible window; see
        /// timelineZoomControl_ZoomChanged.
        /// </summary>
        private static readonly int RulerZoomPercentage = 10;
        /// <summary>
        /// Fraction pulled in from each end when trimming is first enabled. For a 60000 ms video,
        /// 5% is 3000 ms, which gives a trim range of 3000..57000.
        /// </summary>
        private static readonly float InitialTrimAmount = 0.05f;

        //Prevent user from trimming video to less than 1 second
        private static readonly int MinimumTrimMilliseconds = 1000;

        /// <summary>
        /// Direction shared by the arrow-key and edge-scroll paths; both timers read it to decide
        /// which way to move.
        /// </summary>
        private enum ScrollDirection : int
        {
            None = 0,
            Right,
            Left
        };

        /// <summary>
        /// Set by Close and cleared by OpenVideo. While it is set, the trim setters stop notifying
        /// timeline.
        /// </summary>
        private bool closed;
        /// <summary>
        /// Repeats one-cell scrolls while the pointer rests at an edge of the ruler. It is stopped
        /// by OnMouseUp, by reaching either end of the range, or by a drag that moves back inside.
        /// </summary>
        private Timer scrollTimer;
        /// <summary>
        /// Counts repeat ticks since the last key-down; every fifth tick grows the step.
        /// </summary>
        private int keyboardTimerTickCount;
        /// <summary>
        /// Pixels moved per keyboard repeat tick: 1 for ticks 1-4, 11 for ticks 5-9, 21 for ticks
        /// 10-14, and so on.
        /// </summary>
        private int keyboardTimerTickInterval = 1;
        private Timer keyboardTimer;
        /// <summary>
        /// Receives trim and playhead position notifications. It is null until Initialize, and the
        /// setters check for that.
        /// </summary>
        private UserControls.Timeline timeline;
        /// <summary>
        /// Holds the scroll position and maximum, both in cells, plus the scrolling-enabled flag.
        /// ScrollPosition, ScrollMaximum and ScrollingEnabled read and write it directly.
        /// </summary>
        private MetroHScrollBar hScrollBar;
        private MetroZoomSlider timelineZoomControl;
        private IContainer components;

        #region Constructor, Destructor

        /// <summary>
        /// Only creates the component container; Initialize must still be called before the control
        /// is used.
        /// </summary>
        public TimeLineControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Designer-style constructor that registers the control with the given container, so the
        /// control is disposed along with it.
        /// </summary>
        public TimeLineControl(System.ComponentModel.IContainer container)
        {
            container.Add(this);

            InitializeComponent();
        }

        #endregion Constructor, Destructor

        #region Public Methods

        /// <summary>
        /// Must run before OpenVideo, Reset, or any key or mouse input. OpenVideo and Reset use the
        /// zoom slider, and PreProcessMessage and the mouse handlers use the timers created here.
        /// Until this runs, ScrollPosition falls back to 0 because hScrollBar is null.
        /// </summary>
        public void Initialize(MetroHScrollBar hScrollBar,
            MetroZoomSlider timelineZoomControl,
            IVideoPlayer videoPlayer,
            UserControls.Timeline timeline)
        {
            //Enable the OnPaint method and turn on pre-painting (double buffering) of all child controls of the TimeLineControl
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Applies the changed style bits to the existing window handle.
            this.UpdateStyles();

            this.hScrollBar = hScrollBar;
            this.timelineZoomControl = timelineZoomControl;
            this.timeline = timeline;

            // Zoom slider changes reset the cell width, the window and the scroll range.
            this.timelineZoomControl.ZoomChanged += timelineZoomControl_ZoomChanged;

            //Scroll timer and keyboard timer initialize
            scrollTimer = new Timer();
            scrollTimer.Interval = ScrollTimerInterval;
            scrollTimer.Enabled = false;
            scrollTimer.Tick += new EventHandler(scrollTimer_Tick);

            keyboardTimer = new Timer();
            keyboardTimer.Interval = KeyboardTimerInterval;
            keyboardTimer.Enabled = false;
            keyboardTimer.Tick += new EventHandler(keyboardTimer_Tick);

            // Player progress moves the playhead and auto-scrolls the window without going through
            // the clamping setter.
            videoPlayer.CurrentPositionChange += new VideoPlayerPositionChangeEventHandler(videoPlayerEventProvider_CurrentPositionChange);
            videoPlayer.PlaybackStopped += new VideoPlayerPlaybackStoppedEventHandler(videoPlayerEventProvider_PlaybackStopped); //Move the playhead back to the first frame once the video stops
        }

        /// <summary>
        /// Loads a video's duration as both the full range and the visible window, so the ruler
        /// starts unzoomed and unscrolled. When isChange is true, the trim markers are set to the
        /// full range. Otherwise a stored TimeSlice is restored, provided the package has an
        /// encoder that holds one and trimming is on.
        /// </summary>
        public void OpenVideo(IVideoPlayer video, IEncodingPackage encodingPackage, bool isChange)
        {
            this.closed = false;
            IEncoder encoder = null;
            // encodingPackage may be null. encoder then stays null, and the condition below
            // short-circuits before encodingPackage.TrimEnabled is read.
            if (encodingPackage != null)
            {
                encoder = encodingPackage.Encoder;
            }

            // These fields are written directly, bypassing the clamping setters and the timeline
            // notifications.
            this.rulerCurrentStartMilliseconds = this.rulerOriginalStartMilliseconds = 0;
            this.rulerCurrentEndMilliseconds = this.rulerOriginalEndMilliseconds = video.DurationMilliseconds;

            if (encoder == null || encoder.TimeSlice == null ||
                    !encodingPackage.TrimEnabled || isChange)
            {
                this.rulerTrimStartLocationMilliseconds = this.rulerOriginalStartMilliseconds;
                this.rulerTrimEndLocationMilliseconds = this.rulerOriginalEndMilliseconds;
            }
            else
            {
                // Marks the markers as already placed, so the next TrimEnabled = true keeps the
                // restored slice instead of pulling in 5% from each end.
                this.firstTrim = false;
                // The restored slice is stored as is, without the range and one-second-minimum
                // clamps that the setters apply.
                this.rulerTrimEndLocationMilliseconds = encoder.TimeSlice.End;
                this.rulerTrimStartLocationMilliseconds = encoder.TimeSlice.Start;
            }

            // Scroll position and sub-cell pixel offset both go to 0, so the window begins at the
            // video start.
            this.ScrollPosition = ScrollPixel = 0;
            timelineZoomControl.Value = 0;

            // Keeps the full duration for the zoom handler, which shortens the window from it.
            this.OriginalVideoEndMilliseconds = this.rulerCurrentEndMilliseconds;
            // Goes through the setter, so the playhead is clamped to the trim range and timeline
            // is notified.
            RulerPlayheadMilliseconds = this.rulerTrimStartLocationMilliseconds;
            // A non-zero last width lets OnSizeChanged rescale from now on; it stays 0 until a
            // video has been opened.
            this.LastRulerWidthPixels = this.ClientSize.Width;

            this.Invalidate();
        }

        /// <summary>
        /// Restores full-range trim markers and resets the zoom slider. It also sets firstTrim
        /// again, so the next enabling of trim pulls the markers in by 5% once more.
        /// </summary>
        public void Reset()
        {
            this.firstTrim = true;
            this.RulerTrimStartLocationMilliseconds = this.RulerOriginalStartMilliseconds;
            this.RulerTrimEndLocationMilliseconds = this.RulerOriginalEndMilliseconds;
            this.RulerPlayheadMilliseconds = this.RulerTrimStartLocationMilliseconds;
            this.timelineZoomControl.Value = 0;
            this.timelineZoomControl.Invalidate();

            this.Invalidate();
        }

        /// <summary>
        /// Zeroes every range, so painting shows ticks without labels, because the markings skip
        /// labels while the window is 0..0. It also sets closed, so the trim setters stop notifying
        /// timeline.
        /// </summary>
        public void Close()
        {
            this.closed = true;
            this.RulerOriginalEndMilliseconds = this.RulerOriginalStartMilliseconds = 0;
            this.RulerTrimEndLocationMilliseconds = this.RulerTrimStartLocationMilliseconds = 0;
            this.RulerCurrentEndMilliseconds = this.RulerCurrentStartMilliseconds = 0;
            this.RulerPlayheadMilliseconds = 0;
            this.firstTrim = true;
            this.Invalidate();
        }

        /// <summary>
        /// Maps a time to an x coordinate in the current window: the offset from the window start,
        /// divided by milliseconds per pixel, rounded, plus the left padding. With a 0..60000 ms
        /// window over 600 pixels (100 ms per pixel) and padding 1, 12345 ms gives round(123.45) +
        /// 1 = 124.
        /// </summary>
        public int MillisecondsToPixel(Int32 milliseconds)
        {
            int milliseconds_difference = milliseconds - RulerCurrentStartMilliseconds;

            // The int difference is divided by a float, so this is not integer division;
            // Math.Round sends exact halves to the even neighbour.
            int pixel = (Int32)Math.Round((milliseconds_difference / RulerMillisecondsPerPixel)) + RulerStartPixel;

            return pixel;
        }

        /// <summary>
        /// Inverse of MillisecondsToPixel. With the same numbers, pixel 124 maps back to 12300 ms,
        /// so times finer than one pixel are lost on a round trip.
        /// </summary>
        public Int32 PixelToMilliseconds(int pixel)
        {
            int milliseconds = (int)Math.Round(RulerCurrentStartMilliseconds + (pixel - RulerStartPixel) * RulerMillisecondsPerPixel);

            return milliseconds;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Snaps the window start back to the video start and leaves the end as it is, so the
        /// window then spans from the start to the old end.
        /// </summary>
        private void CalculateRulerStartMilliseconds()
        {
            RulerCurrentStartMilliseconds = rulerOriginalStartMilliseconds;
        }

        /// <summary>
        /// Keeps the scale on resize. Milliseconds per pixel is taken from the width before the
        /// change (LastRulerWidthPixels) and applied to the new width. At 60000 ms over 600 pixels,
        /// growing to 800 pixels moves the end to start + 80000 ms.
        /// </summary>
        private void CalculateRulerEndMilliseconds()
        {
            float millisecondsPerPixel = (float)RulerCurrentDurationMilliseconds / this.LastRulerWidthPixels;
            RulerCurrentEndMilliseconds = (int)Math.Round(RulerCurrentStartMilliseconds + (millisecondsPerPixel * RulerWidthPixels));

        }

        /// <summary>
        /// Fills the damaged area with the ruler colour, then draws the full-width outline lines
        /// and the lower gradient band. It is called from OnPaintBackground, so everything OnPaint
        /// draws lands on top of it.
        /// </summary>
        private void DrawRulerBackground(Graphics currentGraphics, Rectangle clippingRectangle)
        {
            if (clippingRectangle.Width > 0 && clippingRectangle.Height > 0)
            {
                using (Brush drawingBrush = new SolidBrush(RulerBackgroundColor))
                {
                    currentGraphics.FillRectangle(drawingBrush, clippingRectangle);
                }
            }

            Rectangle workingDrawingRectangle = this.ClientRectangle;

            // The rectangle is RulerBottom + 2 = 27 pixels high; its top edge and its last row (y
            // = 26) get the outline lines.
            workingDrawingRectangle = new Rectangle(
                workingDrawingRectangle.X,
                this.ClientRectangle.Y,
                this.ClientRectangle.Width,
                RulerBottom + 2);

            if (workingDrawingRectangle.Width > 0 && workingDrawingRectangle.Height > 0)
            {
                using (Pen borderDrawingPen = new Pen(RulerOutlineColor))
                {
                    currentGraphics.DrawLine(borderDrawingPen, workingDrawingRectangle.Left, workingDrawingRectangle.Top, workingDrawingRectangle.Right, workingDrawingRectangle.Top);
                    currentGraphics.DrawLine(borderDrawingPen, workingDrawingRectangle.Left, workingDrawingRectangle.Bottom - 1, workingDrawingRectangle.Right, workingDrawingRectangle.Bottom - 1);
                }
            }

            // The gradient covers the lower half of the band: top = 25 - 25 / 2 = 13 with integer
            // division, and bottom = 24.
            workingDrawingRectangle = Rectangle.FromLTRB(
                this.ClientRectangle.Left,
                RulerBottom - (RulerBottom / 2),
                this.ClientRectangle.Right,
                RulerBottom - 1);

            if (workingDrawingRectangle.Width > 0 && workingDrawingRectangle.Height > 0)
            {
                using (Brush drawingBrush = new LinearGradientBrush(workingDrawingRectangle, RulerGradientStartColor, RulerGradientEndColor, LinearGradientMode.Vertical))
                {
                    currentGraphics.FillRectangle(drawingBrush, workingDrawingRectangle);
                }
            }

        }

        /// <summary>
        /// Draws one tick per cell from FirstCell to LastCell, at RulerZeroPixel + i * CellWidth,
        /// where i counts cells from the left edge of the window. The absolute cell number decides
        /// the major ticks and the label time, so labels stay tied to the video rather than
        /// shifting as the window scrolls.
        /// </summary>
        private void DrawRulerMarkings(Graphics currentGraphics, Rectangle clippingRectangle, Point location, Size size)
        {
            Pen minorRulerMarkingPen = new Pen(RulerMarkingColor);
            Pen majorRulerMarkingPen = new Pen(ImagingHelper.AdjustLuminance(RulerMarkingColor, -0.25f));

            for (int tmpI = FirstCell; tmpI <= LastCell; tmpI++)
            {
                int drawingX = RulerZeroPixel + (tmpI * CellWidth);
                int drawingY = location.Y + RulerBottom - RulerMarkerVerticalOffset;
                // Once the window has moved past the video start, the on-screen index is offset by
                // the scroll position to get the absolute cell number.
                int tmpIScroll = tmpI;
                if (FirstCell != 0)
                    tmpIScroll = tmpIScroll + ScrollPosition;

                if (tmpIScroll % RulerMajorMarkerInterval == 0)
                {
                    currentGraphics.DrawLine(majorRulerMarkingPen, drawingX, drawingY, drawingX, drawingY - RulerMajorMarkerHeight);

                    // A 0..0 window, as after Close, gets ticks but no labels.
                    if (RulerCurrentStartMilliseconds != 0 || RulerCurrentEndMilliseconds != 0)
                    {
                        // The label time for absolute cell n is n * CellWidth * ms per pixel past
                        // the video start. With 14-pixel cells at 100 ms per pixel, cell 5 reads
                        // 7000 ms and cell 10 reads 14000 ms.
                        float cellMillisecondValue = RulerOriginalStartMilliseconds + (tmpIScroll * CellWidth * RulerMillisecondsPerPixel);

                        String markingString =
                            Zaldaren.Common.Video.Encoding.TypeToUIConverter.TimeToString(cellMillisecondValue, RulerOriginalDurationMilliseconds, false);

                        Point stringPoint = new Point(drawingX, drawingY - RulerMajorMarkerHeight - 2);
                        SizeF stringSize = currentGraphics.MeasureString(markingString, this.Font);

                        // Centres the text horizontally on the tick and puts its bottom edge two
                        // pixels above the top of the major tick.
                        stringPoint.Offset((int)(-(stringSize.Width / 2)), (int)(-1 * stringSize.Height));
                        RectangleF stringRectangle = new RectangleF(stringPoint, stringSize);

                        using (Brush drawingBrush = new SolidBrush(RulerMarkingColor))
                        using (StringFormat stringFormat = new StringFormat(StringFormatFlags.NoClip))
                        {
                            currentGraphics.DrawString(markingString, this.Font, drawingBrush, stringRectangle, stringFormat);
                        }
                    }
                }
                else
                {
                    currentGraphics.DrawLine(minorRulerMarkingPen, drawingX, drawingY, drawingX, drawingY - RulerMinorMarkerHeight);
                }
            }

            minorRulerMarkingPen.Dispose();
            majorRulerMarkingPen.Dispose();
        }

        /// <summary>
        /// Draws the 2-pixel red line only when the playhead time lies inside the window and its
        /// pixel lies inside the padded ruler bounds.
        /// </summary>
        private void DrawRulerPlayheadMarker(Graphics currentGraphics, Rectangle clipRectangle)
        {
            if ((RulerPlayheadMilliseconds >= RulerCurrentStartMilliseconds) &&
                    (RulerPlayheadMilliseconds <= RulerCurrentEndMilliseconds))
            {
                using (Pen drawingPen = new Pen(RulerPlayheadColor, RulerPlayheadWidth))
                {
                    int playheadPixel = MillisecondsToPixel(RulerPlayheadMilliseconds);
                    if ((playheadPixel >= RulerStartPixel) && (playheadPixel <= RulerEndPixel))
                    {
                        currentGraphics.DrawLine(drawingPen, playheadPixel, RulerTop + 1, playheadPixel, RulerBottom + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Skips a marker that lies off its own side of the window; DrawRulerTrimMarker then checks
        /// the pixel against the ruler bounds.
        /// </summary>
        private void DrawRulerTrimMarkers(Graphics currentGraphics, Rectangle clipRectangle)
        {
            if (RulerTrimStartLocationMilliseconds >= RulerCurrentStartMilliseconds)
            {
                DrawRulerTrimMarker(currentGraphics, clipRectangle, RulerTrimStartLocationMilliseconds, false);
            }

            if (RulerTrimEndLocationMilliseconds <= RulerCurrentEndMilliseconds)
            {
                DrawRulerTrimMarker(currentGraphics, clipRectangle, RulerTrimEndLocationMilliseconds, true);
            }
        }

        /// <summary>
        /// Draws a two-line separator: a dark line and a light line one pixel apart. For the start
        /// marker (highlightRight false), the light line sits one pixel left of the marker pixel.
        /// For the end marker, the dark line moves one pixel left and the light line stays on the
        /// marker pixel, so the light edge is on the right.
        /// </summary>
        private void DrawRulerTrimMarker(Graphics currentGraphics, Rectangle clipRectangle, int trimMarkerMilliseconds, bool highlightRight)
        {

            Pen dPen = new Pen(RulerTrimSeperatorDarkColor);
            Pen lPen = new Pen(RulerTrimSeperatorLightColor);
            int dPixel = MillisecondsToPixel(trimMarkerMilliseconds);
            int lPixel = dPixel;

            if ((dPixel >= RulerStartPixel) && (dPixel <= RulerEndPixel))
            {
                if (highlightRight)
                {
                    dPixel--;
                }
                else
                {
                    lPixel--;
                }

                currentGraphics.DrawLine(dPen, dPixel, RulerTop + 1, dPixel, RulerBottom);

                // The shifted line can fall one pixel outside the ruler at either end, so its
                // bounds are checked again.
                if ((lPixel >= RulerStartPixel) && (lPixel <= RulerEndPixel))
                {
                    currentGraphics.DrawLine(lPen, lPixel, RulerTop + 1, lPixel, RulerBottom);
                }
            }

            dPen.Dispose();
            lPen.Dispose();
        }

        /// <summary>
        /// Shades the time outside the trim range. If both markers lie off the same side of the
        /// window, the whole visible window is outside the range and gets shaded. Otherwise two
        /// strips are shaded: from the clip's left edge to the start marker, and from the end
        /// marker to the clip's right edge.
        /// </summary>
        private void DrawRulerTrimBackground(Graphics currentGraphics, Rectangle clipRectangle)
        {
            if (clipRectangle.Width > 0 && clipRectangle.Height > 0)
            {
                if ((RulerTrimStartLocationMilliseconds < RulerCurrentStartMilliseconds && RulerTrimEndLocationMilliseconds < RulerCurrentStartMilliseconds) || (RulerTrimStartLocationMilliseconds > RulerCurrentEndMilliseconds && RulerTrimEndLocationMilliseconds > RulerCurrentEndMilliseconds))
                {
                    int lPixel = MillisecondsToPixel(RulerCurrentStartMilliseconds);
                    int rPixel = MillisecondsToPixel(RulerCurrentEndMilliseconds);
                    Rectangle regionRect =
                        Rectangle.FromLTRB(lPixel, RulerTop + 1, rPixel, RulerBottom + 1);

                    if (regionRect.Width > 0 && regionRect.Height > 0)
                    {
                        using (Brush drawingBrush = new SolidBrush(RulerTrimSelectionColor))
                        {
                            currentGraphics.FillRectangle(drawingBrush, regionRect);
                        }
                    }
                }
                else
                {
                    // A marker off screen gives a pixel beyond the window. FromLTRB then yields a
                    // zero or negative width for that strip; for example, a start marker left of
                    // the window gives lPixel below clip.Left. The width checks below skip such
                    // strips.
                    int lPixel = MillisecondsToPixel(RulerTrimStartLocationMilliseconds);
                    int rPixel = MillisecondsToPixel(RulerTrimEndLocationMilliseconds);

                    Rectangle drawingRectangle =
                        Rectangle.FromLTRB(clipRectangle.Left, RulerTop + 1, lPixel, RulerBottom + 1);

                    Rectangle drawingRectangle2 =
                        Rectangle.FromLTRB(rPixel, RulerTop + 1, clipRectangle.Right, RulerBottom + 1);

                    using (Brush drawingBrush = new SolidBrush(RulerTrimSelectionColor))
                    {
                        if (drawingRectangle.Width > 0 && drawingRectangle.Height > 0)
                        {
                            currentGraphics.FillRectangle(drawingBrush, drawingRectangle);
                        }

                        if (drawingRectangle2.Width > 0 && drawingRectangle2.Height > 0)
                        {
                            currentGraphics.FillRectangle(drawingBrush, drawingRectangle2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rescales the window after a resize. When the view is unzoomed and shows the whole video,
        /// only the start is re-snapped and the end is kept, so the whole video stretches to the
        /// new width. Otherwise the scale is kept, more or less time becomes visible, and the
        /// scroll maximum is recomputed.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            //make sure resize happens on video change
            if (this.LastRulerWidthPixels == 0)
                return;

            //no zoom in, if the ruler start and end match the videos
            //start and end exactly, only change the end to keep the markers
            //aligned when the file is new (to the timeline) or was reset
            if ((this.RulerCurrentStartMilliseconds <= this.RulerOriginalStartMilliseconds) &&
                (this.RulerCurrentEndMilliseconds >= this.RulerOriginalEndMilliseconds) &&
                (this.timelineZoomControl.Value == 0))
                this.CalculateRulerStartMilliseconds();
            else
            {
                this.CalculateRulerEndMilliseconds();

                // ms_p is milliseconds per pixel for the rescaled window. The video spans
                // originalDuration / (ms_p * CellWidth) cells, and max is how many of those lie
                // beyond one screenful. With 120000 ms, 100 ms per pixel, 14-pixel cells and 600
                // usable pixels, 85.7 cells minus 43 visible rounds up to 43, so the maximum
                // becomes 45.
                float ms_p = (float)this.RulerCurrentDurationMilliseconds / this.RulerWidthPixels;
                int max = (int)Math.Ceiling((this.RulerOriginalDurationMilliseconds / (ms_p * CellWidth)) - this.NumVisibleCells);

                this.ScrollMaximum = Math.Max(this.ScrollPosition + 1, max + 2); //1 + 1  if scroll hits right keep right - will always be greater than 0
            }

            // Recorded after the end has been recomputed, so the next resize scales from this
            // width.
            this.LastRulerWidthPixels = this.RulerWidthPixels;
        }

        /// <summary>
        /// A click on the ruler band moves the playhead to the click point when that time falls
        /// inside the trim range. It also clears trim-marker keyboard focus, so the arrow keys then
        /// move the playhead. WinForms raises MouseClick before MouseUp, so a click that started on
        /// a trim handle still has that handle selected here and is passed over.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            if ((e.Y > RulerTop) && (e.Y < RulerBottom) && (e.X >= RulerStartPixel) && (e.X <= RulerEndPixel))
            {
                if ((!StartTrimMarkerSelected) && (!EndTrimMarkerSelected))
                {
                    StartTrimMarkerHasFocus = false;
                    EndTrimMarkerHasFocus = false;
                    int clickInMilliseconds = PixelToMilliseconds(e.X);
                    if (clickInMilliseconds <= RulerTrimEndLocationMilliseconds && clickInMilliseconds >= RulerTrimStartLocationMilliseconds)
                        RulerPlayheadMilliseconds = clickInMilliseconds;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Handles the arrow keys before normal key processing. A first key-down moves the focused
        /// trim marker, or else the playhead, by one pixel's worth of time. It scrolls one pixel
        /// when the item comes within a cell of the edge, then starts the repeat timer. While that
        /// timer runs, auto-repeated key-downs are swallowed and the timer moves the item instead.
        /// </summary>
        public override bool PreProcessMessage(ref Message msg)
        {
            //Disable's control's scrolling keyboard cue

            if (msg.Msg == 0x100) //KeyDown
            {
                //Key down timer active?  Timer disabled in KeyUp
                if (!keyboardTimer.Enabled)
                {
                    if (msg.WParam.ToInt32() == 37)  //Left
                    {
                        CurrentScrollDirection = ScrollDirection.Left;

                        if (StartTrimMarkerHasFocus)
                        {
                            // One pixel of time at the current zoom, e.g. 100 ms at 100 ms per
                            // pixel. The setter clamps the result to the video start and to one
                            // second before the end marker.
                            RulerTrimStartLocationMilliseconds -= (int)Math.Round(RulerMillisecondsPerPixel);

                            // Within one cell of the left edge, the window scrolls by one pixel so
                            // the marker stays in view.
                            if ((MillisecondsToPixel(RulerTrimStartLocationMilliseconds) - RulerStartPixel) < this.CellWidth)
                                ScrollLeft(1);
                        }
                        else if (EndTrimMarkerHasFocus)
                        {
                            RulerTrimEndLocationMilliseconds -= (int)Math.Round(RulerMillisecondsPerPixel);

                            if ((MillisecondsToPixel(this.RulerTrimEndLocationMilliseconds) - this.RulerStartPixel) < this.CellWidth)
                                this.ScrollLeft(1);
                        }
                        else
                        {
                            // The playhead setter clamps to the trim range, so this step cannot
                            // move the playhead out of it.
                            this.RulerPlayheadMilliseconds -= (int)Math.Round(this.RulerMillisecondsPerPixel);

                            if ((this.MillisecondsToPixel(this.RulerPlayheadMilliseconds) - this.RulerStartPixel) < this.CellWidth)
                                this.ScrollLeft(1);
                        }

                        this.Invalidate();
                    }
                    else if (msg.WParam.ToInt32() == 39)  //Right
                    {
                        this.CurrentScrollDirection = ScrollDirection.Right;

                        if (this.StartTrimMarkerHasFocus)
                        {
                            this.RulerTrimStartLocationMilliseconds += (int)Math.Round(this.RulerMillisecondsPerPixel);

                            if ((this.RulerEndPixel - this.MillisecondsToPixel(this.RulerTrimStartLocationMilliseconds)) < this.CellWidth)
                                this.ScrollRight(1);
                        }
                        else if (this.EndTrimMarkerHasFocus)
                        {
                            this.RulerTrimEndLocationMilliseconds += (int)Math.Round(this.RulerMillisecondsPerPixel);

                            if ((this.RulerEndPixel - this.MillisecondsToPixel(this.RulerTrimEndLocationMilliseconds)) < this.CellWidth)
                                this.ScrollRight(1);
                        }
                        else
                        {
                            this.RulerPlayheadMilliseconds += (int)Math.Round(this.RulerMillisecondsPerPixel);

                            if ((this.RulerEndPixel - this.MillisecondsToPixel(this.RulerPlayheadMilliseconds)) < this.CellWidth)
                                this.ScrollRight(1);
                        }

                        this.Invalidate();
                    }

                    //Enable timer on KeyDown - disabled in KeyUp
                    if (msg.WParam.ToInt32() == 37 || msg.WParam.ToInt32() == 39)
                    {
                        keyboardTimerTickCount = 0;
                        keyboardTimerTickInterval = 1;
                        keyboardTimer.Interval = 300; //300ms on the first key tick
                        keyboardTimer.Enabled = true;
                    }
                }

                // Returning true marks every key-down as handled, arrow or not, so it is not
                // passed on for normal processing.
                return true;
            }
            else if (msg.Msg == 0x101) //KeyUp
            {
                // Key-up stops the repeat and resets its counter; the step size is reset on the
                // next key-down.
                keyboardTimer.Enabled = false;
                keyboardTimerTickCount = 0;

                return true;
            }

            return base.PreProcessMessage(ref msg);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Picks what a drag will move. Hit boxes span the ruler band and reach
        /// RulerTrimMarkerHandleSize pixels either side of each trim marker and RulerPlayheadWidth
        /// pixels either side of the playhead. The start handle is tested first, then the end
        /// handle, then the playhead, so overlapping boxes favour them in that order. Trim handles
        /// respond only while TrimEnabled is true.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            //Begin tracking for drag mouse hold down
            this.Focus();

            int lPixel = MillisecondsToPixel(this.RulerTrimStartLocationMilliseconds);
            int rPixel = MillisecondsToPixel(this.RulerTrimEndLocationMilliseconds);
            int pPixel = MillisecondsToPixel(this.RulerPlayheadMilliseconds);

            Rectangle lRect =
                Rectangle.FromLTRB((lPixel - RulerTrimMarkerHandleSize), RulerTop, (lPixel + RulerTrimMarkerHandleSize), RulerBottom);
            Rectangle rRect =
                Rectangle.FromLTRB((rPixel - RulerTrimMarkerHandleSize), RulerTop, (rPixel + RulerTrimMarkerHandleSize), RulerBottom);
            Rectangle pRect =
                Rectangle.FromLTRB((pPixel - RulerPlayheadWidth), RulerTop, (pPixel + RulerPlayheadWidth), RulerBottom);

            if (this.TrimEnabled && lRect.Contains(e.Location))
            {
                StartTrimMarkerHasFocus = true;
                EndTrimMarkerHasFocus = false;
                StartTrimMarkerSelected = true;
            }
            else if (this.TrimEnabled && rRect.Contains(e.Location))
            {
                StartTrimMarkerHasFocus = false;
                EndTrimMarkerHasFocus = true;
                EndTrimMarkerSelected = true;
            }
            else if (pRect.Contains(e.Location))
            {
                // Grabbing the playhead drops trim-marker focus, so later arrow keys move the
                // playhead.
                StartTrimMarkerHasFocus = false;
                EndTrimMarkerHasFocus = false;
                PlayheadSelected = true;
            }

        }

        /// <summary>
        /// With no drag in progress, shows a split cursor over the trim handles. At the ruler's
        /// right end, or at x &lt;= 0, it starts edge scrolling. Otherwise a drag moves the
        /// selected item to the pointer's time through that item's clamping setter.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if ((!this.StartTrimMarkerSelected) && (!this.EndTrimMarkerSelected) && (!this.PlayheadSelected))
            {
                int lPixel = MillisecondsToPixel(this.RulerTrimStartLocationMilliseconds);
                int rPixel = MillisecondsToPixel(this.RulerTrimEndLocationMilliseconds);

                Rectangle lRect =
                    Rectangle.FromLTRB((lPixel - RulerTrimMarkerHandleSize), RulerTop, (lPixel + RulerTrimMarkerHandleSize), RulerBottom);
                Rectangle rRect =
                    Rectangle.FromLTRB((rPixel - RulerTrimMarkerHandleSize), RulerTop, (rPixel + RulerTrimMarkerHandleSize), RulerBottom);

                if (this.TrimEnabled && (lRect.Contains(e.Location) || rRect.Contains(e.Location)))
                {
                    this.Cursor = Cursors.VSplit;
                }
                else
                {
                    this.Cursor = Cursors.Default;
                }
            }

            // The edge tests come first, so while the pointer sits at an edge the scroll timer
            // moves the dragged item instead of the pointer.
            if ((e.X >= RulerEndPixel - 1) && this.ScrollingEnabled)
            {
                CurrentScrollDirection = ScrollDirection.Right;
                this.scrollTimer.Enabled = true;
            }
            else if ((e.X <= 0 && this.ScrollingEnabled))
            {
                CurrentScrollDirection = ScrollDirection.Left;
                this.scrollTimer.Enabled = true;
            }
            else if (this.StartTrimMarkerSelected)
            {
                // Moving back inside the ruler during a drag stops edge scrolling.
                this.scrollTimer.Enabled = false;
                this.RulerTrimStartLocationMilliseconds = PixelToMilliseconds(e.X);
                this.Invalidate();
            }
            else if (this.EndTrimMarkerSelected)
            {
                this.scrollTimer.Enabled = false;
                this.RulerTrimEndLocationMilliseconds = PixelToMilliseconds(e.X);
                this.Invalidate();
            }
            else if (this.PlayheadSelected)
            {
                this.scrollTimer.Enabled = false;
                this.RulerPlayheadMilliseconds = PixelToMilliseconds(e.X);
                this.Invalidate();
            }
        }

        /// <summary>
        /// Repeats the arrow-key move while the key is held, with a step that grows every fifth
        /// tick; at 100 ms per pixel, tick 5 moves 1100 ms. pixel is the item's position before the
        /// move and old_pixel is its position after. Their difference is the scroll amount once the
        /// item comes within a cell of an edge.
        /// </summary>
        private void keyboardTimer_Tick(object sender, EventArgs e)
        {
            //Repeat faster after the first tick
            if (keyboardTimerTickCount == 0)
                keyboardTimer.Interval = 100;

            keyboardTimerTickCount++;

            //Every 5th tick speed it up again
            if (keyboardTimerTickCount % 5 == 0)
                keyboardTimerTickInterval = keyboardTimerTickInterval + 10;

            int pixel = -1;
            if (CurrentScrollDirection != ScrollDirection.None)
            {
                if (this.StartTrimMarkerHasFocus)
                {
                    pixel = MillisecondsToPixel(this.RulerTrimStartLocationMilliseconds);

                    int timeInc = (int)Math.Round(this.RulerMillisecondsPerPixel * keyboardTimerTickInterval);

                    if (CurrentScrollDirection == ScrollDirection.Left)
                    {
                        int old_pixel = MillisecondsToPixel(RulerTrimStartLocationMilliseconds - timeInc);
                        this.RulerTrimStartLocationMilliseconds = this.RulerTrimStartLocationMilliseconds - timeInc;
                        if ((MillisecondsToPixel(this.RulerTrimStartLocationMilliseconds) - this.RulerStartPixel) < this.CellWidth)
                            this.ScrollLeft(pixel - old_pixel);
                    }
                    else if (CurrentScrollDirection == ScrollDirection.Right)
                    {
                        int old_pixel = MillisecondsToPixel(RulerTrimStartLocationMilliseconds + timeInc);
                        this.RulerTrimStartLocationMilliseconds = this.RulerTrimStartLocationMilliseconds + timeInc;
                        if ((this.RulerEndPixel - this.MillisecondsToPixel(this.RulerTrimStartLocationMilliseconds)) < this.CellWidth)
                            this.ScrollRight(old_pixel - pixel);
                    }
                }
                else if (this.EndTrimMarkerHasFocus)
                {
                    pixel = this.MillisecondsToPixel(this.RulerTrimEndLocationMilliseconds);

                    int timeInc = (int)Math.Round(this.RulerMillisecondsPerPixel * keyboardTimerTickInterval);

                    if (CurrentScrollDirection == ScrollDirection.Left)
                    {
                        int old_pixel = this.MillisecondsToPixel(this.RulerTrimEndLocationMilliseconds - timeInc);
                        this.RulerTrimEndLocationMilliseconds = this.RulerTrimEndLocationMilliseconds - timeInc;
                        if ((this.MillisecondsToPixel(this.RulerTrimEndLocationMilliseconds) - this.RulerStartPixel) < this.CellWidth)
                            this.ScrollLeft(pixel - old_pixel);
                    }
                    else if (CurrentScrollDirection == ScrollDirection.Right)
                    {
                        int old_pixel = this.MillisecondsToPixel(this.RulerTrimEndLocationMilliseconds + timeInc);
                        this.RulerTrimEndLocationMilliseconds = this.RulerTrimEndLocationMilliseconds + timeInc;
                        if ((this.RulerEndPixel - this.MillisecondsToPixel(this.RulerTrimEndLocationMilliseconds)) < this.CellWidth)
                            this.ScrollRight(old_pixel - pixel);
                    }
                }
                else
                {
                    pixel = this.MillisecondsToPixel(this.RulerPlayheadMilliseconds);

                    int timeInc = (int)Math.Round(this.RulerMillisecondsPerPixel * keyboardTimerTickInterval);

                    if (CurrentScrollDirection == ScrollDirection.Left)
                    {
                        int old_pixel = this.MillisecondsToPixel(this.RulerPlayheadMilliseconds - timeInc);
                        this.RulerPlayheadMilliseconds = this.RulerPlayheadMilliseconds - timeInc;
                        if ((this.MillisecondsToPixel(this.RulerPlayheadMilliseconds) - this.RulerStartPixel) < this.CellWidth)
                            this.ScrollLeft(pixel - old_pixel);
                    }
                    else if (CurrentScrollDirection == ScrollDirection.Right)
                    {
                        int old_pixel = this.MillisecondsToPixel(this.RulerPlayheadMilliseconds + timeInc);
                        this.RulerPlayheadMilliseconds = this.RulerPlayheadMilliseconds + timeInc;
                        if ((this.RulerEndPixel - this.MillisecondsToPixel(this.RulerPlayheadMilliseconds)) < this.CellWidth)
                            this.ScrollRight(old_pixel - pixel);
                    }
                }

                // Stops repeating once the item began this tick at the ruler's left or right end
                // pixel.
                if (CurrentScrollDirection == ScrollDirection.Left)
                {
                    if (pixel == this.RulerStartPixel)
                        this.keyboardTimer.Enabled = false;
                }
                else if (CurrentScrollDirection == ScrollDirection.Right && pixel == this.RulerEndPixel)
                {
                    this.keyboardTimer.Enabled = false;
                }

                this.Invalidate();
            }
        }

        /// <summary>
        /// Runs every 50 ms while the pointer rests at an edge, scrolling one cell per tick in
        /// CurrentScrollDirection and repainting.
        /// </summary>
        private void scrollTimer_Tick(object sender, EventArgs e)
        {
            switch (CurrentScrollDirection)
            {
                case ScrollDirection.Right:
                    ScrollRight();
                    break;
                case ScrollDirection.Left:
                    ScrollLeft();
                    break;
            }

            this.Invalidate();
        }

        /// <summary>
        /// Scrolls one cell right and drags the selected item along by one cell's worth of time
        /// (CellWidth * ms per pixel, truncated). The item can still move when the window is
        /// already at its last position, as long as the trim end lies before the video end. When
        /// neither can move, the timer stops.
        /// </summary>
        private void ScrollRight()
        {
            if (!ScrollingEnabled) return;

            //Allow greater extreme if trimming would not reach end
            if (((ScrollPosition < (ScrollMaximum - 1)) || (RulerTrimEndLocationMilliseconds < RulerOriginalEndMilliseconds)))
            {
                if (EndTrimMarkerSelected)
                    RulerTrimEndLocationMilliseconds += (int)(CellWidth * RulerMillisecondsPerPixel);

                if (StartTrimMarkerSelected)
                    RulerTrimStartLocationMilliseconds += (int)(CellWidth * RulerMillisecondsPerPixel);

                if (PlayheadSelected)
                    RulerPlayheadMilliseconds += (int)(CellWidth * RulerMillisecondsPerPixel);


                // The window start is rebuilt from whole cells; position 4 with 14-pixel cells at
                // 100 ms per pixel starts at 5600 ms. The duration is read before the start
                // changes, because it is computed from start and end, and keeping it keeps the
                // zoom.
                if (ScrollPosition < (ScrollMaximum - 1))
                {
                    ScrollPosition = ScrollPosition + 1;
                    int millisecond_scrolling_value = RulerCurrentDurationMilliseconds;

                    RulerCurrentStartMilliseconds = (int)(ScrollPosition * CellWidth * RulerMillisecondsPerPixel);
                    RulerCurrentEndMilliseconds = RulerCurrentStartMilliseconds + millisecond_scrolling_value;
                }
            }
            else
            {
                scrollTimer.Enabled = false;
            }
        }

        /// <summary>
        /// Mirror of ScrollRight for the left edge. At position 0, with the trim start already at
        /// the video start, the first such tick only clears a leftover ScrollPixel and returns; the
        /// next one stops the timer.
        /// </summary>
        private void ScrollLeft()
        {
            if (!ScrollingEnabled)
                return;

            //Allow greater extreme if trimming would not reach end
            if (ScrollPosition > 0 || RulerTrimStartLocationMilliseconds > RulerOriginalStartMilliseconds)
            {
                if (EndTrimMarkerSelected)
                    RulerTrimEndLocationMilliseconds -= (int)(CellWidth * RulerMillisecondsPerPixel);

                if (StartTrimMarkerSelected)
                    RulerTrimStartLocationMilliseconds -= (int)(CellWidth * RulerMillisecondsPerPixel);

                if (PlayheadSelected)
                    RulerPlayheadMilliseconds -= (int)(CellWidth * RulerMillisecondsPerPixel);


                if (ScrollPosition > 0)
                {
                    ScrollPosition = ScrollPosition - 1;
                    int millisecond_scrolling_value = RulerCurrentDurationMilliseconds;

                    RulerCurrentStartMilliseconds = (int)(ScrollPosition * CellWidth * RulerMillisecondsPerPixel);
                    RulerCurrentEndMilliseconds = RulerCurrentStartMilliseconds + millisecond_scrolling_value;
                }
            }
            else
            {
                if (ScrollPixel != 0)
                {
                    this.ScrollPixel = 0;
                    return;
                }
                else
                {
                    scrollTimer.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Called on right key press
        /// </summary>
        private void ScrollRight(int pixelAmount)
        {
            // Does nothing while scrolling is disabled, which the zoom handler sets whenever the
            // window covers the whole video.
            if (!ScrollingEnabled)
                return;

            //possible new scrollposition
            int new_pos = (int)Math.Floor(((float)(ScrollPosition * CellWidth + ScrollPixel + pixelAmount) / CellWidth));
            // The total offset ScrollPosition * CellWidth + ScrollPixel + pixelAmount is split
            // into whole cells and a remainder. At position 3, offset 10, 14-pixel cells and 6
            // pixels, the total of 58 becomes position 4 with offset 2. Reaching the last position
            // clamps there with offset 0 and stops edge scrolling.
            int new_pixel = (ScrollPosition * CellWidth + ScrollPixel + pixelAmount) % CellWidth;

            if (new_pos < this.ScrollMaximum - 1)
            {
                this.ScrollPixel = new_pixel;
                this.ScrollPosition = new_pos;
            }
            else
            {
                this.ScrollPixel = 0;
                this.ScrollPosition = this.ScrollMaximum - 1;
                this.scrollTimer.Enabled = false;
            }

            int millisecond_scrolling_value = RulerCurrentDurationMilliseconds;
            // The start includes ScrollPixel here, so the window can sit between cell boundaries.
            RulerCurrentStartMilliseconds = (int)((ScrollPosition * CellWidth + ScrollPixel) * RulerMillisecondsPerPixel);
            RulerCurrentEndMilliseconds = RulerCurrentStartMilliseconds + millisecond_scrolling_value;

        }

        /// <summary>
        /// Called on left key press
        /// </summary>
        private void ScrollLeft(int pixelAmount)
        {
            if (!ScrollingEnabled)
                return;

            //possible new scrollposition
            int new_pos = (int)Math.Floor(((float)(ScrollPosition * CellWidth + ScrollPixel - pixelAmount) / CellWidth));
            // Example: position 1, offset 3, 14-pixel cells and 5 pixels give 14 + 3 - 5 = 12,
            // which floors to 0, so the window clamps to position 0, offset 0. Negative totals
            // floor to a negative position and take the same clamp, so the negative remainder that
            // C# % gives for them is never stored.
            int new_pixel = (ScrollPosition * CellWidth + ScrollPixel - pixelAmount) % CellWidth;

            if (new_pos > 0)
            {
                this.ScrollPixel = new_pixel;
                this.ScrollPosition = new_pos;
            }
            else
            {

                this.ScrollPixel = 0;
                this.ScrollPosition = 0;
                this.scrollTimer.Enabled = false;
            }

            int millisecond_scrolling_value = RulerCurrentDurationMilliseconds;
            RulerCurrentStartMilliseconds = (int)((ScrollPosition * CellWidth + ScrollPixel) * RulerMillisecondsPerPixel);
            RulerCurrentEndMilliseconds = RulerCurrentStartMilliseconds + millisecond_scrolling_value;

        }

        /// <summary>
        /// Ends any drag, edge scroll or key repeat.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            keyboardTimer.Enabled = false;
            scrollTimer.Enabled = false;
            StartTrimMarkerSelected = false;
            EndTrimMarkerSelected = false;
            PlayheadSelected = false;
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            keyboardTimer.Enabled = false;
        }

        /// <summary>
        /// Rebuilds the window from whole cells at the current zoom, ignoring ScrollPixel.
        /// hScrollBar_Scroll and the playback-stopped handler zero ScrollPixel before calling it.
        /// </summary>
        public void ScrollToNewScrollPosition()
        {
            // Read before the start moves, since the duration is end minus start.
            int millisecond_scrolling_value = RulerCurrentDurationMilliseconds;
            RulerCurrentStartMilliseconds = (int)(ScrollPosition * CellWidth * RulerMillisecondsPerPixel);
            RulerCurrentEndMilliseconds = RulerCurrentStartMilliseconds + millisecond_scrolling_value;
        }

        /// <summary>
        /// Public scroll-bar handler. It acts only when the value differs from the current
        /// position, and it drops any sub-cell offset so the window snaps to a cell boundary.
        /// </summary>
        public void hScrollBar_Scroll(Object sender, ScrollEventArgs e)
        {
            if (ScrollPosition != e.NewValue)
            {
                this.ScrollPixel = 0;
                ScrollPosition = e.NewValue;
                ScrollToNewScrollPosition();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Rebuilds the window for zoom value v: CellWidth becomes 14 + 5v, and the window ends v
        /// tenths of the full length before the video end. For a 60000 ms video and v = 3, cells
        /// are 29 pixels wide and the window is 0..42000 ms. The scroll position returns to the
        /// start, and scrolling is disabled while the window covers the whole video.
        /// </summary>
        private void timelineZoomControl_ZoomChanged(object sender, ZoomChangedEventArgs e)
        {
            CellWidth = RulerCellWidthMin + (e.Value * RulerCellWidthStep);

            // Integer division: a 60005 ms video gives 6000 ms per step.
            int millisecond_scrolling_value = OriginalVideoEndMilliseconds / RulerZoomPercentage;

            RulerCurrentEndMilliseconds = OriginalVideoEndMilliseconds - (e.Value * millisecond_scrolling_value);

            this.ScrollPosition = ScrollPixel = 0;

            CalculateRulerStartMilliseconds();

            if ((RulerOriginalEndMilliseconds <= RulerCurrentEndMilliseconds) && (RulerOriginalStartMilliseconds >= RulerCurrentStartMilliseconds))
            {
                ScrollingEnabled = false;
            }
            else
            {
                ScrollingEnabled = true;
                // Uses the same cell-count formula as OnSizeChanged, but sets max + 2 with no
                // lower bound from the current position, since the position was just reset to 0.
                float ms_p = (float)this.RulerCurrentDurationMilliseconds / this.RulerWidthPixels;
                int max = (int)Math.Ceiling((this.RulerOriginalDurationMilliseconds / (ms_p * CellWidth)) - this.NumVisibleCells);
                ScrollMaximum = max + 2;
            }

            // Takes focus back from the slider so the arrow keys reach PreProcessMessage here.
            this.Focus();
            this.Invalidate();
        }

        /// <summary>
        /// Draws in layers: ticks first, then trim shading over them, then the trim markers, and
        /// the playhead last so it stays visible over the shading. Shading and markers appear only
        /// while TrimEnabled is true.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics currentGraphics = e.Graphics;
            Rectangle clippingRectangle = e.ClipRectangle;

            if (clippingRectangle.Width > 0 && clippingRectangle.Height > 0)
            {
                DrawRulerMarkings(e.Graphics, clippingRectangle, new Point(0, 0), new Size(clippingRectangle.Width, clippingRectangle.Height));
                if (this.TrimEnabled)
                {
                    DrawRulerTrimBackground(e.Graphics, clippingRectangle);
                    DrawRulerTrimMarkers(e.Graphics, clippingRectangle);
                }
                DrawRulerPlayheadMarker(e.Graphics, clippingRectangle);
            }
        }

        /// <summary>
        /// With AllPaintingInWmPaint set in Initialize, this background pass runs in the same paint
        /// cycle just before OnPaint.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            Graphics currentGraphics = e.Graphics;
            Rectangle clippingRectangle = e.ClipRectangle;

            if (clippingRectangle.Width > 0 && clippingRectangle.Height > 0)
            {
                DrawRulerBackground(e.Graphics, clippingRectangle);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Private Methods

        #region Designer Specific Methods

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion Designer Specific Methods

        #region Properties

        private ScrollDirection CurrentScrollDirection
        {
            get
            {
                return currentScrollDirection;
            }
            set
            {
                this.currentScrollDirection = value;
            }
        }
        private ScrollDirection currentScrollDirection = ScrollDirection.None;

        /// <summary>
        /// Scroll position in whole cells, stored in hScrollBar. It reads 0 and ignores writes
        /// until Initialize supplies the scroll bar.
        /// </summary>
        private int ScrollPosition
        {
            get
            {
                if (this.hScrollBar != null)
                    return this.hScrollBar.Value;
                else
                    return 0;
            }
            set
            {
                if (this.hScrollBar != null)
                    this.hScrollBar.Value = value;
            }
        }

        /// <summary>
        /// Pixel offset inside the current cell, 0..CellWidth - 1 when set by the pixel-scroll
        /// methods. RulerZeroPixel shifts the tick grid left by this amount.
        /// </summary>
        private int ScrollPixel
        {
            get;
            set;
        }


        /// <summary>
        /// Largest scroll bar value; the scroll methods treat positions as 0..ScrollMaximum - 1.
        /// </summary>
        private int ScrollMaximum
        {
            get
            {
                if (this.hScrollBar != null)
                    return this.hScrollBar.Maximum;
                else
                    return 0;
            }
            set
            {
                if (this.hScrollBar != null)
                    this.hScrollBar.Maximum = value;
            }
        }

        /// <summary>
        /// The enabled flag lives on the scroll bar, so disabling the bar also stops edge scrolling
        /// and pixel scrolling.
        /// </summary>
        private bool ScrollingEnabled
        {
            get
            {
                return (this.hScrollBar != null && this.hScrollBar.Enabled);
            }
            set
            {
                if (this.hScrollBar != null)
                    this.hScrollBar.Enabled = value;
            }
        }

        /// <summary>
        /// 1 once the window starts after the video start, so the tick loop begins at the second
        /// on-screen cell; 0 otherwise.
        /// </summary>
        private int FirstCell
        {
            get
            {
                return (RulerCurrentStartMilliseconds > RulerOriginalStartMilliseconds) ? 1 : 0;
            }
        }

        private int LastCell
        {
            get
            {
                return FirstCell + NumVisibleCells - 1;
            }
        }


        /// <summary>
        /// Cells needed to cover the usable width, rounded up; 600 pixels of 14-pixel cells gives
        /// ceil(42.86) = 43.
        /// </summary>
        private int NumVisibleCells
        {
            get
            {
                return (int)Math.Ceiling((double)RulerWidthPixels / CellWidth);
            }
        }

        private int cellWidth = RulerCellWidthMin;
        /// <summary>
        /// The setter clamps to 14..59, so zoom values above 9 all give 59.
        /// </summary>
        private int CellWidth
        {
            get
            {
                return cellWidth;
            }
            set
            {
                cellWidth = value;

                if (cellWidth < RulerCellWidthMin)
                {
                    cellWidth = RulerCellWidthMin;
                }

                if (cellWidth > RulerCellWidthMax)
                {
                    cellWidth = RulerCellWidthMax;
                }
            }
        }

        /// <summary>
        /// Backing field for TrimEnabled. Writing it directly skips both the initial pull-in and
        /// the focus clearing.
        /// </summary>
        public bool trimEnabled;
        /// <summary>
        /// Also decides what the trim getters report: while it is false they return the full video
        /// range, and the stored markers are left untouched.
        /// </summary>
        public bool TrimEnabled
        {
            get
            {
                return this.trimEnabled;
            }
            set
            {
                this.trimEnabled = value;
                // Only the first enabling pulls the markers in, after OpenVideo without a restored
                // slice, or after Reset or Close.
                if (this.trimEnabled && this.firstTrim)
                {
                    int InitialTrimMillTime = (int)Math.Round((this.RulerOriginalDurationMilliseconds * InitialTrimAmount));
                    this.RulerTrimStartLocationMilliseconds = this.RulerOriginalStartMilliseconds + InitialTrimMillTime;
                    this.RulerTrimEndLocationMilliseconds = this.RulerOriginalEndMilliseconds - InitialTrimMillTime;
                    firstTrim = false;
                }


                // Disabling trim drops marker focus, so the arrow keys go back to moving the
                // playhead.
                if (!value)
                {
                    StartTrimMarkerHasFocus = false;
                    EndTrimMarkerHasFocus = false;
                }
             
            }
        }
        /// <summary>
        /// True while the trim markers have not yet been placed; cleared by the first enabling or
        /// by a restored TimeSlice.
        /// </summary>
        public bool firstTrim = true;

        /// <summary>
        /// Reads the full video start while trimming is off. Writes clamp to [video start, stored
        /// end - 1000], pull the playhead forward if it would fall before the new start, and report
        /// to timeline unless closed. Example: with the end at 10000, writing 9500 stores 9000.
        /// </summary>
        public int RulerTrimStartLocationMilliseconds
        {
            get
            {
                if (TrimEnabled)
                {
                    return rulerTrimStartLocationMilliseconds;
                }
                else
                {
                    return rulerOriginalStartMilliseconds;
                }
            }
            set
            {
                if (value < RulerOriginalStartMilliseconds)
                {
                    rulerTrimStartLocationMilliseconds = RulerOriginalStartMilliseconds;
                }
                else if (value > (rulerTrimEndLocationMilliseconds - MinimumTrimMilliseconds))
                {
                    rulerTrimStartLocationMilliseconds = rulerTrimEndLocationMilliseconds - MinimumTrimMilliseconds;
                }
                else
                {
                    rulerTrimStartLocationMilliseconds = value;
                }

                if (rulerTrimStartLocationMilliseconds > RulerPlayheadMilliseconds)
                {
                    RulerPlayheadMilliseconds = rulerTrimStartLocationMilliseconds;
                }


                //Attempt to watch for events in order to update the properties window
                if (this.timeline != null && !this.closed)
                {
                    this.timeline.OnTrimStartPositionChange(rulerTrimStartLocationMilliseconds);
                }

            }
        }

        /// <summary>
        /// Reads the full video end while trimming is off. Writes clamp to [stored start + 1000,
        /// video end], pull the playhead back if it lies past the new end, and report to timeline
        /// unless closed. Example: with the start at 3000, writing 3500 stores 4000.
        /// </summary>
        public int RulerTrimEndLocationMilliseconds
        {
            get
            {
                if (TrimEnabled)
                {
                    return rulerTrimEndLocationMilliseconds;
                }
                else
                {
                    return rulerOriginalEndMilliseconds;
                }
            }
            set
            {
                if (value > RulerOriginalEndMilliseconds)
                {
                    rulerTrimEndLocationMilliseconds = RulerOriginalEndMilliseconds;
                }
                else if (value < (rulerTrimStartLocationMilliseconds + MinimumTrimMilliseconds))
                {
                    rulerTrimEndLocationMilliseconds = rulerTrimStartLocationMilliseconds + MinimumTrimMilliseconds;
                }
                else
                {
                    rulerTrimEndLocationMilliseconds = value;
                }

                if (rulerTrimEndLocationMilliseconds < RulerPlayheadMilliseconds)
                {
                    RulerPlayheadMilliseconds = rulerTrimEndLocationMilliseconds;
                }


                //Attempt to watch for events in order to update the properties window
                if (this.timeline != null && !this.closed)
                {
                    this.timeline.OnTrimEndPositionChange(rulerTrimEndLocationMilliseconds);
                }

            }
        }

        /// <summary>
        /// Set from MouseDown on the start handle until MouseUp; while set, mouse moves and edge
        /// scrolls drag the start marker.
        /// </summary>
        private bool StartTrimMarkerSelected
        {
            get
            {
                return startTrimMarkerSelected;
            }
            set
            {
                startTrimMarkerSelected = value;
            }
        }
        private bool startTrimMarkerSelected = false;

        /// <summary>
        /// Keyboard focus decides what the arrow keys move, and unlike the selection flags it
        /// survives MouseUp.
        /// </summary>
        private bool StartTrimMarkerHasFocus
        {
            get
            {
                return startTrimMarkerHasFocus;
            }
            set
            {
                startTrimMarkerHasFocus = value;
            }
        }
        private bool startTrimMarkerHasFocus = false;

        private bool EndTrimMarkerSelected
        {
            get
            {
                return endTrimMarkerSelected;
            }
            set
            {
                endTrimMarkerSelected = value;
            }
        }
        private bool endTrimMarkerSelected = false;

        private bool EndTrimMarkerHasFocus
        {
            get
            {
                return endTrimMarkerHasFocus;
            }
            set
            {
                endTrimMarkerHasFocus = value;
            }
        }
        private bool endTrimMarkerHasFocus = false;

        private bool PlayheadSelected
        {
            get
            {
                return playheadSelected;
            }
            set
            {
                playheadSelected = value;
            }
        }
        private bool playheadSelected = false;

        /// <summary>
        /// Writes clamp to the trim range as the trim getters report it, which is the whole video
        /// when trimming is off, and then report to timeline. The player event handlers write the
        /// field directly and skip both steps.
        /// </summary>
        public int RulerPlayheadMilliseconds
        {
            get
            {
                return rulerPlayheadMilliseconds;
            }
            set
            {
                if (value < RulerTrimStartLocationMilliseconds)
                {
                    rulerPlayheadMilliseconds = RulerTrimStartLocationMilliseconds;
                }
                else if (value > RulerTrimEndLocationMilliseconds)
                {
                    rulerPlayheadMilliseconds = RulerTrimEndLocationMilliseconds;
                }
                else
                {
                    rulerPlayheadMilliseconds = value;
                }

                //Attempt to watch for events in order to update the properties window
                if (this.timeline != null)
                {
                    this.timeline.OnPlayheadPositionChange(rulerPlayheadMilliseconds);
                }


            }
        }

        private int rulerTrimStartLocationMilliseconds;
        private int rulerTrimEndLocationMilliseconds;
        private int rulerPlayheadMilliseconds;

        private int RulerOriginalStartMilliseconds
        {
            get
            {
                return rulerOriginalStartMilliseconds;
            }
            set
            {
                rulerOriginalStartMilliseconds = value;
            }
        }

        private int RulerCurrentStartMilliseconds
        {
            get
            {
                return rulerCurrentStartMilliseconds;
            }
            set
            {
                rulerCurrentStartMilliseconds = value;
            }
        }

        private int RulerOriginalEndMilliseconds
        {
            get
            {
                return rulerOriginalEndMilliseconds;
            }
            set
            {
                rulerOriginalEndMilliseconds = value;
            }
        }

        private int RulerCurrentEndMilliseconds
        {
            get
            {
                return rulerCurrentEndMilliseconds;
            }
            set
            {
                rulerCurrentEndMilliseconds = value;
            }
        }

        public int OriginalVideoEndMilliseconds
        {
            get
            {
                return originalVideoEndMilliseconds;
            }
            set
            {
                this.originalVideoEndMilliseconds = value;
            }
        }

        private int rulerOriginalStartMilliseconds;
        private int rulerCurrentStartMilliseconds;
        private int rulerOriginalEndMilliseconds;
        private int rulerCurrentEndMilliseconds;
        private int originalVideoEndMilliseconds;

        /// <summary>
        /// Length of the visible window. Every scroll step reads it before moving the start, so the
        /// window keeps its length.
        /// </summary>
        private int RulerCurrentDurationMilliseconds
        {
            get
            {
                return RulerCurrentEndMilliseconds - RulerCurrentStartMilliseconds;
            }
        }

        private int RulerOriginalDurationMilliseconds
        {
            get
            {
                return RulerOriginalEndMilliseconds - RulerOriginalStartMilliseconds;
            }
        }

        /// <summary>
        /// Usable ruler width: the client width minus a 1-pixel padding on each side where the
        /// window touches the video start (while unscrolled) or the video end. A 602-pixel control
        /// showing the whole video gives 600.
        /// </summary>
        private int RulerWidthPixels
        {
            get
            {
                int tmpLeftPadding = 0;
                int tmpRightPadding = 0;
                if (RulerCurrentStartMilliseconds == RulerOriginalStartMilliseconds && ScrollPosition == 0)
                    tmpLeftPadding = RulerPaddingLeft;
                if (RulerCurrentEndMilliseconds == RulerOriginalEndMilliseconds)
                    tmpRightPadding = RulerPaddingRight;
                return this.ClientSize.Width - tmpLeftPadding - tmpRightPadding;
            }
        }

        private int lastRulerWidthPixels;
        public int LastRulerWidthPixels
        {
            get
            {
                return lastRulerWidthPixels;
            }
            set
            {
                lastRulerWidthPixels = value;
            }
        }

        /// <summary>
        /// Left padding appears only while the window starts at the video start.
        /// </summary>
        private int RulerStartPixel
        {
            get
            {
                return (RulerCurrentStartMilliseconds == RulerOriginalStartMilliseconds) ? RulerPaddingLeft : 0;
            }
        }

        private int RulerEndPixel
        {
            get
            {
                if (RulerCurrentEndMilliseconds == RulerOriginalEndMilliseconds)
                    return this.ClientSize.Width - RulerPaddingRight;
                else
                    return this.ClientSize.Width;
            }
        }

        /// <summary>
        /// x of on-screen cell 0. Subtracting ScrollPixel slides the tick grid left as the window
        /// moves within a cell.
        /// </summary>
        private int RulerZeroPixel
        {
            get
            {
                return RulerStartPixel - ScrollPixel;
            }
        }

        /// <summary>
        /// Scale of the current window; 60000 ms over 600 pixels is 100 ms per pixel, and zooming
        /// in shortens the window and lowers this value.
        /// </summary>
        private float RulerMillisecondsPerPixel
        {
            get
            {
                return (float)RulerCurrentDurationMilliseconds / RulerWidthPixels;
            }
        }

        private float RulerOriginalMillisecondsPerPixel
        {
            get
            {
                return (float)RulerOriginalDurationMilliseconds / RulerWidthPixels;
            }
        }

        #endregion Properties

        #region Events

        /// <summary>
        /// Follows playback. If the new position is past the right end, the window jumps ahead by
        /// whole cells: at 1400 ms per cell, a position 70000 ms past the window start adds 50 to
        /// the scroll position, capped at the last position. If the position is in the right half,
        /// the window slides by the pixel distance the playhead moved. The field is then written
        /// directly, skipping the trim clamp and the timeline notification.
        /// </summary>
        private void videoPlayerEventProvider_CurrentPositionChange(Int32 positionMilliseconds)
        {
            int playHeadPixel = MillisecondsToPixel(positionMilliseconds);
            int rulerPlayheadPixel = MillisecondsToPixel(rulerPlayheadMilliseconds);

            //always scroll to the playhead if it moves out of the window
            if (playHeadPixel > RulerEndPixel)
            {
                //amount to scroll
                int diff = positionMilliseconds - RulerCurrentStartMilliseconds;
                //number of scrollable positions (cells)
                int pos_diff = (int)Math.Floor(diff / (CellWidth * RulerMillisecondsPerPixel));
                //new scroll position (cell)
                int new_pos_diff = this.ScrollPosition + pos_diff;
                //ensure we don't scroll pass the limit of our scrollable postions
                this.ScrollPosition = Math.Min(new_pos_diff, this.ScrollMaximum - 1);
                this.ScrollToNewScrollPosition();
            }
            //attempt to shift the scroll position forwards when we are in the right portion of the current window
            else if (playHeadPixel / (float)this.RulerWidthPixels > 0.5f)
            {
                this.ScrollRight(playHeadPixel - rulerPlayheadPixel);
            }
            rulerPlayheadMilliseconds = positionMilliseconds;

            this.Invalidate();
        }

        /// <summary>
        /// When playback stops, the playhead returns to the trim start, written directly without
        /// notifying timeline, and the window goes back to the video start.
        /// </summary>
        private void videoPlayerEventProvider_PlaybackStopped()
        {
            rulerPlayheadMilliseconds = RulerTrimStartLocationMilliseconds;
            ScrollPosition = ScrollPixel = 0;
            ScrollToNewScrollPosition();
            this.Invalidate();
        }
        #endregion Events
    }
}
