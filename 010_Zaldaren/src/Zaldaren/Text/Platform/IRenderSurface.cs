using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zaldaren.Text.Platform
{
    /// <summary>
    /// What the GDI engine's renderer draws on: a device context (HdcRenderSurface) or the text
    /// records of a publish (TextProviderRenderSurface). Contexts undo their transform when disposed.
    /// </summary>
    internal interface IRenderSurface : IDisposable
    {
        IntPtr Hdc { get; }

        IDisposable GetRenderContext(Matrix transform);

        IDisposable GetTranslateContext(SizeF offset);

        IDisposable GetScaleContext(float x, float y);

        void PaintBackground(Color color, Rectangle rectangle);

        void PaintSelection(Color color, Rectangle rectangle);

        void PaintLine(Color color, Rectangle rectangle, string refId);

        void PaintWavyLine(Color color, int width, int height);

        void PaintImage(Run run, Size offset);

        void PaintInvertRectangle(Rectangle rectangle);

        void PaintText(Run run, Color color, Size offset, int contentOffset, string underlineId);
    }
}
