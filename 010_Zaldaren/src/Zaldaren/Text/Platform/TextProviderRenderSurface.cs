/*
 * Records painted lines and rectangles into ITextRecords instead of drawing them. Each shape is
 * mapped through the current world transform, and shapes that fall mostly outside
 * provideTextBounds are dropped. WorldTransform stays null until GetRenderContext installs one, so
 * that call must come before any translate, scale or paint call. The surface holds an HDC for its
 * whole life.
 */
using Zaldaren.Model.Text;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zaldaren.Text.Platform
{
    internal partial class TextProviderRenderSurface : IRenderSurface, IDisposable
    {
        /// <summary>
        /// The context classes replace and dispose this matrix, so callers must not keep a
        /// reference to it.
        /// </summary>
        public Matrix WorldTransform;
        private Graphics graphics;
        private ITextRecords textRecords;
        private RectangleF provideTextBounds;
        private nint hdcIntPtr;

        public TextProviderRenderSurface(Graphics graphics, ITextRecords textRecords, RectangleF provideTextBounds)
        {
            this.graphics = graphics;
            this.textRecords = textRecords;
            this.provideTextBounds = provideTextBounds;
            // GDI+ drawing on this Graphics isn't possible while the HDC is held, and it stays
            // held until Dispose releases it.
            nint hdc = graphics.GetHdc();
            this.hdcIntPtr = hdc;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Graphics graphics = this.graphics;
                // Graphics is cleared after disposal, so a second Dispose does nothing.
                if (graphics is not null)
                {
                    graphics.ReleaseHdc(this.hdcIntPtr);
                    Graphics graphicsObject = this.graphics;
                    if (graphicsObject is not null)
                        graphicsObject.Dispose();
                    this.graphics = null;
                }
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public virtual nint Hdc
        {
            get
            {
                return this.hdcIntPtr;
            }
        }

        public virtual IDisposable GetRenderContext(Matrix transform)
        {
            return new RenderContext(this, transform);
        }

        public virtual IDisposable GetTranslateContext(SizeF offset)
        {
            return new TranslateContext(this, offset);
        }

        public virtual IDisposable GetScaleContext(float x, float y)
        {
            return new ScaleContext(this, x, y);
        }

        public virtual void PaintBackground(Color color, Rectangle rectangle)
        {
            this.PaintRectangle(color, rectangle);
        }

        /// <summary>
        /// Selection, wavy lines, images and inverted rectangles all throw NotImplementedException
        /// on every call.
        /// </summary>
        public virtual void PaintSelection(Color color, Rectangle rectangle)
        {
            throw new NotImplementedException("We don't show selection at publish time.");
        }

        public virtual void PaintLine(Color color, Rectangle rectangle, string refId)
        {
            RectangleF bounds = (RectangleF)rectangle;
            RectangleF rectangleF = this.TransformBounds(bounds);
            // The line is kept only if it passes Exclude after mapping, and its rounded rectangle
            // is stored with refId.
            if (this.Exclude(rectangleF))
                return;
            this.textRecords.LineRecords.Add(new LineRecord(color, Rectangle.Round(rectangleF), refId));
        }

        public virtual void PaintWavyLine(Color color, int width, int height)
        {
            throw new NotImplementedException("We don't show spelling/grammar correction at publish time.");
        }

        public virtual void PaintImage(Run run, Size offset)
        {
            throw new NotImplementedException("We don't include images in text.");
        }

        public virtual void PaintInvertRectangle(Rectangle rectangle)
        {
            throw new NotImplementedException("We don't show selection at publish time.");
        }

        private void PaintRectangle(Color color, Rectangle rectangle)
        {
            var bounds = new RectangleF(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
            var transformed = this.TransformBounds(bounds);
            if (this.Exclude(transformed))
                return;
            // Rounded to whole units, then widened back to RectangleF for the record.
            var rounded = (RectangleF)Rectangle.Round(transformed);
            this.textRecords.RectangleRecords.Add(new RectangleRecord(color, rounded));
        }

        private bool Exclude(RectangleF bounds)
        {
            // An empty provideTextBounds turns filtering off; otherwise a shape is dropped when it
            // doesn't intersect the bounds or when less than half its height lies inside.
            return !this.provideTextBounds.IsEmpty &&
                (!this.provideTextBounds.IntersectsWith(bounds) || !this.ContainsMost(bounds));
        }

        private bool ContainsMost(RectangleF bounds)
        {
            RectangleF bounds1 = bounds;
            bounds1.Intersect(this.provideTextBounds);
            // Only height counts: a shape at Y 0 with height 10, against bounds starting at Y 6,
            // keeps 4, which is below the 5 needed, so it is dropped.
            return (double)bounds1.Height >= (double)bounds.Height * 0.5;
        }

        private RectangleF TransformBounds(RectangleF bounds)
        {
            // Only the top-left and bottom-right corners are mapped, so the result is exact for
            // scale and translate but not the bounding box under rotation, and a flip gives a
            // negative size.
            PointF[] pointFArray = new PointF[2]
            {
                bounds.Location,
                new PointF(bounds.Right, bounds.Bottom)
            };
            this.WorldTransform.TransformPoints(pointFArray);
            bounds.X = pointFArray[0].X;
            bounds.Y = pointFArray[0].Y;
            // Under a transform that doubles and then shifts x by 5, (1, 1, 3, 2) maps to corners
            // (7, 2) and (13, 6), giving (7, 2, 6, 4).
            bounds.Width = (float)((double)pointFArray[1].X - (double)pointFArray[0].X);
            bounds.Height = (float)((double)pointFArray[1].Y - (double)pointFArray[0].Y);
            return bounds;
        }

        private RectangleF FindBounds(Run run, SizeF offset)
        {
            float width = (float)run.Width;
            float height = (float)run.Height;
            var bounds = new RectangleF(offset.Width, offset.Height, width, height);
            return this.TransformBounds(bounds);
        }

        private static float PixelsToPlayerUnits(int i)
        {
            return (float)PlayerUnits.PixelsToPlayerUnits((float)i);
        }

        private static float AdjustYOffsets(int i)
        {
            return (float)-i;
        }
    }
}
