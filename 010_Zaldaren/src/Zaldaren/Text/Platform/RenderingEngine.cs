/*
 * Factory that pairs each text layout with a Renderer and hands out a script analyzer and a lazily
 * created font factory.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using Zaldaren.Model.Text;

namespace Zaldaren.Text.Platform
{
    public class RenderingEngine : ITextRenderingEngine
    {
        private IFontFactory fontFactory;

        public RenderingEngine()
        {
        }

        public virtual ILayout CreateLayout(IDocument document, ICaretSource caretSource, IFontCache fontCache, IColorFactory colorFactory)
        {
            // Renderer casts its ILayout back to Layout, so layouts passed to CreateRenderer must
            // be Layout instances like the ones made here.
            return new Layout(document, caretSource, fontCache, colorFactory);
        }

        public virtual IRenderer CreateRenderer(ILayout layout)
        {
            return new Renderer(layout);
        }

        public virtual IRenderer CreateGraphicsPathRenderer(ILayout layout, GraphicsPath graphicsPath)
        {
            return new Renderer(layout);
        }

        public virtual IScriptAnalyzer CreateScriptAnalyzer(ILayout layout)
        {
            return new ScriptAnalyzer();
        }

        public virtual IFontFactory FontFactory
        {
            get
            {
                // Created on first access and then reused, so every caller sees the same instance.
                return this.fontFactory ?? (this.fontFactory = (IFontFactory)new FontFactory());
            }
        }

        public virtual FontMetrics GetFontMetrics(string fontFamily, System.Drawing.FontStyle fontStyle, double fontSize)
        {
            // Throws for any arguments; this engine provides no metrics.
            throw new InvalidOperationException();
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
