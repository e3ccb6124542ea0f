/*
 * A custom-painted status strip showing playback position, total duration, trim start, end and
 * length, source and crop sizes, and an error message with a "learn more about codecs" link.
 * Initialize hooks the panel to timeline and video player events. The handlers write into
 * properties whose setters invalidate the control, and OnPaint reads the values back and draws
 * them into fixed-width sections measured from the right edge. A position change invalidates only
 * a small rectangle, and OnPaint spots that clip so it redraws just that value. BeginUpdate and
 * EndUpdate hold back full repaints from the other setters until EndUpdate repaints once.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.ComponentModel;

using Zaldaren.Drawing;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Common.Video.Encoding.UI
{
    public class ControlButtonsPanel : System.Windows.Forms.Panel
    {
        /// <summary>
        /// Fill behind the right-hand label section, and the only fill used when just the position
        /// value is repainted.
        /// </summary>
        private static readonly Color SelectionBackgroundColor = Color.FromArgb(217, 222, 231);
        private static readonly Color RulerBackgroundFrameColor = Color.FromArgb(166, 172, 182);
        private static readonly Color RulerBackgroundTopColor = Color.FromArgb(228, 232, 239);
        private static readonly Color RulerBackgrounMidColor = Color.FromArgb(207, 213, 225);
        private static readonly Color RulerBackgroundBottomColor = Color.FromArgb(226, 230, 238);
        private static readonly Color RulerTextColor = Color.FromArgb(90, 97, 109);
        private static readonly Color RulerErrorColor = Color.Red;

        private Zaldaren.Windows.Forms.LearnMoreLabel learnMoreAboutCodecsLabel;
        private bool updating;
        /// <summary>
        /// Times are kept as float milliseconds; the event handlers pass in int values.
        /// </summary>
        private float currentPosition;
        private float totalDuration;
        private float trimStart;
        private float trimEnd;
        private float trimDuration;
        private string sourceSize = "0x0";
        private string cropSize = "0x0";
        /// <summary>
        /// Length of the open video, set by OpenVideo and zeroed by Close; it is passed as the
        /// second argument to every TimeToString call in OnPaint.
        /// </summary>
        private float duration;
        private string error = "";
        /// <summary>
        /// Area of the position value, recomputed on each paint. The CurrentPosition setter
        /// invalidates only this area, and OnPaint compares its clip rectangle against it to choose
        /// the partial redraw.
        /// </summary>
        private Rectangle currentPositionRect = Rectangle.Empty;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public ControlButtonsPanel()
            :
            base()
        {
            // User paint, paint only in WM_PAINT and double buffering together let OnPaint draw
            // everything itself without flicker.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);

            this.TabStop = true;

            Font = new Font("Tahoma", 8.25f);

            SuspendLayout();

            learnMoreAboutCodecsLabel = new LearnMoreLabel();

            learnMoreAboutCodecsLabel.BackColor = Color.Transparent;
            learnMoreAboutCodecsLabel.LeftMargin = 20;
            learnMoreAboutCodecsLabel.Text = "Learn more about codecs";
            learnMoreAboutCodecsLabel.Visible = true;

            // The position is worked out once from the client area as it is at construction (125
            // px from the left, 10 px above the bottom); nothing here moves it if the panel is
            // resized later.
            learnMoreAboutCodecsLabel.Location = new Point(ClientRectangle.Left + 125, ClientRectangle.Bottom - learnMoreAboutCodecsLabel.Size.Height - 10);
            learnMoreAboutCodecsLabel.HelpRequested += new HelpEventHandler(learnMoreAboutCodecsLabel_HelpRequested);

            Controls.Add(learnMoreAboutCodecsLabel);

            ResumeLayout();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Paints in one of two ways. When the clip equals currentPositionRect, only that box is
        /// refilled and the position redrawn. If anything else was invalidated too, the clip is
        /// larger, so the full strip, separators and every label are drawn.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // first draw a new background if necessary
            using (SolidBrush backgroundColor = new SolidBrush(SelectionBackgroundColor))
            {
                // determine on which rectangle we have to draw
                // only redraw the portion of the control that
                // needs to be redrawn!
                if (e.ClipRectangle == currentPositionRect)
                {
                    // Recomputed from the current client area before filling, so the box matches
                    // the one the full paint uses.
                    currentPositionRect = new Rectangle(ClientRectangle.Right - 335,
                        ClientRectangle.Top + 14, 55, 11);
                    e.Graphics.FillRectangle(backgroundColor, currentPositionRect);
                    DrawInfoText(e.Graphics, TypeToUIConverter.TimeToString(CurrentPosition, duration, false),
                        currentPositionRect);
                }
                else
                {

                    using (Brush backgroundFrameColor = new SolidBrush(RulerBackgroundFrameColor))
                    {
                        using (Pen frameBorder = new Pen(backgroundFrameColor))
                        {
                            // draw the background
                            e.Graphics.FillRectangle(backgroundFrameColor, ClientRectangle);

                            // The white fill is shifted down one pixel, so the top row keeps the
                            // frame colour as a one-pixel line.
                            Rectangle r = ClientRectangle;
                            r.Offset(0, 1);

                            e.Graphics.FillRectangle(Brushes.White, r);

                            using (SolidBrush topColor = new SolidBrush(RulerBackgroundTopColor))
                            {
                                // Inset 1 px left, right and top and 2 px at the bottom, so a
                                // one-pixel white edge shows around the top-colour fill.
                                r = Rectangle.FromLTRB(r.Left + 1, r.Top + 1, r.Right - 1, r.Bottom - 2);

                                e.Graphics.FillRectangle(topColor, r);
                            }

                            // section dealing with Position on light blue background
                            {
                                // The value sections are measured from the right edge. With a
                                // client width of 800, the label section starts at x 379, the trim
                                // section at 530 and the source section at 680.
                                int LabelSectionWidth = 420;

                                e.Graphics.FillRectangle(backgroundColor,
                                    new Rectangle(ClientRectangle.Right - LabelSectionWidth - 1,
                                        ClientRectangle.Top + 2, LabelSectionWidth, ClientRectangle.Height - 3));

                                // The error text sits two pixels higher while the learn-more link
                                // is visible, which the Error setter arranges whenever an error is
                                // set.
                                int top = learnMoreAboutCodecsLabel.Visible ? 25 : 27;

                                // error label
                                Rectangle errorLabelRect = ClientRectangle;
                                // The error area runs from 125 px in from the left to 10 px short
                                // of the label section, so it shrinks as the panel narrows.
                                Rectangle errorDisplayRectangle = Rectangle.FromLTRB(errorLabelRect.Left + 125,
                                    ClientRectangle.Top + top, ClientRectangle.Right - LabelSectionWidth - 10, ClientRectangle.Height - 2);

                                DrawErrorText(e.Graphics, Error, errorDisplayRectangle);

                                // position labels
                                e.Graphics.DrawLine(Pens.White, ClientRectangle.Right - LabelSectionWidth - 1,
                                    ClientRectangle.Top + 2, ClientRectangle.Right - LabelSectionWidth - 1, ClientRectangle.Height - 2);

                                // A white line, a frame line and a white line side by side make a
                                // raised divider at the left edge of the label section. The trim
                                // and source dividers below use only two lines and stop 10 px
                                // short of the top and 11 px short of the bottom.
                                e.Graphics.DrawLine(frameBorder, ClientRectangle.Right - LabelSectionWidth,
                                    ClientRectangle.Top, ClientRectangle.Right - LabelSectionWidth, ClientRectangle.Height);

                                e.Graphics.DrawLine(Pens.White, ClientRectangle.Right - LabelSectionWidth + 1,
                                    ClientRectangle.Top + 2, ClientRectangle.Right - LabelSectionWidth + 1, ClientRectangle.Height - 2);

                                // section dealing with Trim on greyish background
                                int TrimSectionWidth = 270;

                                e.Graphics.DrawLine(Pens.White, ClientRectangle.Right - TrimSectionWidth - 1,
                                    ClientRectangle.Top + 10, ClientRectangle.Right - TrimSectionWidth - 1, ClientRectangle.Height - 11);

                                e.Graphics.DrawLine(frameBorder, ClientRectangle.Right - TrimSectionWidth,
                                    ClientRectangle.Top + 10, ClientRectangle.Right - TrimSectionWidth, ClientRectangle.Height - 11);

                                // section dealing with Source on greyish background
                                int sourceSectionWidth = 120;

                                e.Graphics.DrawLine(Pens.White, ClientRectangle.Right - sourceSectionWidth - 1,
                                    ClientRectangle.Top + 10, ClientRectangle.Right - sourceSectionWidth - 1, ClientRectangle.Height - 11);

                                e.Graphics.DrawLine(frameBorder, ClientRectangle.Right - sourceSectionWidth,
                                    ClientRectangle.Top + 10, ClientRectangle.Right - sourceSectionWidth, ClientRectangle.Height - 11);

                                // draw the labels
                                // values
                                {


                                    // DrawInfoText right-aligns text, so each caption ends at its
                                    // rectangle's right edge: "Position:" at Right-333, and its
                                    // value, in the 55 px box starting at Right-335, at Right-280.
                                    Rectangle rTotalDurationLabel = new Rectangle(ClientRectangle.Right - LabelSectionWidth - 1,
                                        ClientRectangle.Top + 14, 88, 11);
                                    DrawInfoText(e.Graphics, "Position:", rTotalDurationLabel);
                                    // Stored so later position-only repaints know which area to
                                    // invalidate and match.
                                    currentPositionRect = new Rectangle(ClientRectangle.Right - 335,
                                        ClientRectangle.Top + 14, 55, 11);
                                    DrawInfoText(e.Graphics, TypeToUIConverter.TimeToString(CurrentPosition, duration, false),
                                        currentPositionRect);
                                    DrawInfoText(e.Graphics, "Total Duration:", new Rectangle(ClientRectangle.Right - LabelSectionWidth - 1,
                                        ClientRectangle.Top + 32, 88, 11));
                                    DrawInfoText(e.Graphics, TypeToUIConverter.TimeToString(TotalDuration, duration, false),
                                        new Rectangle(ClientRectangle.Right - 335,
                                        ClientRectangle.Top + 32, 55, 11));
                                    // A caption and its value in the trim section share a left
                                    // edge, but the caption box is 88 px wide and the value box
                                    // 140 px. With right alignment the captions end at Right-182
                                    // and the values at Right-130.
                                    DrawInfoText(e.Graphics, "Trim Start:", new Rectangle(ClientRectangle.Right - TrimSectionWidth,
                                        ClientRectangle.Top + 14, 88, 11));
                                    DrawInfoText(e.Graphics, TypeToUIConverter.TimeToString(TrimStart, duration, false),
                                        new Rectangle(ClientRectangle.Right - TrimSectionWidth,
                                        ClientRectangle.Top + 14, 140, 11));
                                    DrawInfoText(e.Graphics, "Trim End:", new Rectangle(ClientRectangle.Right - TrimSectionWidth,
                                        ClientRectangle.Top + 32, 88, 11));
                                    DrawInfoText(e.Graphics, TypeToUIConverter.TimeToString(TrimEnd, duration, false),
                                        new Rectangle(ClientRectangle.Right - TrimSectionWidth,
                                        ClientRectangle.Top + 32, 140, 11));
                                    DrawInfoText(e.Graphics, "Trim Duration:", new Rectangle(ClientRectangle.Right - TrimSectionWidth,
                                        ClientRectangle.Top + 51, 88, 11));
                                    DrawInfoText(e.Graphics, TypeToUIConverter.TimeToString(TrimDuration, duration, false),
                                        new Rectangle(ClientRectangle.Right - TrimSectionWidth,
                                        ClientRectangle.Top + 51, 140, 11));
                                    // The same scheme in the source section: 55 px caption boxes
                                    // and 110 px value boxes, so the sizes end 10 px from the
                                    // right edge.
                                    DrawInfoText(e.Graphics, "Source:", new Rectangle(ClientRectangle.Right - sourceSectionWidth,
                                        ClientRectangle.Top + 14, 55, 11));
                                    DrawInfoText(e.Graphics, SourceSize, new Rectangle(ClientRectangle.Right - sourceSectionWidth,
                                        ClientRectangle.Top + 14, 110, 11));
                                    DrawInfoText(e.Graphics, "Crop:", new Rectangle(ClientRectangle.Right - sourceSectionWidth,
                                        ClientRectangle.Top + 32, 55, 11));
                                    DrawInfoText(e.Graphics, CropSize, new Rectangle(ClientRectangle.Right - sourceSectionWidth,
                                        ClientRectangle.Top + 32, 110, 11));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws text right-aligned, vertically centred and on a single line. It first draws a
        /// white copy one pixel lower, then the text colour in place, which gives an embossed look.
        /// rect is a struct passed by value, so the offsets do not reach the caller.
        /// </summary>
        private void DrawInfoText(Graphics g, string text, Rectangle rect)
        {
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = StringAlignment.Far;
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.None;
                format.FormatFlags = StringFormatFlags.NoWrap;

                // This setting stays on the shared Graphics for whatever else is drawn in the same
                // paint.
                g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

                // draw the shadow
                rect.Offset(0, 1);
                g.DrawString(text, this.Font, Brushes.White, rect, format);

                // draw the string
                rect.Offset(0, -1);

                using (SolidBrush rulerTextColor = new SolidBrush(RulerTextColor))
                {
                    g.DrawString(text, this.Font, rulerTextColor, rect, format);
                }
            }
        }

        /// <summary>
        /// Draws in the same white-shadow way as DrawInfoText but with a default StringFormat, so
        /// the message is left-aligned and wraps within the rectangle, in the link colour.
        /// </summary>
        private void DrawErrorText(Graphics g, string text, Rectangle rect)
        {
            using (StringFormat format = new StringFormat())
            {
                g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                // draw the shadow
                rect.Offset(0, 1);
                g.DrawString(text, this.Font, Brushes.White, rect, format);
                // draw the string
                rect.Offset(0, -1);

                using (SolidBrush rulerTextColor = new SolidBrush(ZaldarenColors.LinkColor))
                {
                    g.DrawString(text, this.Font, rulerTextColor, rect, format);
                }
            }
        }

        #region methods
        /// <summary>
        /// Holds back the full invalidation done by the trim, duration, size, error and learn-more
        /// setters. CurrentPosition still invalidates its own box.
        /// </summary>
        public void BeginUpdate()
        {
            updating = true;
        }

        /// <summary>
        /// Clears the flag and repaints once. Calls are not counted, so one EndUpdate ends any
        /// number of earlier BeginUpdate calls.
        /// </summary>
        public void EndUpdate()
        {
            updating = false;

            Invalidate();
        }

        #endregion methods

        #region eventHandling

        /// <summary>
        /// Each call adds a further handler to every event, so it should be called once per pair of
        /// providers. After that, position, trim, crop and source changes reach the panel through
        /// the properties below.
        /// </summary>
        public void Initialize(ITimelineEventProvider timelineEventProvider, IVideoPlayerEventProvider videoPlayerEventProvider)
        {
            timelineEventProvider.TrimStartPositionChange += new TimelineTrimStartPositionChangeEventHandler(timelineEventProvider_TrimStartPositionChange);
            timelineEventProvider.TrimEndPositionChange += new TimelineTrimEndPositionChangeEventHandler(timelineEventProvider_TrimEndPositionChange);
            timelineEventProvider.PlayheadPositionChange += new TimelinePlayheadPositionChangeEventHandler(timelineEventProvider_PlayheadPositionChange);
            timelineEventProvider.TrimToggled += new TimelineTrimToggledEventHandler(timelineEventProvider_TrimToggled);

            videoPlayerEventProvider.CurrentPositionChange += new VideoPlayerPositionChangeEventHandler(videoPlayerEventProvider_CurrentPositionChange);
            videoPlayerEventProvider.PlaybackStopped += new VideoPlayerPlaybackStoppedEventHandler(videoPlayerEventProvider_PlaybackStopped);
            videoPlayerEventProvider.CroppingRectangleChanged += new VideoPlayerCroppingRectangleChangeEventHandler(videoPlayerEventProvider_CroppingRectangleChanged);
            videoPlayerEventProvider.SourceVideoChanged += new VideoPlayerSourceVideoChanged(videoPlayerEventProvider_SourceVideoChanged);
        }

        /// <summary>
        /// Sets trim to cover the whole video. For a 90,000 ms video, TrimStart is 0, TrimEnd
        /// 90,000, and TrimDuration and TotalDuration are both 90,000. Each setter invalidates
        /// unless wrapped in BeginUpdate and EndUpdate. Current position, sizes and error are left
        /// as they were.
        /// </summary>
        public void OpenVideo(Video video)
        {
            duration = video.DurationMilliseconds;
            TrimStart = 0;
            TrimEnd = duration;
            TrimDuration = TrimEnd - TrimStart;
            TotalDuration = TrimEnd - TrimStart;
        }

        /// <summary>
        /// Zeroes the times and resets both sizes to "0x0"; CurrentPosition and Error are not
        /// changed.
        /// </summary>
        public void Close()
        {
            duration = 0;
            TrimStart = 0;
            TrimEnd = 0;
            TrimDuration = 0;
            TotalDuration = 0;
            CropSize = "0x0";
            SourceSize = "0x0";
        }

        /// <summary>
        /// Shown as width x height, for example a 640 by 360 crop becomes "640x360".
        /// </summary>
        private void videoPlayerEventProvider_CroppingRectangleChanged(Rectangle croppingRectangle)
        {
            CropSize = croppingRectangle.Width + "x" + croppingRectangle.Height;
        }

        private void videoPlayerEventProvider_SourceVideoChanged(Size videoSize)
        {
            SourceSize = videoSize.Width + "x" + videoSize.Height;
        }

        /// <summary>
        /// Stopping playback puts the position display back to zero.
        /// </summary>
        private void videoPlayerEventProvider_PlaybackStopped()
        {
            CurrentPosition = 0;
        }

        private void videoPlayerEventProvider_CurrentPositionChange(int positionMilliseconds)
        {
            CurrentPosition = positionMilliseconds;
        }

        private void timelineEventProvider_PlayheadPositionChange(int positionMilliseconds)
        {
            CurrentPosition = positionMilliseconds;
        }

        /// <summary>
        /// The trim length is recomputed from both ends: a start of 2000 and an end of 7500 give
        /// 5500.
        /// </summary>
        private void timelineEventProvider_TrimEndPositionChange(int positionMilliseconds)
        {
            TrimEnd = (float)positionMilliseconds;
            TrimDuration = TrimEnd - TrimStart;
        }

        private void timelineEventProvider_TrimStartPositionChange(int positionMilliseconds)
        {
            TrimStart = (float)positionMilliseconds;
            TrimDuration = TrimEnd - TrimStart;
        }

        /// <summary>
        /// The given start and end are applied and the length recomputed whether trimming is being
        /// switched on or off.
        /// </summary>
        private void timelineEventProvider_TrimToggled(bool enabled, int trimStartPositionMilliseconds,
            int trimEndPositionMilliseconds)
        {
            TrimStart = trimStartPositionMilliseconds;
            TrimEnd = trimEndPositionMilliseconds;
            TrimDuration = TrimEnd - TrimStart;
        }

        #endregion
        
        #region event handlers
        /// <summary>
        /// Launches the codecs help target held in resources. When it starts, the request is marked
        /// handled. If starting throws, Handled is set to false so the help request is not treated
        /// as dealt with.
        /// </summary>
        private void learnMoreAboutCodecsLabel_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // show the help
            using (Process p = new Process())
            {
                p.StartInfo.FileName = @Zaldaren.Common.Video.Encoding.UI.Properties.Resources.REDIRECT_LINK_CODECS;
                try
                {
                    p.Start();
                    hlpevent.Handled = true;
                }
                catch
                {
                    hlpevent.Handled = false;
                }
            }
        }
        #endregion

        #region properties

        /// <summary>
        /// The setter invalidates only currentPositionRect, and does so even while updating, so
        /// frequent playback ticks repaint just the position box and OnPaint takes its partial
        /// branch.
        /// </summary>
        public float CurrentPosition
        {
            get
            {
                return currentPosition;
            }
            set
            {
                currentPosition = value;

                Invalidate(currentPositionRect);
            }
        }

        public float TotalDuration
        {
            get
            {
                return totalDuration;
            }
            set
            {
                totalDuration = value;

                // While updating, only the field changes; EndUpdate does the repaint.
                if (!updating)
                {
                    Invalidate();
                }
            }
        }

        public float TrimStart
        {
            get
            {
                return trimStart;
            }
            set
            {
                trimStart = value;

                if (!updating)
                {
                    Invalidate();
                }
            }
        }

        public float TrimEnd
        {
            get
            {
                return trimEnd;
            }
            set
            {
                trimEnd = value;

                if (!updating)
                {
                    Invalidate();
                }
            }
        }

        public float TrimDuration
        {
            get
            {
                return trimDuration;
            }
            set
            {
                trimDuration = value;

                if (!updating)
                {
                    Invalidate();
                }
            }
        }

        public string SourceSize
        {
            get
            {
                return sourceSize;
            }
            set
            {
                sourceSize = value;

                if (!updating)
                {
                    Invalidate();
                }
            }
        }

        public string CropSize
        {
            get
            {
                return cropSize;
            }
            set
            {
                cropSize = value;

                if (!updating)
                {
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// A non-empty message shows the learn-more link and an empty or null one hides it. The
        /// link's visibility also decides how high OnPaint places the error text.
        /// </summary>
        public string Error
        {
            get
            {
                return error;
            }
            set
            {
                error = value;

                if (!String.IsNullOrEmpty(value))
                    learnMoreAboutCodecsLabel.Visible = true;
                else
                    learnMoreAboutCodecsLabel.Visible = false;

                if (!updating)
                {
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Write-only. It overrides the visibility the Error setter chose until Error is set again.
        /// </summary>
        public bool ShowLearnMore
        {
            set
            {
                learnMoreAboutCodecsLabel.Visible = value;

                if (!updating)
                {
                    Invalidate();
                }
            }
        }

        #endregion
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
