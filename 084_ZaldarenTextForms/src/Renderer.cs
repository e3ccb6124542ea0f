/*
 * Draws a text Layout onto an IRenderSurface in up to five passes chosen by a RenderPass flag
 * mask. Paint first refreshes the layout's content and measures it against the surface's device
 * context. It then runs each selected pass inside one surface.Render call, in the fixed order
 * background, shadow, foreground, selection, caret, so later layers cover earlier ones. The text
 * passes walk blocks and runs and add up position offsets. Decorations and the caret are drawn in
 * nested Translate and ScaleXY scopes that cancel the zoom factor taken from the transform.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Text.Platform;

namespace Zaldaren.Text.Forms
{
    /// <summary>
    /// Each pass is a distinct bit, so passes combine with |; All sets every low bit and so
    /// includes every defined pass.
    /// </summary>
    [Flags]
    enum RenderPass
    {
        Background = 1,
        Shadow = 2,
        Foreground = 4,
        Selection = 8,
        Caret = 16,
        All = 255
    }

    // Wrapper around Layout that allows for rendering partial content, specific layers
    // or not rendering the caret or selection.
    class Renderer
    {
        /// <summary>
        /// Supplies blocks, caret rectangle and selection areas; Paint updates it before any pass
        /// reads it.
        /// </summary>
        private readonly Layout layout;

        public Renderer(Layout layout)
        {
            this.layout = layout;
            IsCaretVisible = false;
            // Alpha 150 of 255 makes the dark gray selection overlay translucent, so text under it
            // stays visible.
            SelectionColor = Color.FromArgb(150, 70, 70, 70);
        }

        /// <summary>
        /// Starts false, so the caret pass draws nothing until a caller turns it on, even when the
        /// Caret bit is set.
        /// </summary>
        public bool IsCaretVisible { get; set; }
        public Color SelectionColor { get; set; }

        /// <summary>
        /// UpdateContent and UpdateLayout run whatever the mask holds; only the drawing passes are
        /// filtered by it.
        /// </summary>
        public void Paint(IRenderSurface surface, Matrix transform, RenderPass layers)
        {
            layout.UpdateContent();
            layout.UpdateLayout(surface.Hdc);
            surface.Render(transform, () =>
            {
                // Length of the x-axis vector (M11, M12), which is the horizontal zoom even under
                // rotation. Example: a uniform 2x zoom gives Elements[0]=2 and Elements[1]=0, so
                // scale is 2.
                float scale = (float)Math.Sqrt(transform.Elements[0] * transform.Elements[0] + transform.Elements[1] * transform.Elements[1]);
                if (layers.HasFlag(RenderPass.Background))
                {
                    PaintLayout(surface, RenderPass.Background, scale);
                }
                if (layers.HasFlag(RenderPass.Shadow))
                {
                    PaintLayout(surface, RenderPass.Shadow, scale);
                }
                if (layers.HasFlag(RenderPass.Foreground))
                {
                    PaintLayout(surface, RenderPass.Foreground, scale);
                }
                if (layers.HasFlag(RenderPass.Selection))
                {
                    PaintSelection(surface);
                }
                if (layers.HasFlag(RenderPass.Caret))
                {
                    PaintCaret(surface, scale);
                }
            });
        }

        private void PaintLayout(IRenderSurface surface, RenderPass pass, float scale)
        {
            // Each block's and run's LocationOffset is added on entry and subtracted on exit. A
            // run's offset is therefore its block's offset plus its own, not a sum over earlier
            // runs. Example: block (0,40) with run (15,0) gives (15,40).
            Size offset = Size.Empty;
            foreach (PositionedBlock positionedBlock in layout.Blocks)
            {
                offset += positionedBlock.LocationOffset;
                foreach(PositionedRun positionedRun in positionedBlock.Block.Runs)
                {
                    offset += positionedRun.LocationOffset;
                    Run run = positionedRun.Run;
                    // A run whose image glyph has a non-null Image is drawn as a picture in the
                    // foreground pass and casts no shadow; every other run is drawn as text.
                    IImageGlyph image = run.Image;
                    switch(pass)
                    {
                        case RenderPass.Background:
                            PaintBackground(surface, run, offset);
                            break;
                        case RenderPass.Shadow:
                            IShadowStyle shadow = run.Style.Shadow;
                            if(!shadow.IsNullOrNone())
                            {
                                // The shadow is the same text redrawn in the shadow colour inside
                                // a scope shifted by the shadow offset.
                                surface.Translate(shadow.Offset,
                                () =>
                                {
                                    if(image == null || image.Image == null)
                                    {
                                        PaintText(surface, run, shadow.Color, offset, scale);
                                    }
                                });
                            }
                            break;
                        case RenderPass.Foreground:
                            if(image == null || image.Image == null)
                            {
                                PaintText(surface, run, offset, scale);
                                // Only text runs get the wavy underline; image runs skip it.
                                PaintWavyLine(surface, positionedRun, scale, offset);
                            }
                            else
                            {
                                surface.PaintImage(run, offset);
                            }
                            break;
                    }
                    offset -= positionedRun.LocationOffset;
                }
                offset -= positionedBlock.LocationOffset;
            }
        }

        private void PaintBackground(IRenderSurface surface, Run run, Size offset)
        {
            Color backgroundColor = run.Style.BackgroundColor;
            // Transparent backgrounds record nothing, so runs without a background cost no surface
            // call.
            if (backgroundColor.IsTransparent())
            {
                return;
            }
            // JustifiedWidth is used so the fill also covers the extra spacing added by
            // justification.
            surface.PaintRectangle(backgroundColor, new Rectangle(new Point(offset), new Size(run.JustifiedWidth, run.Height)));
        }

        private void PaintText(IRenderSurface surface, Run run, Size offset, float scale)
        {
            PaintText(surface, run, run.Style.ForegroundColor, offset, scale);
        }

        /// <summary>
        /// Strikeout and underline reuse the given colour, so in the shadow pass they take the
        /// shadow colour too.
        /// </summary>
        private void PaintText(IRenderSurface surface, Run run, Color color, Size offset, float scale)
        {
            surface.PaintText(run, color, offset);

            if(run.Style.Strikeout)
            {
                PaintMinHeightLine(surface, run, color, offset, scale, run.RenderFont.StrikeoutPosition, run.RenderFont.StrikeoutSize);
            }

            if(run.Style.Underlined)
            {
                PaintMinHeightLine(surface, run, color, offset, scale, run.UnderlinePosition, run.UnderlineSize);
            }
        }

        private void PaintMinHeightLine(IRenderSurface surface, Run run, Color color, Size offset, float scale, int yPosition, int height)
        {
            // Decoration positions are measured from the baseline, which lies Ascent below the run
            // top. Example: with Ascent 12 and yPosition 3, the line starts 9 units below the
            // run's top.
            SizeF translateOffset = new SizeF(offset.Width, offset.Height + run.Ascent - yPosition);
            surface.Translate(translateOffset, () =>
            {
                // The y scale of 1/scale keeps the line height at height units after zoom, while
                // the width still follows the zoom.
                surface.ScaleXY(1, 1 / scale, () =>
                {
                    surface.PaintLine(color, new Rectangle(0, 0, run.JustifiedWidth, height));
                });
            });
        }

        private void PaintWavyLine(IRenderSurface surface, PositionedRun positionedRun, float scale, Size offset)
        {
            Run run = positionedRun.Run;

            if (run.Style.WavyUnderlineColor.IsTransparent())
            {
                return;
            }
            // Moves to the block's origin (run offset minus the run's own offset) and then cancels
            // zoom on both axes. It then reapplies the run's own offset multiplied by scale, so
            // the wave is laid out at unzoomed scale. Example: scale 2 with run width 50 draws the
            // wave over 100 units.
            surface.Translate(new Size(offset.Width - positionedRun.LocationOffset.Width, offset.Height - positionedRun.LocationOffset.Height), () =>
            {
                surface.ScaleXY(1 / scale, 1 / scale, () =>
                {
                    surface.Translate(new SizeF(positionedRun.LocationOffset.Width * scale, positionedRun.LocationOffset.Height * scale), () =>
                    {
                        // The int casts drop any fractional part of the scaled size.
                        surface.PaintWavyLine(run.Style.WavyUnderlineColor, (int)(run.Width * scale), (int)(run.Height * scale));
                    });
                });
            });
        }

        private void PaintCaret(IRenderSurface surface, float scale)
        {
            if(!IsCaretVisible)
            {
                return;
            }
            Rectangle caretLayout = layout.CaretLayout;
            // An empty or negative caret rectangle means there is nothing to draw.
            if (caretLayout.Width <= 0 || caretLayout.Height <= 0)
            {
                return;
            }
            float targetWidth = caretLayout.Width;
            // Shifting left by half the width inside the scale centers the caret on its layout
            // position; the x scale of 1/scale makes the caret width independent of zoom.
            surface.Translate(new SizeF(caretLayout.Location.X, caretLayout.Location.Y), () =>
            {
                surface.ScaleXY(1 / scale, 1, () =>
                {
                    surface.Translate(new SizeF(-targetWidth / 2, 0), () =>
                    {
                        surface.PaintInvertRectangle(new Rectangle(0, 0, caretLayout.Width, caretLayout.Height));
                    });
                });
            });
        }

        private void PaintSelection(IRenderSurface surface)
        {
            // Selection rectangles are in layout coordinates and are filled after the text, so
            // they tint it.
            foreach (Rectangle rect in layout.SelectionAreas)
            {
                surface.PaintRectangle(SelectionColor, rect);
            }
        }
    }
}
