/*
 * A timeline layer for one zoom/pan segment that deletes that segment from the current slide when
 * Delete or Backspace is pressed, and names itself by its start time.
 */
using System.Windows.Forms;
using Zaldaren.Design;
using ElbeLia.Slides;
using ElbeLia.Timeline.Model;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.View.Layers;

namespace ElbeLia.Timeline.View.Layers
{
    public sealed class ZoomPanTimeLayer : TimeLayer
    {
        public ZoomPanTimeLayer(ITimeLayerContext context)
            : base(context)
        {
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Base handling runs first, before the delete check.
            base.OnKeyDown(e);

            // KeyData includes modifiers, so Shift+Delete or Ctrl+Backspace do not match.
            if (e.KeyData == Keys.Delete || e.KeyData == Keys.Back)
            {
                // Nothing is deleted unless the current slide supports zoom/pan; the "as" cast
                // passed on may also be null.
                var slide = ProjectProvider.CurrentSlide as IStorylineZoomPanSlideBase;
                if (slide != null)
                {
                    slide.ZoomPan.DeleteZoomPan(TimeLayerContext as IZoomPanTimeLayerContext);
                }
            }
        }

        public override string ToString()
        {
            return "Zoom/Pan Start = " + StartTime;
        }
    }
}
