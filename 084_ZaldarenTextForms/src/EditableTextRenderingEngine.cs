/*
 * Wraps a replaceable text rendering back end and forwards every font, layout, renderer and
 * script-analyzer request to whichever back end is current. The constructor starts with
 * Platform.RenderingEngine, the same type chosen for Uniscribe. ChangeEngineType builds the new
 * back end, raises EngineTypeChanged, and only then disposes the previous one. Layouts and
 * renderers created earlier came from that previous engine.
 */
using Zaldaren.Configuration;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using System;
using System.Drawing.Drawing2D;

namespace Zaldaren.Text.Forms
{
    internal sealed class EditableTextRenderingEngine : IEditableTextRenderingEngine, IDisposable
    {
        private RenderingEngineType engineType;
        private ITextRenderingEngine engine;

        public event EventHandler EngineTypeChanged;

        public RenderingEngineType EngineType
        {
            get { return this.engineType; }
            private set
            {
                // Asking for the type already in use is a no-op: no engine is built, no event
                // fires and nothing is disposed.
                if (this.engineType == value)
                    return;

                this.engineType = value;
                ITextRenderingEngine oldEngine = this.engine;

                if (this.engineType == RenderingEngineType.DirectWrite)
                {
                    // The DirectWrite engine is only constructed when
                    // MigrationHelpers.IsFrameworkOrWindows returns true; otherwise
                    // PlatformNotSupportedException is thrown.
                    if (MigrationHelpers.IsFrameworkOrWindows())
                        this.engine = new Platform.DirectWrite.RenderingEngine();
                    else
                        throw new PlatformNotSupportedException();
                }
                else if (this.engineType == RenderingEngineType.Uniscribe)
                    this.engine = new Platform.RenderingEngine();
                else
                    throw new ArgumentOutOfRangeException(string.Format("Add layout support for {0}", this.EngineType));

                // Subscribers are notified while the old engine is still alive, and it is disposed
                // only after every handler has returned.
                this.NotifyEngineChanged();
                oldEngine.Dispose();
            }
        }

        public IFontFactory FontFactory
        {
            // Read from the current engine on each access, so after a switch this returns the new
            // engine's factory.
            get { return this.engine.FontFactory; }
        }

        public FontMetrics GetFontMetrics(string fontFamily, System.Drawing.FontStyle fontStyle, double fontSize)
        {
            return this.engine.GetFontMetrics(fontFamily, fontStyle, fontSize);
        }

        public EditableTextRenderingEngine()
        {
            this.engine = new Platform.RenderingEngine();
        }

        public void Dispose()
        {
            // Only the current engine is disposed here, because each replaced engine was already
            // disposed in the EngineType setter.
            this.engine.Dispose();
        }

        public void ChangeEngineType(RenderingEngineType renderingEngineType)
        {
            this.EngineType = renderingEngineType;
        }

        public ILayout CreateLayout(IDocument document, ICaretSource caretSource, IFontCache fontCache, IColorFactory colorFactory)
        {
            return this.engine.CreateLayout(document, caretSource, fontCache, colorFactory);
        }

        public IRenderer CreateRenderer(ILayout layout)
        {
            return this.engine.CreateRenderer(layout);
        }

        public IRenderer CreateGraphicsPathRenderer(ILayout layout, GraphicsPath graphicsPath)
        {
            return this.engine.CreateGraphicsPathRenderer(layout, graphicsPath);
        }

        public IScriptAnalyzer CreateScriptAnalyzer(ILayout layout)
        {
            return this.engine.CreateScriptAnalyzer(layout);
        }

        private void NotifyEngineChanged()
        {
            this.OnEngineChanged(EventArgs.Empty);
        }

        private void OnEngineChanged(EventArgs eventArgs)
        {
            this.EngineTypeChanged?.Invoke(this, eventArgs);
        }
    }
}
