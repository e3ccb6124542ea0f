/*
 * Shifts a surface's world transform for the lifetime of a using scope and restores a saved copy
 * on Dispose.
 */
using System;
using System.Drawing.Drawing2D;

namespace Zaldaren.Text.Platform
{
    internal class TranslateContext : IDisposable
    {
        private TextProviderRenderSurface surface;
        private Matrix originalWorldTransform;

        public TranslateContext(TextProviderRenderSurface surface, System.Drawing.SizeF offset)
        {
            this.surface = surface;
            this.originalWorldTransform = surface.WorldTransform.Clone();
            // Translate prepends by default, so the offset is in current local units: after a
            // scale of 2, an offset of (3, 0) moves 6 device units.
            this.surface.WorldTransform.Translate(offset.Width, offset.Height);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && this.originalWorldTransform != null)
            {
                Matrix translatedWorldTransform = this.surface.WorldTransform;
                // Both the shifted and the saved matrices are disposed, and clearing the field
                // makes a repeat Dispose do nothing.
                this.surface.WorldTransform = this.originalWorldTransform.Clone();
                translatedWorldTransform.Dispose();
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
