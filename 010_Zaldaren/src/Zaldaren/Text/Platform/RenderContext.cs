/*
 * Installs a clone of the given matrix as the surface's world transform, so later translate and
 * scale steps never touch the caller's matrix; Dispose restores nothing.
 */
using System;

namespace Zaldaren.Text.Platform
{
    internal class RenderContext : IDisposable
    {
        public RenderContext(TextProviderRenderSurface surface, System.Drawing.Drawing2D.Matrix transform)
        {
            surface.WorldTransform = transform.Clone();
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
