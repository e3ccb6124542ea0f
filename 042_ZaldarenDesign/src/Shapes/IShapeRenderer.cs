/*
 * Declares the renderer for one shape, holding that shape and a scale. It builds paths and margins
 * from bounds, handles mouse dragging through drag edges and cursors, paints handles and
 * appearance, and writes vector data and an XML element.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
namespace Zaldaren.Design.Shapes
{
    public interface IShapeRenderer
    {
        float Scale { get; set; }

        IShape Shape { get; set; }

        /// <summary>
        /// Clone takes the shape the new renderer is for.
        /// </summary>
        IShapeRenderer Clone(IShape shape);
        /// <summary>
        /// Save returns a history state of the type that Restore accepts.
        /// </summary>
        IHistoryState Save();
        void Restore(IHistoryState state);
        void AddToPath(GraphicsPath path, RectangleF bounds);
        IMargins GetMargins(RectangleF bounds, IMargins margins);
        GraphicsPath GetPath();
        Cursor GetDragCursor(Cursor cursor, DragEdge dragEdge, MouseEventArgs e);
        DragEdge GetDragEdge(DragEdge de, int x, int y);
        void OnMouseDown(MouseEventArgs e);
        void OnMouseMove(MouseEventArgs e);
        void OnMouseUp(MouseEventArgs e);
        void OnPaintHandles(PaintLayerEventArgs e, RectangleF bounds, Matrix m);
        void OnPaintAppearance(PaintLayerEventArgs e);
        void AddVectorData(VectorDataArgs e);
        PointF[] GetHandlePoints(RectangleF r);
        XElement CreateXElement(IXWriter writer);
    }
}
