// Plain stand-in for the natively compiled half of the GDI/Uniscribe text engine: the renderer's pass over
// the layout's blocks and runs (backgrounds, shadows, then text, images and spelling lines).
using System.Drawing;

namespace Zaldaren.Text.Platform
{
    public partial class Renderer
    {
        private void PaintLayout(IRenderSurface surface, float scale, RenderPass pass)
        {
            foreach (var positionedBlock in layout.Blocks)
            {
                foreach (var positionedRun in positionedBlock.Block.Runs)
                {
                    var offset = positionedBlock.LocationOffset + positionedRun.LocationOffset;
                    var run = positionedRun.Run;
                    var image = run.Image;
                    switch (pass)
                    {
                        case RenderPass.Background:
                            PaintBackground(surface, run, offset);
                            break;
                        case RenderPass.Shadow:
                            var shadow = run.Style.Shadow;
                            if (!shadow.IsNullOrNone() && (image == null || image.Image == null))
                            {
                                using (surface.GetTranslateContext(shadow.Offset))
                                {
                                    PaintText(surface, run, shadow.Color, offset, scale, positionedBlock.ContentOffset, string.Empty);
                                }
                            }
                            break;
                        case RenderPass.Foreground:
                            if (image == null || image.Image == null)
                            {
                                PaintText(surface, run, run.Style.ForegroundColor, offset, scale, positionedBlock.ContentOffset, string.Empty);
                                PaintWavyLine(surface, run, offset, positionedRun.LocationOffset, scale);
                            }
                            else
                            {
                                surface.PaintImage(run, offset);
                            }
                            break;
                    }
                }
            }
        }

        private void PaintBackground(IRenderSurface surface, Run run, Size offset)
        {
            var color = run.Style.BackgroundColor;
            if (color.IsTransparent())
            {
                return;
            }
            surface.PaintBackground(color, new Rectangle(new Point(offset), new Size(run.JustifiedWidth, run.Height)));
        }
    }
}
