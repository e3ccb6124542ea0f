using System;
using System.Drawing.Drawing2D;

namespace Zaldaren.Text {
    /// <summary>
    /// Provides the core interface for text rendering engines, defining the primary operations for text layout, rendering, and font management.
    /// </summary>
    /// <remarks>
    /// This is the base interface for text rendering engines that implement <see cref="IDisposable"/>. 
    /// It defines the essential methods for creating and managing text rendering components according to the 
    /// factory pattern.
    /// </remarks>
    public interface ITextRenderingEngine : IDisposable {
        /// <summary>
        /// Creates the layout, renderers and script analyzer for one engine; these objects work
        /// with that engine.
        /// </summary>
        ILayout CreateLayout(IDocument document, ICaretSource caretSource, IFontCache fontCache, IColorFactory colorFactory);
        IRenderer CreateRenderer(ILayout layout);

        IRenderer CreateGraphicsPathRenderer(ILayout layout, GraphicsPath graphicsPath);
        IScriptAnalyzer CreateScriptAnalyzer(ILayout layout);

        IFontFactory FontFactory { get; }

        Zaldaren.Model.Text.FontMetrics GetFontMetrics(string fontFamily, System.Drawing.FontStyle fontStyle, double fontSize);
    }
}
