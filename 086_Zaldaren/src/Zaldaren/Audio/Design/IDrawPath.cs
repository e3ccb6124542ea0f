/*
 * Declares a drawing target that can be cleared and can draw a saved GraphicsPath or a line with a
 * pen.
 */
namespace Zaldaren.Audio.Design
{
    public interface IDrawPath
    {
        void Clear();
        void DrawPath(System.Drawing.Pen pen, System.Drawing.Drawing2D.GraphicsPath savedpath);
        void DrawLine(System.Drawing.Pen pen, int x1, int y1, int x2, int y2);
    }
}
