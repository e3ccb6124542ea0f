/*
 * Gets a GDI+ Graphics object's device context on construction and releases it on Dispose, pairing
 * GetHdc with ReleaseHdc.
 */
using Zaldaren.Model.Text;
using System;
using System.Drawing;

namespace Zaldaren.Text.Platform.DirectWrite
{
	internal sealed class GraphicsDc : IDisposable
	{
		private readonly Graphics graphics;

		public nint Hdc { get; }

		public GraphicsDc(Graphics graphics)
		{
			this.graphics = graphics;
			Hdc = graphics.GetHdc();
		}

		public void Dispose()
		{
			graphics.ReleaseHdc(Hdc);
		}
	}
}
