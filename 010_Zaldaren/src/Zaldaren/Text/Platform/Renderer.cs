/*
 * Draws a text layout onto a render surface in layers. Each public Paint wraps its target in a
 * surface. The private Paint refreshes the layout, derives a scale factor, opens a render context
 * that sets the surface's world transform, and runs the passes. The helpers nest translate and
 * scale contexts, and each one is undone when its using scope ends.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using Zaldaren.Model.Text;

using msclr;

namespace Zaldaren.Text.Platform
{
    public partial class Renderer : IRenderer
    {
        private Layout layout;
        private bool isCaretVisible;
        private Color selectionColor;

        public Renderer(ILayout layout)
        {
            // The explicit cast means any ILayout that is not a Layout makes the constructor
            // throw.
            this.layout = (Layout)layout;
            this.isCaretVisible = false;
            this.selectionColor = Color.FromArgb(150, 70, 70, 70);
        }

        public virtual bool IsCaretVisible
        {
            get { return this.isCaretVisible; }
            set { this.isCaretVisible = value; }
        }

        public virtual Color SelectionColor
        {
            get { return this.selectionColor; }
            set { this.selectionColor = value; }
        }

        /// <summary>
        /// Draws the requested passes in a fixed order (background, shadow, foreground, selection,
        /// caret), so later passes land on top of earlier ones.
        /// </summary>
        private void Paint(IRenderSurface surfaceObj, Matrix transform, RenderPass layers)
        {
            // needs to be called before we get the render DC
            this.layout.UpdateContent();

            nint hdc = surfaceObj.Hdc;
            // Layout is measured against the surface's device context, so it needs the Hdc read
            // just above.
            this.layout.UpdateLayout(hdc);

            // The three values reduce to sqrt(Elements[0]^2 + Elements[1]^2), the length of the
            // matrix's first row: a uniform scale of 2 gives 2, and a 45° rotation at scale 1
            // gives 1.
            double m12 = transform.Elements[1];
            double m11 = transform.Elements[1];
            double m21 = transform.Elements[0];
            float sqrt = (float)Math.Sqrt(transform.Elements[0] * m21 + m11 * m12);

            using var renderScope = new DisposableHandle(surfaceObj.GetRenderContext(transform));

            if (layers.HasFlag(RenderPass.Background))
                this.PaintLayout(surfaceObj, sqrt, RenderPass.Background);
            if (layers.HasFlag(RenderPass.Shadow))
                this.PaintLayout(surfaceObj, sqrt, RenderPass.Shadow);
            if (layers.HasFlag(RenderPass.Foreground))
                this.PaintLayout(surfaceObj, sqrt, RenderPass.Foreground);
            // TextProviderRenderSurface throws from PaintSelection, and from PaintInvertRectangle
            // whenever a caret is drawn, so its callers must leave Selection out and keep the
            // caret off or invisible.
            if (layers.HasFlag(RenderPass.Selection))
                this.PaintSelection(surfaceObj);
            if (!layers.HasFlag(RenderPass.Caret))
                return;
            this.PaintCaret(surfaceObj, sqrt);
        }

        /// <summary>
        /// The surface takes an HDC from graphics when it is built, and its Dispose releases that
        /// HDC and disposes graphics, so the caller can't use this Graphics after the call returns.
        /// </summary>
        public virtual void Paint(Graphics graphics, ITextRecords textRecords, RectangleF provideTextBounds, Matrix transform, RenderPass renderPass)
        {
            using TextProviderRenderSurface surfaceObj = new TextProviderRenderSurface(graphics, textRecords, provideTextBounds);
            this.Paint(surfaceObj, transform, renderPass);
        }

        public virtual void Paint(Graphics graphics, Matrix transform, RenderPass layers, float scrollPercent)
        {
            using HdcRenderSurface surfaceObj = new HdcRenderSurface(graphics);
            this.Paint(surfaceObj, transform, layers);
        }

        public virtual void Paint(nint hdc, Matrix transform, RenderPass layers, float scrollPercent)
        {
            using HdcRenderSurface surfaceObj = new HdcRenderSurface(hdc);
            this.Paint(surfaceObj, transform, layers);
        }

        private void PaintText(IRenderSurface surface, Run run, Color color, Size offset, float scale, int contentOffset, string underlineId)
        {
            surface.PaintText(run, color, offset, contentOffset, underlineId);
            if (run.Style.Strikeout)
                this.PaintMinHeightLine(surface, run, color, offset, scale, run.RenderFont.StrikeoutPosition, run.RenderFont.StrikeoutSize, string.Empty);
            if (!run.Style.Underlined && !run.Style.IsHyperlink)
                return;
            // A hyperlink without underline still gets a line, painted transparent, so the surface
            // still receives the run's area with its underlineId.
            Color color1 = run.Style.Underlined ? color : Color.Transparent;
            this.PaintMinHeightLine(surface, run, color1, offset, scale, run.UnderlinePosition, run.UnderlineSize, underlineId);
        }

        private void PaintMinHeightLine(IRenderSurface surface, Run run, Color color, Size offset, float scale, int yPosition, int height, string refId)
        {
            // The line's top is offset.Height + run.Ascent - yPosition: offset (10, 20), ascent 12
            // and yPosition 3 move the context to (10, 29).
            int num = offset.Height - yPosition;
            float m22 = run.Ascent + (float)num;
            SizeF lineOffset = new SizeF((float)offset.Width, m22);

            using var surfaceScope = new DisposableHandle(surface.GetTranslateContext(lineOffset));
            // Scaling y by 1/scale cancels the scale measured in Paint, so height is not magnified
            // when the transform scales both axes equally.
            using var linePaintScope = new DisposableHandle(surface.GetScaleContext(1f, (float)(1.0 / (double)scale)));
            surface.PaintLine(color, new Rectangle(0, 0, run.JustifiedWidth, height), refId);
        }

        private void PaintWavyLine(IRenderSurface surface, Run run, Size offset, Size runOffset, float scale)
        {
            if (run.Style.WavyUnderlineColor.IsTransparent())
                return;

            using var surfaceScope = new DisposableHandle(surface.GetTranslateContext((SizeF)new Size(offset.Width - runOffset.Width, offset.Height - runOffset.Height)));

            // Inside the 1/scale space, moving by runOffset*scale equals moving by runOffset
            // outside it, so the net origin is offset while drawing happens in unscaled units.
            float m22 = (float)(1.0 / scale);
            using var transform1Scope = new DisposableHandle(surface.GetScaleContext(m22, m22));

            SizeF size = new SizeF((float)((double)runOffset.Width * (double)scale), (float)((double)runOffset.Height * (double)scale));
            using var transform2Scope = new DisposableHandle(surface.GetTranslateContext(size));

            Color wavyUnderlineColor = run.Style.WavyUnderlineColor;
            int height = (int)((double)run.Height * (double)scale);
            // Width and height are multiplied by scale to cover the run: at scale 2 a run 50 wide
            // gets a wave 100 units wide, which the 1/2 scale brings back to 50.
            surface.PaintWavyLine(wavyUnderlineColor, (int)((double)run.Width * (double)scale), height);
        }

        private void PaintCaret(IRenderSurface surface, float scale)
        {
            // No context opens and nothing is drawn when the caret is hidden or has zero or
            // negative width or height.
            if (!this.IsCaretVisible)
                return;
            var caretLayout = layout.CaretLayout;
            if (caretLayout.Width <= 0 || caretLayout.Height <= 0)
                return;

            SizeF fixedCaretOffset = new SizeF(caretLayout.Width * 0.5f, 0.0f);
            using var transform1Scope = new DisposableHandle(surface.GetTranslateContext(new SizeF((float)(caretLayout.X - caretLayout.Width * 0.5), caretLayout.Y)));

            float m11 = (float)((double)caretLayout.Width / (double)scale);
            using var transform2Scope = new DisposableHandle(surface.GetScaleContext(m11, 1f));

            using var transform3Scope = new DisposableHandle(surface.GetTranslateContext(fixedCaretOffset));
            int num = (int)(double)caretLayout.Height;
            surface.PaintInvertRectangle(new Rectangle(0, 0, 1, num));
        }

        private void PaintSelection(IRenderSurface surface)
        {
            foreach (RectangleF rectangleF in this.layout.SelectionAreas)
            {
                Color selectionColor = this.SelectionColor;
                // Rectangle.Round rounds each field, so (1.4, 2.6, 10.2, 3.7) becomes (1, 3, 10,
                // 4).
                Rectangle rectangle = Rectangle.Round(rectangleF);
                surface.PaintSelection(selectionColor, rectangle);
            }
        }
    }
}
