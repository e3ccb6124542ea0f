/*
 * Draws onto a Win32 device context. Translate and ScaleXY run a callback inside a scope that they
 * dispose themselves, while the Get*Context methods hand the scope to the caller. Background,
 * selection and line painting all fill the rectangle through PaintRectangle. Images are drawn
 * through a temporary Graphics built on the same HDC. Disposal returns the HDC to the Graphics it
 * came from and then disposes the last-font holder.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zaldaren.Text.Platform
{
    internal partial class HdcRenderSurface : IRenderSurface, IDisposable
    {
        #region constructors/destructors

        /// <summary>
        /// With manual true, the HDC goes back to its Graphics, and the finally block still
        /// disposes lastLogFont if that release throws; with manual false nothing is freed.
        /// </summary>
        protected virtual void Dispose(bool manual)
        {
            if (manual)
            {
                try
                {
                    if (graphics != null)
                    {
                        graphics.ReleaseHdc(hdcIntPtr);
                    }
                }
                finally
                {
                    lastLogFont.Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        #endregion
        #region fields

        private IntPtr hdcIntPtr;
        private unsafe HDC__* hdc;
        private Graphics graphics;
        private readonly LogFontPointer lastLogFont;

        #endregion
        #region methods

        public virtual IntPtr Hdc => hdcIntPtr;

        /// <summary>
        /// The using block disposes the TranslationScope even when action throws.
        /// </summary>
        public virtual unsafe void Translate(SizeF offset, Action action)
        {
            using (TranslationScope translationScope = new TranslationScope(hdc, offset))
                action();
            GC.KeepAlive(this);
        }

        public virtual unsafe void ScaleXY(float x, float y, Action action)
        {
            using (var scalingScope = new ScalingScope(hdc, x, y))
                action();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The new context receives the current HDC pointer, the transform and the pointer held by
        /// lastLogFont; the caller owns it and must dispose it.
        /// </summary>
        public virtual unsafe IDisposable GetRenderContext(Matrix transform)
        {
            var renderContext = new HdcRenderContext(hdc, transform, lastLogFont.GetPointer());
            GC.KeepAlive(this);
            return renderContext;
        }

        /// <summary>
        /// Unlike Translate, this hands the scope to the caller, who decides when to dispose it.
        /// </summary>
        public virtual unsafe IDisposable GetTranslateContext(SizeF offset)
        {
            return new TranslationScope(hdc, offset);
        }

        public virtual unsafe IDisposable GetScaleContext(float x, float y)
        {
            return new ScalingScope(hdc, x, y);
        }

        public virtual void PaintBackground(Color color, Rectangle rectangle)
        {
            this.PaintRectangle(color, rectangle);
        }

        public virtual void PaintSelection(Color color, Rectangle rectangle)
        {
            this.PaintRectangle(color, rectangle);
        }

        public virtual void PaintLine(Color color, Rectangle rectangle, string refId)
        {
            this.PaintRectangle(color, rectangle);
        }

        /// <summary>
        /// The source rectangle is the whole image in pixels and the destination has the image's
        /// own width and height at offset, so the image is copied unscaled through a Graphics
        /// created on the HDC and disposed afterwards.
        /// </summary>
        public unsafe virtual void PaintImage(Run run, Size offset)
        {
            var image = run.Image;

            var graphics = Graphics.FromHdc(new IntPtr(hdc));
            var unit = GraphicsUnit.Pixel;
            var fromRect = run.Image.Image.GetBounds(ref unit);
            var rect = new Rectangle(offset.Width, offset.Height, run.Image.Image.Width, run.Image.Image.Height);
            graphics.DrawImage(run.Image.Image, rect, fromRect, unit);

            graphics?.Dispose();
            GC.KeepAlive(this);
        }

        #endregion
    }
}
