/*
 * Draws a status strip of read-only text blocks: current position and total duration, trim start,
 * end and duration, and source and crop size. An error message sits at the left, and all values
 * are kept in sync with timeline and video-player events. Blocks are laid out right to left: the
 * size block hugs the right edge, the trim block sits left of it, the position block left of that,
 * and the error text fills the space from x 125 up to the position block. Column widths are
 * measured once with the paint Graphics and cached until a resize or a new source video clears
 * them. Setters repaint the whole panel unless BeginUpdate is in effect, while CurrentPosition
 * repaints only its own value cell.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Video.Design.Interfaces;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Video.Design.CustomControls
{
    [ToolboxItem(false)]
    public sealed class ControlButtonsPanel : Panel
    {
        #region Constructors

        public ControlButtonsPanel()
        {
            // UserPaint, AllPaintingInWmPaint and DoubleBuffer together make all drawing happen in
            // OnPaint into an off-screen buffer with no separate background erase, so frequent
            // position updates do not flicker.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);

            TabStop = true;
        }

        #endregion


        #region Methods

        /// <summary>
        /// Dropping the cached layouts makes the next paint re-measure every block against the new
        /// client width. base.OnSizeChanged is called, so SizeChanged subscribers are raised.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            ResetPositions();
            base.OnSizeChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Layout must be computed before any rectangle below is built, because
            // ButtonDividerLocation and every block read the cached positions.
            InitializePositions(e.Graphics);

            var top = 27;

            // The error text begins 27 pixels below the top, runs from x 125 to
            // ButtonDividerLocation and stops 2 pixels above the bottom.
            Rectangle errorRect = Rectangle.FromLTRB(ClientRectangle.Left + 125, ClientRectangle.Top + top, ButtonDividerLocation, ClientRectangle.Height - 2);
            DrawErrorText(e.Graphics, Error, errorRect);

            // Each label is drawn right-aligned in its own column, and its value in a second
            // column LabelValueSpace pixels further right; later rows reuse the same rectangles
            // with only Y moved.
            Rectangle labelRect = new Rectangle(positionInfo.Left, TextTop(1), positionInfo.LabelWidth, 11);
            Rectangle valueRect = new Rectangle(labelRect.Right + LabelValueSpace, TextTop(1), positionInfo.ValueWidth, 11);
            DrawInfoText(e.Graphics, Zaldaren.Video.Properties.Resources.Position, labelRect, StringAlignment.Far);
            // The value cell is remembered so that the CurrentPosition setter can invalidate just
            // this area instead of the whole panel; until the first paint it stays
            // Rectangle.Empty.
            currentPositionRect = valueRect;
            DrawInfoText(e.Graphics, TypeToUiConverter.TimeToString(CurrentPosition, duration, false), currentPositionRect, StringAlignment.Far);
            labelRect.Y = TextTop(2);
            valueRect.Y = TextTop(2);
            DrawInfoText(e.Graphics, Zaldaren.Video.Properties.Resources.TotalDuration, labelRect, StringAlignment.Far);
            DrawInfoText(e.Graphics, TypeToUiConverter.TimeToString(TotalDuration, duration, false), valueRect, StringAlignment.Far);

            labelRect = new Rectangle(trimInfo.Left, TextTop(1), trimInfo.LabelWidth, 11);
            valueRect = new Rectangle(labelRect.Right + LabelValueSpace, TextTop(1), trimInfo.ValueWidth, 11);
            DrawInfoText(e.Graphics, Zaldaren.Video.Properties.Resources.TrimStart, labelRect, StringAlignment.Far);
            DrawInfoText(e.Graphics, TypeToUiConverter.TimeToString(TrimStart, duration, false), valueRect, StringAlignment.Far);
            labelRect.Y = TextTop(2);
            valueRect.Y = TextTop(2);
            DrawInfoText(e.Graphics, Zaldaren.Video.Properties.Resources.TrimEnd, labelRect, StringAlignment.Far);
            DrawInfoText(e.Graphics, TypeToUiConverter.TimeToString(TrimEnd, duration, false), valueRect, StringAlignment.Far);
            labelRect.Y = TextTop(3);
            valueRect.Y = TextTop(3);
            DrawInfoText(e.Graphics, Zaldaren.Video.Properties.Resources.TrimDuration, labelRect, StringAlignment.Far);
            DrawInfoText(e.Graphics, TypeToUiConverter.TimeToString(TrimDuration, duration, false), valueRect, StringAlignment.Far);

            labelRect = new Rectangle(sizeInfo.Left, TextTop(1), sizeInfo.LabelWidth, 12);
            valueRect = new Rectangle(labelRect.Right + LabelValueSpace, TextTop(1), sizeInfo.ValueWidth, 11);
            DrawInfoText(e.Graphics, Zaldaren.Video.Properties.Resources.Source, labelRect, StringAlignment.Far);
            DrawInfoText(e.Graphics, SourceSize, valueRect, StringAlignment.Far);
            labelRect.Y = TextTop(2);
            valueRect.Y = TextTop(2);
            DrawInfoText(e.Graphics, Zaldaren.Video.Properties.Resources.Crop, labelRect, StringAlignment.Far);
            DrawInfoText(e.Graphics, CropSize, valueRect, StringAlignment.Far);
        }

        /// <summary>
        /// Rows are 14 pixels apart with an extra 5 pixels per row after the first: level 1 gives
        /// Top + 14, level 2 gives Top + 33 and level 3 gives Top + 52.
        /// </summary>
        private int TextTop(int level)
        {
            return ClientRectangle.Top + (level * 14) + (5 * (level - 1));
        }

        /// <summary>
        /// Right edge of the error text, LabelValueSpace pixels left of the position block; it
        /// reads positionInfo, so it only has a value after InitializePositions has run.
        /// </summary>
        private int ButtonDividerLocation
        {
            get
            {
                return positionInfo.Left - LabelValueSpace;
            }
        }

        /// <summary>
        /// The order is required: the trim block is anchored on sizeInfo.Left and the position
        /// block on trimInfo.Left, so each block must be measured after the one to its right. Each
        /// Calculate method returns at once when its cache is set, so real measuring happens only
        /// after ResetPositions.
        /// </summary>
        private void InitializePositions(Graphics graphics)
        {
            CalculateSizeInfo(graphics);
            CalculateTrimInfo(graphics);
            CalculatePositionInfo(graphics);
        }

        private void CalculateSizeInfo(Graphics graphics)
        {
            if (sizeInfo != null)
            {
                return;
            }

            sizeInfo = CalculateLabelValueLocation(graphics, ClientRectangle.Right,
                new Tuple<string, string>(Zaldaren.Video.Properties.Resources.Source, SourceSize),
                new Tuple<string, string>(Zaldaren.Video.Properties.Resources.Crop, CropSize));
        }

        private void CalculateTrimInfo(Graphics graphics)
        {
            if (trimInfo != null)
            {
                return;
            }

            // Widths come from the trim values as they are at this moment; later trim changes are
            // drawn inside these widths until the cache is reset.
            trimInfo = CalculateLabelValueLocation(graphics, sizeInfo.Left,
                new Tuple<string, string>(Zaldaren.Video.Properties.Resources.TrimStart, TypeToUiConverter.TimeToString(TrimStart, duration, false)),
                new Tuple<string, string>(Zaldaren.Video.Properties.Resources.TrimEnd, TypeToUiConverter.TimeToString(TrimEnd, duration, false)),
                new Tuple<string, string>(Zaldaren.Video.Properties.Resources.TrimDuration, TypeToUiConverter.TimeToString(TrimDuration, duration, false)));
        }

        private void CalculatePositionInfo(Graphics graphics)
        {
            if (positionInfo != null)
            {
                return;
            }

            positionInfo = CalculateLabelValueLocation(graphics, trimInfo.Left,
                new Tuple<string, string>(Zaldaren.Video.Properties.Resources.Position, TypeToUiConverter.TimeToString(CurrentPosition, duration, false)),
                new Tuple<string, string>(Zaldaren.Video.Properties.Resources.TotalDuration, TypeToUiConverter.TimeToString(TotalDuration, duration, false)));
        }

        /// <summary>
        /// Takes the widest label and the widest value among the pairs and places the block so that
        /// it ends left of neighborLeftEdge. Example: neighbor 600, widest label 40, widest value
        /// 60 gives left 470; labels span 470–510, values start 10 pixels later and span 520–580,
        /// leaving 20 pixels before 600. With no pairs, both widths stay 0 and left is the neighbor
        /// edge minus 30.
        /// </summary>
        private LabelValueTextRectLocation CalculateLabelValueLocation(Graphics graphics, int neighborLeftEdge, params Tuple<string, string>[] labelValueTextPairs)
        {
            var labelWidth = 0;
            var valueWidth = 0;

            foreach (Tuple<string, string> pair in labelValueTextPairs)
            {
                int tempLabelWidth = CalculateMaxWidth(pair.Item1, graphics);
                int tempValueWidth = CalculateMaxWidth(pair.Item2, graphics);

                labelWidth = Math.Max(labelWidth, tempLabelWidth);
                valueWidth = Math.Max(valueWidth, tempValueWidth);
            }

            int left = neighborLeftEdge - SpaceBetweenButtonAndLabels - (labelWidth + valueWidth);

            return new LabelValueTextRectLocation(left, labelWidth, valueWidth);
        }

        private int CalculateMaxWidth(string value, Graphics graphics)
        {
            // Rounding up keeps the column from being narrower than the measured text, for example
            // 37.2 becomes 38.
            return (int)Math.Ceiling(graphics.MeasureString(value, Font).Width);
        }

        /// <summary>
        /// Draws the text twice: first in white one pixel lower, then in the theme label colour at
        /// the original spot, so the white copy shows as a one-pixel highlight beneath. Rectangle
        /// is a struct passed by value, so the offsets never reach the caller's rectangle. NoWrap
        /// keeps each entry on one line.
        /// </summary>
        private void DrawInfoText(Graphics graphics, string text, Rectangle rectangle, StringAlignment stringAlignment = StringAlignment.Far)
        {
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = stringAlignment;
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.None;
                format.FormatFlags = StringFormatFlags.NoWrap;

                rectangle.Offset(0, 1);

                graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                graphics.DrawString(text, Font, Brushes.White, rectangle, format);

                rectangle.Offset(0, -1);

                using (SolidBrush brush = new SolidBrush(MetroTheme.ColorTable.LabelTextColor))
                {
                    graphics.DrawString(text, Font, brush, rectangle, format);
                }
            }
        }

        /// <summary>
        /// Uses the same two-pass highlight as DrawInfoText, but with a default StringFormat, so
        /// the error text wraps inside its rectangle from the top-left, and its colour is the link
        /// colour.
        /// </summary>
        private void DrawErrorText(Graphics graphics, string text, Rectangle rectangle)
        {
            using (StringFormat format = new StringFormat())
            {
                graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

                rectangle.Offset(0, 1);

                graphics.DrawString(text, Font, Brushes.White, rectangle, format);

                rectangle.Offset(0, -1);

                using (SolidBrush brush = new SolidBrush(Drawing.ZaldarenColors.LinkColor))
                {
                    graphics.DrawString(text, Font, brush, rectangle, format);
                }
            }
        }

        /// <summary>
        /// Clears all three caches so the next paint measures every block again, right to left.
        /// </summary>
        private void ResetPositions()
        {
            sizeInfo = null;
            trimInfo = null;
            positionInfo = null;
        }

        /// <summary>
        /// While updating, every setter except CurrentPosition stores its value without
        /// invalidating; EndUpdate clears the flag and repaints once.
        /// </summary>
        public void BeginUpdate()
        {
            updating = true;
        }

        public void EndUpdate()
        {
            updating = false;
            Invalidate();
        }

        /// <summary>
        /// Connects the panel to both providers; the handlers write properties whose setters
        /// schedule the repaint.
        /// </summary>
        public void Initialize(ITimelineEventProvider timelineEventProvider, IVideoPlayerEventProvider videoPlayerEventProvider)
        {
            timelineEventProvider.TrimStartPositionChange += timelineEventProvider_TrimStartPositionChange;
            timelineEventProvider.TrimEndPositionChange += timelineEventProvider_TrimEndPositionChange;
            timelineEventProvider.PlayheadPositionChange += timelineEventProvider_PlayheadPositionChange;
            timelineEventProvider.TrimToggled += timelineEventProvider_TrimToggled;

            videoPlayerEventProvider.CurrentPositionChange += videoPlayerEventProvider_CurrentPositionChange;
            videoPlayerEventProvider.PlaybackStopped += videoPlayerEventProvider_PlaybackStopped;
            videoPlayerEventProvider.CroppingRectangleChanged += videoPlayerEventProvider_CroppingRectangleChanged;
            videoPlayerEventProvider.SourceVideoChanged += videoPlayerEventProvider_SourceVideoChanged;
        }

        /// <summary>
        /// Sets the trim range to cover the whole video: for a 90,000 ms video, TrimStart is 0 and
        /// TrimEnd, TrimDuration and TotalDuration are all 90,000. CurrentPosition and the cached
        /// layout are left unchanged.
        /// </summary>
        public void OpenVideo(IVideoPlayer videoPlayer)
        {
            duration = videoPlayer.DurationMilliseconds;
            TrimStart = 0f;
            TrimEnd = duration;
            TrimDuration = TrimEnd - TrimStart;
            TotalDuration = TrimEnd - TrimStart;
        }

        /// <summary>
        /// Zeroes every time value and sets both size strings back to WidthXHeight with 0 and 0;
        /// CurrentPosition is not touched here.
        /// </summary>
        public void Close()
        {
            duration = 0f;
            TrimStart = 0f;
            TrimEnd = 0f;
            TrimDuration = 0f;
            TotalDuration = 0f;
            CropSize = string.Format(Zaldaren.Video.Properties.Resources.WidthXHeight, 0, 0);
            SourceSize = string.Format(Zaldaren.Video.Properties.Resources.WidthXHeight, 0, 0);
        }

        private void videoPlayerEventProvider_CroppingRectangleChanged(Rectangle croppingRectangle)
        {
            CropSize = string.Format(Zaldaren.Video.Properties.Resources.WidthXHeight, croppingRectangle.Width, croppingRectangle.Height);
        }

        /// <summary>
        /// A new source size changes the width of the size block, so the cache is dropped. The
        /// invalidation from the setter is processed later by the message loop, so the reset is
        /// already in place when OnPaint runs.
        /// </summary>
        private void videoPlayerEventProvider_SourceVideoChanged(Size videoSize)
        {
            SourceSize = string.Format(Zaldaren.Video.Properties.Resources.WidthXHeight, videoSize.Width, videoSize.Height);
            ResetPositions();
        }

        private void videoPlayerEventProvider_PlaybackStopped()
        {
            // Stopping playback moves the shown position back to 0.
            CurrentPosition = 0f;
        }

        private void videoPlayerEventProvider_CurrentPositionChange(int positionMilliseconds)
        {
            // Both the player and the timeline playhead write CurrentPosition, and whichever event
            // fires last is shown.
            CurrentPosition = positionMilliseconds;
        }

        private void timelineEventProvider_PlayheadPositionChange(int positionMilliseconds)
        {
            CurrentPosition = positionMilliseconds;
        }

        private void timelineEventProvider_TrimEndPositionChange(int positionMilliseconds)
        {
            // TrimDuration is recomputed from the new end and the stored start; start 2,000 and
            // end 9,500 give 7,500. Each of the two setters invalidates separately unless
            // updating.
            TrimEnd = positionMilliseconds;
            TrimDuration = TrimEnd - TrimStart;
        }

        private void timelineEventProvider_TrimStartPositionChange(int positionMilliseconds)
        {
            TrimStart = positionMilliseconds;
            TrimDuration = TrimEnd - TrimStart;
        }

        private void timelineEventProvider_TrimToggled(bool enabled, int trimStartPositionMilliseconds, int trimEndPositionMilliseconds)
        {
            // Takes both trim ends from the event and recomputes the span from them.
            TrimStart = trimStartPositionMilliseconds;
            TrimEnd = trimEndPositionMilliseconds;
            TrimDuration = TrimEnd - TrimStart;
        }

        #endregion


        #region Properties

        /// <summary>
        /// Invalidates only the value cell recorded by OnPaint and ignores the updating flag, so
        /// position ticks still repaint that small area between BeginUpdate and EndUpdate.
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

        /// <summary>
        /// This and the setters below share one pattern: store the value, then invalidate the whole
        /// panel unless BeginUpdate is active.
        /// </summary>
        public float TotalDuration
        {
            get
            {
                return totalDuration;
            }
            set
            {
                totalDuration = value;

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

        public string Error
        {
            get
            {
                return error;
            }
            set
            {
                error = value;

                if (!updating)
                {
                    Invalidate();
                }
            }
        }

        #endregion


        #region Private Types

        /// <summary>
        /// Immutable placement of one block: its left edge and the pixel widths of its label and
        /// value columns.
        /// </summary>
        private sealed class LabelValueTextRectLocation
        {
            private readonly int left;
            private readonly int labelWidth;
            private readonly int valueWidth;

            public int Left
            {
                get
                {
                    return left;
                }
            }

            public int LabelWidth
            {
                get
                {
                    return labelWidth;
                }
            }

            public int ValueWidth
            {
                get
                {
                    return valueWidth;
                }
            }

            public LabelValueTextRectLocation(int left, int labelWidth, int valueWidth)
            {
                this.left = left;
                this.labelWidth = labelWidth;
                this.valueWidth = valueWidth;
            }
        }

        #endregion


        #region Private Fields

        /// <summary>
        /// Gap between a label column and its value column, and between the error text and the
        /// position block.
        /// </summary>
        private const int LabelValueSpace = 10;
        /// <summary>
        /// Subtracted from the neighbouring block's left edge when placing the next block.
        /// </summary>
        private const int SpaceBetweenButtonAndLabels = 30;

        /// <summary>
        /// Null means not yet measured; filled during OnPaint and cleared by ResetPositions.
        /// </summary>
        private LabelValueTextRectLocation sizeInfo;
        private LabelValueTextRectLocation trimInfo;
        private LabelValueTextRectLocation positionInfo;

        /// <summary>
        /// Set by BeginUpdate and cleared by EndUpdate.
        /// </summary>
        private bool updating;

        private Rectangle currentPositionRect = Rectangle.Empty;
        private float currentPosition;
        private float totalDuration;
        private float trimStart;
        private float trimEnd;
        private float trimDuration;
        private string sourceSize = string.Format(Zaldaren.Video.Properties.Resources.WidthXHeight, 0, 0);
        private string cropSize = string.Format(Zaldaren.Video.Properties.Resources.WidthXHeight, 0, 0);
        private string error = string.Empty;
        /// <summary>
        /// Length of the opened video in milliseconds, set by OpenVideo and passed to every
        /// TimeToString call together with the value being shown.
        /// </summary>
        private float duration;

        #endregion
    }
}
