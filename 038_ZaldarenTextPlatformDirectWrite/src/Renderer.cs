/*
 * Paints a laid-out text block through Direct2D onto a GDI device context, a Graphics object or a
 * text-record sink. Each public Paint first refreshes the layout and appends a translation to the
 * caller's matrix, so the layout's device bounding box starts at the origin. The DC path then
 * optionally scrolls and clips, splits the area into tiles no larger than the render target's
 * maximum bitmap size, and builds one render surface per tile. Each surface gets backgrounds,
 * text, selection and caret in that order. renderBounds is set by UpdateLayout and read by every
 * later step, so UpdateLayout must run first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Zaldaren.Drawing;
using Zaldaren.Model.Text;
using Zaldaren.Runtime.InteropServices;
using SharpDX.DirectWrite;
using SharpDX.Direct2D1;
using SharpDX.DXGI;
using Zaldaren.Drawing.DirectWrite;
using SharpDX.Mathematics.Interop;

namespace Zaldaren.Text.Platform.DirectWrite
{
    internal class Renderer : IRenderer
	{
        private static readonly Color DefaultSelectionColor = Color.FromArgb(150, 70 , 70, 70);
        /// <summary>
        /// HRESULT Direct2D reports when the render target is lost and must be recreated; it is
        /// compared after an unchecked cast because it exceeds int.MaxValue.
        /// </summary>
        private const uint D2DerrRecreateTarget = 0x8899000cu;

	    /// <summary>
	    /// Device-space bounding box of the layout, recomputed on each paint; tiling, normalization
	    /// and the partial-tile checks all compare against it.
	    /// </summary>
	    private Rectangle renderBounds;
        private readonly IRenderTargetManager renderTargetManager;
        private readonly Layout layout;
	    private readonly SharpDX.DirectWrite.Factory factory;
	    public Color SelectionColor { get; set; }
	    public bool IsCaretVisible { get; set; }

        public Renderer(ILayout layout, IRenderTargetManager renderTargetManager, SharpDX.DirectWrite.Factory factory)
		{
			this.renderTargetManager = renderTargetManager;
			this.factory = factory;
			// The cast means only layouts of this platform's concrete Layout type are accepted.
			this.layout = (Layout) layout;
		    SelectionColor = DefaultSelectionColor;
		}

        public void Paint(IntPtr hdc, Matrix transform, RenderPass renderPass, float scrollOffset)
        {
            // Runs before the clone, so on retry the restored matrix keeps the origin offset
            // UpdateLayout appended and loses only the failed pass's scroll translation.
            UpdateLayout(transform);
            using var initialTransform = transform.Clone();
            try
            {
                Paint(hdc, transform, renderPass, scrollOffset, renderTargetManager.RenderTarget);
            }
            catch (Exception e)
            {
                if (e.HResult != unchecked((int) D2DerrRecreateTarget)) 
                    throw;

                // Retries exactly once with a fresh target, from the matrix as it was before the
                // failed pass scrolled it. A second failure of any kind propagates to the caller.
                renderTargetManager.RecreateRenderTarget();
                transform.Reset();
                transform.Multiply(initialTransform);
                Paint(hdc, transform, renderPass, scrollOffset, renderTargetManager.RenderTarget);
            }
        }

        private void Paint(IntPtr hdc, Matrix transform, RenderPass renderPass, float scrollOffset, DeviceContextRenderTarget renderTarget)
        {
            var transformedTiles = SplitBounds(renderBounds, renderTarget);

            Rectangle? clipBounds = renderPass.HasFlag(RenderPass.Clip) 
                ? layout.Bounds 
                : (Rectangle?) null;

            Rectangle? clippedRenderBounds = null;
            if (clipBounds != null)
            {
                // determine scroll position
                var scrollPosition = 0f;
                // Scrolling applies only when content is taller than the visible bounds; a
                // positive offset on content that fits is ignored, and negative offsets are never
                // used.
                if (layout.Occupied.Height > layout.Bounds.Height && scrollOffset > 0)
                    scrollPosition = scrollOffset;

                // scroll to proper position
                transform.Translate(0, -scrollPosition);
                // The view moves up by the scroll amount while the clip moves down by the same
                // amount in layout space, so they stay aligned on screen. Example: scroll 30 with
                // bounds at y 0 gives a clip at layout y 30, drawn at device y 0.
                var offsetClipBounds = clipBounds.Value;
                offsetClipBounds.Offset(0, (int) scrollPosition);
                clipBounds = offsetClipBounds;

                // do the transform
                offsetClipBounds = ((RectangleF) offsetClipBounds).TransformBoundingBox(transform).ToContainedRectangle();
                offsetClipBounds.Offset(renderBounds.Location);
                clippedRenderBounds = offsetClipBounds;
            }

            foreach (var tile in transformedTiles)
            {
                using (var surface = CreateDcRenderSurface(hdc, renderTarget, tile, clipBounds, clippedRenderBounds))
                {
                    Paint(surface, transform, renderPass, tile, clipBounds);
                }
            }
        }

        public void Paint(Graphics graphics, Matrix transform, RenderPass renderPass, float scrollOffset)
        {
            using (var graphicsDc = new GraphicsDc(graphics))
                Paint(graphicsDc.Hdc, transform, renderPass, scrollOffset);
        }

        /// <summary>
        /// Paints as a single tile covering renderBounds, with no clipping, scrolling or render
        /// target retry.
        /// </summary>
        public void Paint(Graphics graphics, ITextRecords textRecords, RectangleF provideTextBounds, 
            Matrix transform, RenderPass renderPass)
        {
            UpdateLayout(transform);

            using (var surface = new TextProviderRenderSurface(textRecords, provideTextBounds, renderBounds,
                factory, layout.FontLoader))
            {
                Paint(surface, transform, renderPass, renderBounds, null);
            }
        }

        protected virtual IRenderSurface CreateDcRenderSurface(IntPtr hdc, DeviceContextRenderTarget renderTarget, 
            Rectangle renderTile, Rectangle? clipBounds, Rectangle? clippedRenderBounds)
        {
            // Metafile and metafile-recording DCs get a surface that also takes the absolute
            // device clip; any other DC type is drawn through the plain HDC surface.
            var objectType = gdi32.GetObjectType(hdc);
            if (objectType == ObjectType.ObjEnhmetadc ||
                objectType == ObjectType.ObjMetaDc ||
                objectType == ObjectType.ObjEnhmetafile ||
                objectType == ObjectType.ObjMetafile)
            {
                return new MetaDcRenderSurface(hdc, renderTarget, renderTile, clipBounds, clippedRenderBounds);
            }

            return new HdcRenderSurface(hdc, renderTarget, renderTile, clipBounds);
        }

        private void Paint(IRenderSurface surface, Matrix transform, RenderPass renderPass, Rectangle renderTile, 
            Rectangle? clipBounds)
        {
            float scale = transform.GetScale();

            surface.Transform(transform);
            // The clip is lifted in the finally block even if painting throws. The caret is drawn
            // after that, outside the surface clip, and PaintCaret trims it to clipBounds itself.
            surface.Clip();

            var normalizedRenderTile = Normalize(renderTile, scale);
            try
            {
                PaintLayout(surface, scale, renderPass, normalizedRenderTile);
                if (renderPass.HasFlag(RenderPass.Selection))
                    PaintSelection(surface, normalizedRenderTile, renderTile != renderBounds);
            }
            finally
            {
                surface.Unclip();
            }

            if (renderPass.HasFlag(RenderPass.Caret))
            {
                PaintCaret(surface, scale, normalizedRenderTile, renderTile != renderBounds, clipBounds);
            }
        }

        private void UpdateLayout(Matrix transform)
        {
            layout.UpdateContent();
            layout.UpdateLayout();

            // Example: layout render bounds (10,20,100,50) under a 2x scale give renderBounds
            // (20,40,200,100); the appended translation (-20,-40) then maps layout point (10,20)
            // to device (0,0).
            renderBounds = layout.RenderBounds.TransformBoundingBox(transform).ToContainedRectangle();

            // offset to the relative coordinate space
            using (var offset = new Matrix())
            {
                offset.Translate(-renderBounds.X, -renderBounds.Y);
                // Append applies the offset after the existing transform, in device space. The
                // caller's matrix is changed in place and keeps this offset after Paint returns.
                transform.Multiply(offset, MatrixOrder.Append); // append offset to the transform
            }
        }

        private void PaintLayout(IRenderSurface surface, float scale, RenderPass renderPass, RectangleF normalizedRenderTile)
        {
            var currentOffset = SizeF.Empty;
            // Each block is drawn at its LocationOffset minus the tile origin; blocks whose
            // rectangle misses the tile are skipped for both background and text.
            foreach (var blockBounds in layout.Blocks)
            {
                var bounds = new RectangleF(
                    new PointF(blockBounds.LocationOffset.Width, blockBounds.LocationOffset.Height),
                    new SizeF(blockBounds.Block.Width, blockBounds.Block.Height));
                currentOffset += blockBounds.LocationOffset;

                var locationInTile = new SizeF(
                    blockBounds.LocationOffset.Width - normalizedRenderTile.X, 
                    blockBounds.LocationOffset.Height - normalizedRenderTile.Y);

                if (renderPass.HasFlag(RenderPass.Background) && bounds.IntersectsWith(normalizedRenderTile))
                    surface.PaintBackground(blockBounds, locationInTile);

                if (renderPass.HasFlag(RenderPass.Foreground) && bounds.IntersectsWith(normalizedRenderTile))
                    surface.PaintText(blockBounds, scale, locationInTile, renderPass.HasFlag(RenderPass.Shadow));

                currentOffset -= blockBounds.LocationOffset;
            }
        }

        private void PaintSelection(IRenderSurface surface, RectangleF normalizedRenderTile, bool useNormalizedRenderTile)
        {
            foreach (var sel in layout.SelectionAreas)
            {
                // Selection areas are in layout coordinates and are shifted by the tile origin
                // only when tiling is in effect.
                var offsetLeft = useNormalizedRenderTile ? normalizedRenderTile.Left : 0;
                var offsetTop = useNormalizedRenderTile ? normalizedRenderTile.Top : 0;
                surface.PaintSelection(SelectionColor,
                    new RectangleF(sel.Left - offsetLeft, sel.Top - offsetTop, sel.Width, sel.Height));
            }
        }

        private void PaintCaret(IRenderSurface surface, float scale, RectangleF normalizedRenderTile, bool useNormalizedRenderTile,
            Rectangle? clipBounds)
        {
            if (!IsCaretVisible)
                return;

            var caretRect = layout.CaretLayout;
            if (clipBounds != null)
                caretRect = RectangleF.Intersect(caretRect, clipBounds.Value);

            // RectangleF.Intersect returns an empty rectangle when caret and clip do not overlap,
            // which this check skips.
            if (caretRect.Width <= 0 && caretRect.Height <= 0)
                return; // just skip it as it's not in the view

            // Matrix operations prepend by default, so a point first shifts left by half the caret
            // width, then has x divided by scale, then moves to the caret location. Example: width
            // 2, scale 2, location (50,10), untiled: (0,0) becomes (-1,0), then (-0.5,0), then
            // (49.5,10), giving a 1-unit-wide rectangle centred on x 50.
            using (var m = new Matrix())
            {
                var offset = useNormalizedRenderTile
                    ? normalizedRenderTile.Location : PointF.Empty;
                m.Translate(caretRect.Location.X - offset.X, 
                    caretRect.Location.Y - offset.Y);
                m.Scale(1 / scale, 1);
                m.Translate(-caretRect.Width/2, 0);
                surface.Transform(m);
            }
                
            surface.PaintInvertRectangle(new RectangleF(0,0, caretRect.Width, caretRect.Height));
        }

        private Rectangle[] SplitBounds(Rectangle totalBounds, DeviceContextRenderTarget deviceContextRenderTarget)
        {
            var maxBitmapSize = deviceContextRenderTarget.MaximumBitmapSize;

            // Bounds that fit, including empty ones, come back as one unsplit tile.
            if (totalBounds.Height <= maxBitmapSize && totalBounds.Width <= maxBitmapSize)
                return new[] {totalBounds};

            // Tiles are emitted row by row, left to right, each at most maxBitmapSize in both
            // directions. Example: 5000x3000 with a maximum of 4096 gives one row of two tiles,
            // 4096 and 904 wide.
            var split = new List<Rectangle>();

            var height = totalBounds.Height;
            var clip = totalBounds;
            for (int cy = totalBounds.Top; ; )
            {
                clip = new Rectangle(clip.Left, cy, clip.Width, Math.Min(height, maxBitmapSize));

                var clip2 = clip;
                var width = clip2.Width;
                for (int cx = clip2.Left; ; )
                {
                    clip2 = new Rectangle(cx, cy, Math.Min(width, maxBitmapSize), clip2.Height);
                    split.Add(clip2);

                    cx = clip2.Right;
                    width -= clip2.Width;
                    if (width <= 0)
                        break;
                }

                cy = clip.Bottom;
                height -= clip.Height;
                if (height <= 0)
                    break;
            }

            return split.ToArray();
        }

        private RectangleF Normalize(Rectangle renderTile, float scale)
        {
            // Maps a device tile to layout units: its fractional position in renderBounds is
            // applied to the layout's render size, and its size is divided by the scale. Example:
            // a tile 4096 px into an 8192-wide renderBounds starts at half the layout width.
            var left = ((float) (renderTile.X - renderBounds.X) / renderBounds.Width);
            var top = ((float) (renderTile.Y - renderBounds.Y) / renderBounds.Height);
            var renderBoundsF = new RectangleF(left * layout.RenderBounds.Width, 
                top * layout.RenderBounds.Height, 
                renderTile.Width / scale, renderTile.Height / scale);
            return renderBoundsF;
        }
	}
}
