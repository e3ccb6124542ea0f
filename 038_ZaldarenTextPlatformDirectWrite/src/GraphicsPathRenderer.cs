/*
 * Renderer whose device-context surface factory returns a surface that writes into one
 * GraphicsPath supplied at construction, so every surface adds geometry to that same path.
 */
using SharpDX.DirectWrite;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zaldaren.Text.Platform.DirectWrite
{
	internal sealed class GraphicsPathRenderer : Renderer
	{
		private readonly GraphicsPath graphicsPath;

		public GraphicsPathRenderer(ILayout layout, IRenderTargetManager renderTargetManager, Factory factory, GraphicsPath graphicsPath)
            : base(layout, renderTargetManager, factory)
		{
			this.graphicsPath = graphicsPath;
		}

		/// <summary>
		/// The device context, render target, tile and clip arguments are ignored; each call wraps
		/// the same path in a new surface.
		/// </summary>
		protected override IRenderSurface CreateDcRenderSurface(nint hdc, DeviceContextRenderTarget renderTarget, Rectangle renderTile, Rectangle? clipBounds, Rectangle? clippedRenderBounds)
		{
			return new GraphicsPathRenderSurface(graphicsPath);
		}
	}
}
