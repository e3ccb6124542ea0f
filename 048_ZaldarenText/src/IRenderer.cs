using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Model.Text;

namespace Zaldaren.Text {
    /// <summary>
    /// Draws a layout. RenderPass flags choose what to draw, for example Background | Foreground
    /// for text without a selection or caret.
    /// </summary>
    public interface IRenderer {
        Color SelectionColor { get; set; }
        bool IsCaretVisible { get; set; }

        /// <summary>
        /// Paint method for HDC propagation. This allows for drawing semi-transparent colors properly.
        /// <p/>Don't use Graphics instance as the GC does not automatically dispose of them,
        /// so they will accumulate if GC does not occur.
        /// <remarks>
        /// converted from constructor to ensure font cache is created on same thread
        /// and is not disposed prematurely.
        /// </remarks>
        /// </summary>
        /// <param name="hdc"></param>
        /// <param name="transform"></param>
        /// <param name="renderPass"></param>
        /// <param name="scrollOffset"></param>
        void Paint(nint hdc, Matrix transform, RenderPass renderPass, float scrollOffset);

        /// <summary>
        /// Paint method for Graphics instance - this somewhat caches HDC - which is causing some trouble.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="transform"></param>
        /// <param name="renderPass"></param>
        /// <param name="scrollOffset"></param>
        void Paint(Graphics graphics, Matrix transform, RenderPass renderPass, float scrollOffset);

        /// <summary>
        /// Renders a GDI animated graphics path.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="textRecords"></param>
        /// <param name="provideTextBounds">
        /// Bounds for the rendered text.
        /// </param>
        /// <param name="transform"></param>
        /// <param name="renderPass"></param>
        void Paint(Graphics graphics, ITextRecords textRecords, RectangleF provideTextBounds, Matrix transform, RenderPass renderPass);
    }
}
