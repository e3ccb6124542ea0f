using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Threading;
using Zaldaren.Drawing.DirectWrite;
using Zaldaren.Model.Text;
using SharpDX.DirectWrite;
using SharpDX.Direct2D1;
using SharpDX.DXGI;

namespace Zaldaren.Text.Platform.DirectWrite
{
    /// <summary>
    /// Provides the MS DirectWrite implementation of the <see cref="ITextRenderingEngine"/> contract.
    /// </summary>
    /// <remarks>This is a Direct2D hardware accelerated implementation.</remarks>
	public sealed class RenderingEngine : ITextRenderingEngine, IDisposable, IRenderTargetManager
	{
	    private readonly SharpDX.DirectWrite.Factory factory;
        private readonly SharpDX.Direct2D1.Factory direct2DFactory;
        private readonly ThreadLocal<DeviceContextRenderTarget> threadRenderTarget;
        private readonly FontLoader fontLoader;
        private IFontFactory fontFactory;
        /// <summary>
        /// Static, so the desktop DPI is read once per process from the first engine's factory and
        /// then reused. Later DPI changes are not picked up.
        /// </summary>
        private static float? desktopDpiHeight;

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderingEngine"/> class.
		/// </summary>
		public RenderingEngine()
		{
            factory = new SharpDX.DirectWrite.Factory();
            fontLoader = new FontLoader(factory);
            factory.RegisterFontCollectionLoader(fontLoader);

            // The factory is multithreaded because render targets are created and used on several
            // threads.
            direct2DFactory = new SharpDX.Direct2D1.Factory(SharpDX.Direct2D1.FactoryType.MultiThreaded);
            // One render target per thread, created lazily. trackAllValues is true so that Dispose
            // can reach every thread's target.
            threadRenderTarget = new ThreadLocal<DeviceContextRenderTarget>(CreateRenderTarget, true);
        }

        /// <summary>
        /// Release the resources held by the <see cref="RenderingEngine"/> object.
        /// </summary>
        public void Dispose()
        {
            DisposeFactories();
            GC.SuppressFinalize(this);
          }

        /// <summary>
        /// Create an <see cref="ILayout"/> for the specified document.
        /// </summary>
        /// <param name="document">The document to layout.</param>
        /// <param name="caretSource">The source of the <see cref="Caret"/>.</param>
        /// <param name="fontCache">An instance of a <see cref="IFontCache"/>.</param>
        /// <param name="colorFactory">An instance of a <see cref="IColorFactory"/>.</param>
        /// <returns>The new layout object for use in the laying out the specified document.</returns>
        public ILayout CreateLayout(IDocument document, ICaretSource caretSource, IFontCache fontCache, IColorFactory colorFactory)
		{
            // Layouts share this engine's DirectWrite factory and font loader, so they must not be
            // used after the engine is disposed.
            return new Layout(document, caretSource, fontCache, colorFactory, factory, DesktopDpiHeight, fontLoader);
        }

        /// <summary>
        /// Create a <see cref="IRenderer"/> for the specified layout information.
        /// </summary>
        /// <param name="layout">The laid-out layout information to render.</param>
        /// <returns>The new renderer object for use in <see cref="IRenderer.Paint(IntPtr,System.Drawing.Drawing2D.Matrix,Zaldaren.RenderPass,float)"/> method.</returns>
        public IRenderer CreateRenderer(ILayout layout)
		{
            return new Renderer(layout, this, factory);
        }

        /// <summary>
        /// Create a <see cref="IRenderer"/> for the specified layout information that renders to the GraphicsPath.
        /// </summary>
        /// <param name="layout">The laid-out layout information to render.</param>
        /// <param name="graphicsPath">The GraphicsPath on which to paint.</param>
        /// <returns>The new renderer object for use in <see cref="IRenderer.Paint(IntPtr,System.Drawing.Drawing2D.Matrix,Zaldaren.RenderPass,float)"/> method.</returns>
        public IRenderer CreateGraphicsPathRenderer(ILayout layout, GraphicsPath graphicsPath)
        {
            return new GraphicsPathRenderer(layout, this, factory, graphicsPath);
        }

        /// <summary>
        /// Create a <see cref="IScriptAnalyzer"/> for the specified layout.
        /// </summary>
        /// <param name="layout">The layout to analyze.</param>
        /// <returns>The layout itself if it is an analyzer, otherwise a new analyzer.</returns>
        public IScriptAnalyzer CreateScriptAnalyzer(ILayout layout)
        {
            // A layout that already implements the analyzer is returned as is. Otherwise a new
            // analyzer is built on the shared factory.
            return (layout as IScriptAnalyzer) ?? new ScriptAnalyzer(factory);
        }

        /// <summary>
        /// The font factory to be used when creating fonts.
        /// </summary>
        public IFontFactory FontFactory
        {
            // Created lazily without locking, so concurrent first calls can each build their own
            // factory instance.
            get { return fontFactory ?? (fontFactory = new DirectWriteFontFactory()); }
        }

        /// <summary>
        /// Retrieve font metrics for the specified font.
        /// </summary>
        /// <param name="fontFamily">The font family to retrieve the metrics for.</param>
        /// <param name="fontStyle">The font style to retrieve the metrics for.</param>
        /// <param name="fontSize">The font using a presumed 72 DPI rendering, thus the line height is specified
        /// in Points (same units as GDI+).</param>
        /// <returns>If the font cannot be found, only the line height is set.</returns>
        public Zaldaren.Model.Text.FontMetrics GetFontMetrics(string fontFamily, System.Drawing.FontStyle fontStyle, double fontSize)
        {
            using (var font = Zaldaren.Drawing.DirectWrite.DirectWrite.GetMatchingFont(fontFamily, fontStyle, null))
            {
                // With no matching font, only the line height is filled in, converted from points.
                // All other metrics keep their defaults.
                if (font == null)
                {
                    var fontMetricsDefault = new Zaldaren.Model.Text.FontMetrics();
                    var lineHeightInLogicalPixels = Zaldaren.Drawing.DisplayUnit.FromPoints(fontSize);
                    fontMetricsDefault.LineHeight = (float)lineHeightInLogicalPixels.Pixels;
                    return fontMetricsDefault;
                }

                // The font size is passed as points. The LayoutFont then supplies every metric in
                // the same units as Height.
                using (var layoutFont = new LayoutFont(font, (float)fontSize, 0, null))
                {
                    return new Zaldaren.Model.Text.FontMetrics
                    {
                        LineHeight = layoutFont.Height,
                        Ascent = layoutFont.Ascent,
                        Descent = layoutFont.Descent,
                        LineGap = layoutFont.LineGap,
                        UnderlinePosition = layoutFont.UnderlinePosition,
                        UnderlineThickness = layoutFont.UnderlineSize,
                        XHeight = layoutFont.XHeight,
                    };
                    
                }
            }
        }

        private float DesktopDpiHeight
        {
            get
            {
                if (!desktopDpiHeight.HasValue)
                    desktopDpiHeight = direct2DFactory.DesktopDpi.Height;
                return desktopDpiHeight.Value;
            }
        }

        private DeviceContextRenderTarget CreateRenderTarget()
        {
            var renderTargetProperties = new RenderTargetProperties(RenderTargetType.Default,
                new PixelFormat(Format.B8G8R8A8_UNorm, SharpDX.Direct2D1.AlphaMode.Premultiplied),
                0, 0, RenderTargetUsage.GdiCompatible, FeatureLevel.Level_DEFAULT);
            return new DeviceContextRenderTarget(direct2DFactory, renderTargetProperties);
        }

        private void DisposeFactories()
        {
            // The loader is unregistered before it and the factory are disposed, so the factory
            // never holds a disposed loader.
            factory.UnregisterFontCollectionLoader(fontLoader);
            fontLoader.Dispose();

            if (!factory.IsDisposed) factory.Dispose();

            // Values lists the targets of every thread, which is possible only because
            // trackAllValues was set in the constructor.
            foreach (var target in threadRenderTarget.Values)
                if (!target.IsDisposed) target.Dispose();

            threadRenderTarget.Dispose();

            if (!direct2DFactory.IsDisposed) direct2DFactory.Dispose();
        }

        // Implement the IRenderTargetManager interface
        DeviceContextRenderTarget IRenderTargetManager.RenderTarget => threadRenderTarget.Value;

        /// <summary>
        /// Replaces only the calling thread's target. The new target is published before the old
        /// one is disposed, so this thread never sees a disposed target.
        /// </summary>
        void IRenderTargetManager.RecreateRenderTarget()
        {
            var oldThreadRenderTarget = threadRenderTarget.Value;
            threadRenderTarget.Value = CreateRenderTarget();
            oldThreadRenderTarget.Dispose();
        }
    }
}
