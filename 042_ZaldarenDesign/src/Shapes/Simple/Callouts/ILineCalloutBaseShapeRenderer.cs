using System.Drawing;

namespace Zaldaren.Design.Shapes.Simple.Callouts
{
    /// <summary>
    /// Interface for line based callout shape renderers.
    /// </summary>
    /// <seealso cref="Zaldaren.ICalloutBaseShapeRenderer" />
    public interface ILineCalloutBaseShapeRenderer : ICalloutBaseShapeRenderer
    {
        /// <summary>
        /// Number of editable line points; valid indices for SetPoint and PointRectangle run from
        /// zero to PointCount minus one.
        /// </summary>
        int PointCount { get; }
        /// <summary>
        /// Sets the point.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="value">The value.</param>
        void SetPoint(int index, PointF value);
        /// <summary>
        /// Gets the rectangle in which the point will be drawn .
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        Rectangle PointRectangle(int index);
    }
}
