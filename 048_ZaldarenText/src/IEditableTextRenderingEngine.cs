using System;
using System.Drawing.Drawing2D;
using Zaldaren.Enums;

namespace Zaldaren.Text {
    /// <summary>
    /// Provides an interface for a text rendering engine that can dynamically change between DirectWrite and GDI+ text rendering options.
    /// </summary>
    /// <remarks>
    /// The primary purpose of this interface is to allow switching between DirectWrite (which offers advanced text rendering capabilities
    /// such as improved text scaling without pixelation) and GDI+ (which provides better support for text animations with reliable hit testing).
    /// </remarks>
    public interface IEditableTextRenderingEngine : IDisposable {
        /// <summary>
        /// Raised after ChangeEngineType switches engines. Layouts and renderers made by the
        /// previous engine belong to it, so they should be recreated.
        /// </summary>
        event EventHandler? EngineTypeChanged;

        RenderingEngineType EngineType { get; }

        /// <summary>
        /// Changes the rendering engine
        /// </summary>
        void ChangeEngineType(RenderingEngineType renderingEngineType);
        
        /// <summary>
        /// These factories tie every object they create to the current engine type.
        /// </summary>
        IScriptAnalyzer CreateScriptAnalyzer(ILayout layout);
        ILayout CreateLayout(IDocument document, ICaretSource caretSource, IFontCache fontCache, IColorFactory colorFactory);
        IRenderer CreateRenderer(ILayout layout);
        IRenderer CreateGraphicsPathRenderer(ILayout layout, GraphicsPath graphicsPath);

        /// <summary>
        /// Font metrics come from the active engine, so they can differ between DirectWrite and
        /// GDI+.
        /// </summary>
        Zaldaren.Model.Text.FontMetrics GetFontMetrics(string fontFamily, System.Drawing.FontStyle fontStyle, double fontSize);
        IFontFactory FontFactory { get; }
    }
}
