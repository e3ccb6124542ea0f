/*
 * Scales a surface's world transform for the lifetime of a using scope and restores a saved copy
 * on Dispose.
 */
using System;
using System.Drawing.Drawing2D;

namespace Zaldaren.Text.Platform
{
    internal class ScaleContext : IDisposable
    {
        private TextProviderRenderSurface surface;
        private Matrix originalWorldTransform;

        public ScaleContext(TextProviderRenderSurface surface, float x, float y)
        {
            this.surface = surface;
            this.originalWorldTransform = surface.WorldTransform.Clone();
            // Matrix.Scale prepends by default: with a world translate of (10, 5), a scale of 2
            // maps (1, 1) to (12, 7).
            this.surface.WorldTransform.Scale(x, y);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Clearing the saved matrix makes a second Dispose do nothing; contexts must be
            // disposed innermost first, or the surface ends on an intermediate transform.
            if (disposing && this.originalWorldTransform != null)
            {
                Matrix scaledWorldTransform = this.surface.WorldTransform;
                this.surface.WorldTransform = this.originalWorldTransform.Clone();
                scaledWorldTransform.Dispose();
                this.originalWorldTransform.Dispose();
                this.originalWorldTransform = null;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
