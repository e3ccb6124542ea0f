/*
 * Redirects rendering into a transparent offscreen bitmap and copies the result onto the target
 * device context when disposed. The constructor creates a 32-bit ARGB bitmap the size of the
 * render bounds, takes its HDC, and wraps it in an HdcRenderSurface drawing from the bitmap
 * origin. Drawing calls are forwarded to that wrapped surface, except that boxed rectangles are
 * dropped and selection is drawn as a background fill. Dispose finishes the wrapped surface,
 * releases the bitmap HDC, then draws the clipped part of the bitmap onto the original HDC.
 * Nothing reaches the target until Dispose runs.
 */
using System.Drawing.Imaging;

namespace Zaldaren.Text.Platform.DirectWrite
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    using Zaldaren.Model.Text;

    using SharpDX.DirectWrite;

    /// <summary>
    ///     The DirectWrite library used for glyph rendering does not respect the clipping parameters set through GDI HDC.
    ///     We can optionally support clipping via a temporary Gdi+ CompatibleBitmap allowing save/restore of clipping state
    ///     around any HDC/DirectWrite rendering.
    /// </summary>
    internal sealed class MetaDcRenderSurface : IRenderSurface
    {
        // ReSharper disable once InconsistentNaming
        private readonly IntPtr hdc;

        /// <summary>
        /// The wrapped surface draws into this bitmap, which is copied to hdc on dispose.
        /// </summary>
        private readonly Bitmap bitmap;

        private readonly Graphics bitmapGraphics;

        /// <summary>
        /// Device context of bitmapGraphics, held from construction until Dispose releases it.
        /// </summary>
        private readonly IntPtr bitmapHdc;

        /// <summary>
        /// Part of the bitmap to copy, in bitmap coordinates.
        /// </summary>
        private readonly Rectangle sourceBounds;

        /// <summary>
        /// Where that part lands on the target, in the target's coordinates.
        /// </summary>
        private readonly Rectangle destBounds;

        private readonly IRenderSurface wrappedRenderSurface;

        public MetaDcRenderSurface(
            // ReSharper disable once InconsistentNaming
            IntPtr hdcIntPtr,
            DeviceContextRenderTarget threadRenderTarget,
            Rectangle bounds,
            Rectangle? clipBounds,
            Rectangle? clippedRenderBounds)
        {
            this.hdc = hdcIntPtr;
            this.bitmap = new Bitmap(bounds.Width, bounds.Height, PixelFormat.Format32bppArgb);
            this.bitmapGraphics = Graphics.FromImage(this.bitmap);
            // Cleared to transparent, so the target keeps its own pixels wherever nothing was
            // drawn.
            this.bitmapGraphics.Clear(Color.Transparent);
            this.bitmapHdc = this.bitmapGraphics.GetHdc();
            // For example, bounds (100, 50, 200×80) with clipped bounds (120, 60, 40×20) give a
            // destination of (120, 60, 40×20) and a source of (20, 10, 40×20).
            this.destBounds = this.sourceBounds = clippedRenderBounds ?? bounds;
            this.sourceBounds.Offset(-bounds.X, -bounds.Y);
            // bounds is moved to the origin, so the wrapped surface draws from the bitmap's
            // top-left corner.
            bounds.Offset(-bounds.X, -bounds.Y);
            this.wrappedRenderSurface = new HdcRenderSurface(this.bitmapHdc, threadRenderTarget, bounds, clipBounds);
        }

        public void Dispose()
        {
            // The wrapped surface is finished and the bitmap HDC released before the bitmap is
            // read, so all GDI drawing into it is complete before GDI+ copies it.
            this.wrappedRenderSurface.Dispose();
            this.bitmapGraphics.ReleaseHdc(this.bitmapHdc);
            this.bitmapGraphics.Dispose();

            // Only sourceBounds of the bitmap is drawn into destBounds, pixel for pixel.
            using (Graphics g = Graphics.FromHdc(this.hdc))
            {
                g.DrawImage(this.bitmap, this.destBounds, this.sourceBounds, GraphicsUnit.Pixel);
            }

            this.bitmap.Dispose();
        }

        // Rendering methods forwarded
        public void PaintBackground(PositionedBlock block, SizeF offset)
        {
            this.wrappedRenderSurface.PaintBackground(block, offset);
        }

        public void PaintText(PositionedBlock block, float scale, SizeF offset, bool shadow)
        {
            this.wrappedRenderSurface.PaintText(block, scale, offset, shadow);
        }

        public void Transform(Matrix matrix)
        {
            this.wrappedRenderSurface.Transform(matrix);
        }

        public void PaintInvertRectangle(RectangleF caretLayout)
        {
            this.wrappedRenderSurface.PaintInvertRectangle(caretLayout);
        }

        public void PaintBackground(Color fillColor, RectangleF rectangle)
        {
            this.wrappedRenderSurface.PaintBackground(fillColor, rectangle);
        }

        /// <summary>
        /// This surface draws nothing here, so boxed rectangles do not appear through it.
        /// </summary>
        public void PaintBoxedRectangle(RectangleF rectangle, Color backColor, Color borderColor, BoxedStyle style, bool mergePrevious,
            bool mergeNext)
        {
            // Not supported
        }

        public void PaintSelection(Color fillColor, RectangleF rectangle)
        {
            // Selection uses the wrapped surface's background fill, not its PaintSelection.
            this.wrappedRenderSurface.PaintBackground(fillColor, rectangle);
        }

        public void DrawGlyphRun(
            float baselineOriginX,
            float baselineOriginY,
            GlyphRun glyphRun,
            GlyphRunDescription glyphRunDescription,
            Color color,
            string gdiFontName,
            string underlineId)
        {
            this.wrappedRenderSurface.DrawGlyphRun(baselineOriginX, baselineOriginY, glyphRun, glyphRunDescription, color, gdiFontName, underlineId);
        }

        public void DrawUnderline(float baselineOriginX, float baselineOriginY, ref Underline underline, Color color,
            float scale, String id)
        {
            this.wrappedRenderSurface.DrawUnderline(baselineOriginX, baselineOriginY, ref underline, color, scale, id);
        }

        public void DrawStrikethrough(float baselineOriginX, float baselineOriginY, ref Strikethrough strikethrough, Color color,
            float scale)
        {
            this.wrappedRenderSurface.DrawStrikethrough(baselineOriginX, baselineOriginY, ref strikethrough, color, scale);
        }

        public void PaintWavyLine(Color styleWavyUnderlineColor, SizeF offset, SizeF positionedRunLocationOffset, float scale,
            float runWidth, float runHeight)
        {
            this.wrappedRenderSurface.PaintWavyLine(styleWavyUnderlineColor, offset, positionedRunLocationOffset, scale, runWidth,
                runHeight);
        }

        public void Clip()
        {
            this.wrappedRenderSurface.Clip();
        }

        public void Unclip()
        {
            this.wrappedRenderSurface.Unclip();
        }
    }
}
