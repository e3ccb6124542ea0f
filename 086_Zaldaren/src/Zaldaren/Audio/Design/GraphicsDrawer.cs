/*
 * Implements IDrawPath by forwarding path and line drawing to the Graphics passed to the
 * constructor; Clear leaves the surface unchanged.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Audio.Properties;
using Zaldaren.Drawing;
using Zaldaren.IO;

namespace Zaldaren.Audio.Design;

public class GraphicsDrawer(Graphics graphics) : IDrawPath
{
    public void Clear()
    {
    }

    public void DrawPath(Pen wavepen, GraphicsPath savedpath) => graphics.DrawPath(wavepen, savedpath);

    public void DrawLine(Pen pen, int x1, int y1, int x2, int y2) => graphics.DrawLine(pen, x1, y1, x2, y2);
}
