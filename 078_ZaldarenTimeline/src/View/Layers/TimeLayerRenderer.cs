/*
 * Paints one timeline layer bar: a rounded rectangle filled and outlined in selection-dependent
 * theme colours, with animation markers drawn inside it. Entrance and motion path share a light
 * region anchored at the left edge, an emphasis icon follows that region, and the exit region is
 * anchored at the right edge. Each region's pixel width comes from its duration in proportion to
 * the time the bar spans. While an animation edge is dragged, NotifyDraggingAnimation stores an
 * override duration that takes the place of the model value until a commit clears it. After each
 * paint, the drawn widths are exposed for other code in the assembly, and a drawing exception is
 * logged rather than thrown.
 */
using Zaldaren.Runtime.Serialization;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.Timeline.Interfaces.Model;
using Microsoft.Extensions.Logging;



namespace Zaldaren.Timeline.View.Layers
{
    /// <summary>
    /// Holds one layer context plus the drag overrides, and recomputes all geometry on every
    /// DrawLayer call.
    /// </summary>
    public class TimeLayerRenderer : DisposableBase
    {
        /// <summary>
        /// This is used as a spacing unit: the emphasis icon needs three of these, is offset by
        /// three fifths of one, and the motion path icon is inset by one and needs two plus 16
        /// pixels.
        /// </summary>
        internal const int EmphasisIconMargin = 10;
        private const int RoundedRectRadius = 1;
        /// <summary>
        /// Together these leave a 2 pixel gap above and below the bar. For example, bounds at Y 10
        /// with height 20 become Y 12 with height 16.
        /// </summary>
        private const int TopAdjustment = 2;
        private const int HeightAdjustment = -4;

        /// <summary>
        /// Each is null when no drag is in progress, and the draw code then falls back to the
        /// durations on Context.Time.
        /// </summary>
        private int? entranceAnimationDragDuration;
        private int? motionPathDragDuration;
        private int? exitAnimationDragDuration;

        /// <summary>
        /// This supplies the durations and the emphasis flag through Time, and the pixel-to-time
        /// conversion through Layer.TimelineService.
        /// </summary>
        protected ITimeLayerContext Context
        {
            get;
            private set;
        }

        /// <summary>
        /// These widths are set during each draw, and are 0 when the matching duration is 0 or
        /// less. They describe the most recent paint.
        /// </summary>
        internal int EntranceAnimationWidth { get; private set; }
        internal int MotionPathAnimationWidth { get; private set; }
        internal int ExitAnimationWidth { get; private set; }

        public TimeLayerRenderer(ITimeLayerContext context)
        {
            Context = context;
        }

        /// <summary>
        /// The bounds are truncated to whole pixels before the margins are applied. All drawing
        /// runs inside a single callback that is given anti-aliased smoothing.
        /// </summary>
        public virtual void DrawLayer(Graphics g, RectangleF bounds, bool selected, bool mouseOver)
        {
            try
            {
                var rect = Rectangle.Truncate(bounds);
                rect.Y += TopAdjustment;
                rect.Height += HeightAdjustment;
                // A bar with no width, or with a height of 4 or less before adjustment, draws
                // nothing and leaves the stored widths unchanged.
                if (rect.Width <= 0 || rect.Height <= 0)
                    return;

                Windows.Forms.Metro.MetroRenderer.RenderWithSmoothingMode(SmoothingMode.AntiAlias, g, graphics =>
                {
                    Color backgroundColor = GetBackgroundColor(selected);
                    Color borderColor = GetBorderColor(selected);

                    using (GraphicsPath path = rect.GetRoundedPath(RoundedRectRadius))
                    {
                        using (SolidBrush solidBrush = new SolidBrush(backgroundColor))
                        {
                            graphics.FillPath(solidBrush, path);

                            // The markers are drawn after the fill and before the outline, so the
                            // border stays on top of them.
                            DrawAnimationTransitions(graphics, rect, selected);
                        }
                        
                        using (Pen pen = new Pen(borderColor))
                            graphics.DrawPath(pen, path);
                    }
                });
            }
            catch (Exception exception)
            {
                // A failure anywhere in painting is logged with its message, so it does not escape
                // to the caller.
                Loggers.Timeline.LogError(exception, "Failed to draw timeline layer: {ExceptionMessage}", exception.Message);
            }
        }

        /// <summary>
        /// A commit clears all three overrides at once, so the next paint uses the model durations
        /// again.
        /// </summary>
        internal void NotifyDraggingAnimation(TimeLayer draggedLayer, int animationDuration, bool committing)
        {
            if (committing)
            {
                entranceAnimationDragDuration = null;
                motionPathDragDuration = null;
                exitAnimationDragDuration = null;
                return;
            }

            // The dragged layer's flags choose the slot. When it is dragging neither the entrance
            // nor the motion path, the duration goes to the exit override.
            if (draggedLayer.IsDraggingEntranceAnimation)
                entranceAnimationDragDuration = animationDuration;
            else if (draggedLayer.IsDraggingMotionPathAnimation)
                motionPathDragDuration = animationDuration;
            else
                exitAnimationDragDuration = animationDuration;
        }

        private void DrawAnimationTransitions(Graphics graphics, Rectangle rect, bool selected)
        {
            // This draws the emphasis icon starting at the given x position. It is skipped when
            // the time has no emphasis or when fewer than 30 pixels remain before the bar's right
            // edge.
            void DrawEmphasisAnimation(int left)
            {
                if (!Context.Time.HasEmphasisAnimation || rect.Right - left < EmphasisIconMargin * 3)
                    return;

                // The icon box is 8 by 12, starts 6 pixels after left, and is centred vertically.
                // For example, a bar height of 16 puts its top 2 pixels below the bar's top.
                var emphasisAnimationRect = new Rectangle(left + EmphasisIconMargin * 3 / 5, rect.Top + (rect.Height - 12) / 2, 8, 12);

                using (var path = new GraphicsPath())
                {
                    // Seven vertices are laid out against the icon box and closed into one filled
                    // polygon.
                    path.AddLines(new[]
                                      {
                                          new Point(emphasisAnimationRect.Left + 2, emphasisAnimationRect.Top),
                                          new Point(emphasisAnimationRect.Left, emphasisAnimationRect.Top + emphasisAnimationRect.Height / 2),
                                          new Point(emphasisAnimationRect.Left + emphasisAnimationRect.Width / 2, emphasisAnimationRect.Top + emphasisAnimationRect.Height / 2),
                                          new Point(emphasisAnimationRect.Left + emphasisAnimationRect.Width / 2 - 1, emphasisAnimationRect.Bottom),
                                          new Point(emphasisAnimationRect.Right, emphasisAnimationRect.Top + emphasisAnimationRect.Height / 2 - 2),
                                          new Point(emphasisAnimationRect.Left + emphasisAnimationRect.Width / 2 + 1, emphasisAnimationRect.Top + emphasisAnimationRect.Height / 2 - 2),
                                          new Point(emphasisAnimationRect.Left + emphasisAnimationRect.Width / 2 + 3, emphasisAnimationRect.Top)
                                      });

                    path.CloseAllFigures();

                    using (SolidBrush brush = new SolidBrush(selected ? Windows.Forms.Metro.MetroTheme.ColorTable.TimelineMotionPathSelectedColor : Windows.Forms.Metro.MetroTheme.ColorTable.TimelineMotionPathColor))
                        graphics.FillPath(brush, path);
                }
            }

            // The triangle runs from the bar's outer edge, inset by the corner radius, to the
            // inner top corner of the animation region. The region's width is returned, or 0 when
            // the duration is 0 or less.
            int DrawAnimationTransition(int duration, bool left, bool drawBackground)
            {
                if (duration <= 0)
                    return 0;

                Rectangle animationRect = GetAnimationRectangle(left, duration);

                if (drawBackground)
                    DrawAnimationBackground(animationRect);

                Rectangle rect2 = rect;
                rect2.Inflate(-RoundedRectRadius, -RoundedRectRadius);
                using (GraphicsPath triangle = new GraphicsPath())
                {
                    triangle.AddLines(new[]
                                          {
                                              left ? rect2.BottomLeft() : rect2.BottomRight(),
                                              left ? rect2.TopLeft() : rect2.TopRight(),
                                              left ? animationRect.TopRight() : animationRect.TopLeft()
                                          });

                    triangle.CloseAllFigures();

                    using (SolidBrush brush = new SolidBrush(selected 
                                                                 ? Windows.Forms.Metro.MetroTheme.ColorTable.TimelineAnimationSelectedDarkColor
                                                                 : Windows.Forms.Metro.MetroTheme.ColorTable.TimelineAnimationDarkColor))
                        graphics.FillPath(brush, triangle);

                    // Only the exit transition passes true here. The entrance relies on the shared
                    // background and on the line drawn by the caller.
                    if (drawBackground)
                        DrawAnimationLine(left, animationRect);

                    return animationRect.Width;
                }
            }

            // This draws the motion path icon, a dot, a short bar and an arrowhead, in the left
            // region. The region's width is returned even when the icon is skipped.
            int DrawMotionPathAnimation(int duration)
            {
                if (duration <= 0)
                    return 0;

                var motionPathAnimationRect = GetAnimationRectangle(true, duration);

                // The comparison reads EntranceAnimationWidth, which is set just before this call.
                // For example, widths of 30 and 20 are under 36, so no icon is drawn.
                if (Math.Max(motionPathAnimationRect.Width, EntranceAnimationWidth) < EmphasisIconMargin * 2 + 16)
                    return motionPathAnimationRect.Width;

                // The 8 pixel dot starts 10 pixels into the region. The 6 by 2 bar starts 2 pixels
                // after the dot, and the arrowhead's tip is 4 pixels to the right of the bar's
                // point 2 pixels before its right end.
                var circle = new Rectangle(motionPathAnimationRect.Left + EmphasisIconMargin, motionPathAnimationRect.Top + (motionPathAnimationRect.Height - 8) / 2, motionPathAnimationRect.Width - EmphasisIconMargin, 8);
                var rect = new Rectangle(circle.Left + 8 + 2, circle.Y + (circle.Height - 2) / 2, 6, 2);

                using(var triangle = new GraphicsPath())
                {
                    triangle.AddLines(new[]
                                      {
                                          new Point(rect.Right - 2, circle.Top), 
                                          new Point(rect.Right - 2 + 4, rect.Top + rect.Height / 2), 
                                          new Point(rect.Right - 2, circle.Bottom) 
                                      });
                    
                    triangle.CloseAllFigures();

                    using (SolidBrush brush = new SolidBrush(selected 
                                                                 ? Windows.Forms.Metro.MetroTheme.ColorTable.TimelineMotionPathSelectedColor
                                                                 : Windows.Forms.Metro.MetroTheme.ColorTable.TimelineMotionPathColor))
                    {
                        graphics.FillEllipse(brush, new Rectangle(circle.Location, new Size(8, 8)));
                        graphics.FillRectangle(brush, rect);
                        graphics.FillPath(brush, triangle);
                        return motionPathAnimationRect.Width;
                    }
                }
            }

            Rectangle GetAnimationRectangle(bool left, int duration)
            {
                int totalActiveDuration = Context.Layer.TimelineService.PixelToTime(rect.Width);
                // The duration is capped at the time the bar spans, so the region never exceeds
                // the bar. For example, a 200 pixel bar spanning 4000 ms gives 50 pixels for 1000
                // ms, and 200 pixels for 6000 ms.
                int animationWidth = (int)Math.Round(rect.Width * (float)Math.Min(duration, totalActiveDuration) / totalActiveDuration);

                return left
                           ? new Rectangle(rect.Location,
                                           new Size(animationWidth,
                                                    rect.Height))
                           : new Rectangle(new Point(rect.Right - animationWidth, rect.Y),
                                           new Size(animationWidth,
                                                    rect.Height));
            }

            void DrawAnimationBackground(Rectangle animationRect)
            {
                using (SolidBrush brush = new SolidBrush(selected 
                                                             ? Windows.Forms.Metro.MetroTheme.ColorTable.TimelineAnimationSelectedLightColor 
                                                             : Windows.Forms.Metro.MetroTheme.ColorTable.TimelineAnimationLightColor))
                using (GraphicsPath path = animationRect.GetRoundedPath(RoundedRectRadius))
                    graphics.FillPath(brush, path);
            }

            void DrawAnimationLine(bool left, Rectangle animationRect)
            {
                // Smoothing is turned off so the dashed edge line is drawn crisply, and the
                // previous mode is restored afterwards.
                SmoothingMode smoothing = graphics.SmoothingMode;
                graphics.SmoothingMode = SmoothingMode.None;
                using (var pen = new Pen(selected
                                                  ? Windows.Forms.Metro.MetroTheme.ColorTable.TimelineAnimationSelectedDarkColor
                                                  : Windows.Forms.Metro.MetroTheme.ColorTable.TimelineLayerOutlineColor))
                {
                    pen.DashStyle = DashStyle.Dash;

                    graphics.DrawLine(pen,
                                      left
                                          ? animationRect.TopRight()
                                          : animationRect.TopLeft(),
                                      left
                                          ? animationRect.BottomRight()
                                          : animationRect.BottomLeft());

                    graphics.SmoothingMode = smoothing;
                }
            }

            // Drag overrides take precedence over the model durations.
            int entranceAnimationDuration = entranceAnimationDragDuration
                                            ?? Context.Time.EntranceAnimationDurationMs;
            int motionPathAnimationDuration = motionPathDragDuration
                                              ?? Context.Time.DefaultMotionPathDurationMs;

            // The shared light region covers the longer of the entrance and motion path durations
            // and is drawn once, under both.
            Rectangle animationBackgroundRect = GetAnimationRectangle(true, Math.Max(motionPathAnimationDuration, entranceAnimationDuration));
            DrawAnimationBackground(animationBackgroundRect);

            // This must run before DrawMotionPathAnimation, because that method reads
            // EntranceAnimationWidth.
            EntranceAnimationWidth = DrawAnimationTransition(entranceAnimationDuration, true, false);
            MotionPathAnimationWidth = DrawMotionPathAnimation(motionPathAnimationDuration);

            DrawAnimationLine(true, animationBackgroundRect);

            // The emphasis icon starts at the right edge of the shared region.
            DrawEmphasisAnimation(animationBackgroundRect.Right);

            // The exit region is anchored at the right edge and draws its own background and
            // dashed line.
            ExitAnimationWidth = DrawAnimationTransition(exitAnimationDragDuration
                                                         ?? Context.Time.ExitAnimationDurationMs,
                                                         false,
                                                         true);
        }
        
        /// <summary>
        /// Selected and unselected bars take their fill and outline colours from separate theme
        /// entries.
        /// </summary>
        private Color GetBackgroundColor(bool selected)
        {
            if (selected)
                return Windows.Forms.Metro.MetroTheme.ColorTable.TimelineLayerSelectedBackgroundColor;

            return Windows.Forms.Metro.MetroTheme.ColorTable.TimelineLayerBackgroundColor;
        }
        
        private Color GetBorderColor(bool selected)
        {
            if (!selected)
                return Windows.Forms.Metro.MetroTheme.ColorTable.TimelineLayerOutlineColor;

            return Windows.Forms.Metro.MetroTheme.ColorTable.TimelineLayerSelectedOutlineColor;
        }

        /// <summary>
        /// The renderer holds no resources of its own. Every brush, pen and path is disposed where
        /// it is created.
        /// </summary>
        protected override void DisposeManagedResources() { }

        protected override void DisposeUnmanagedResources() { }
    }
}
