/*
 * Supplies a Direct2D device-context render target and a way to rebuild it.
 */
using SharpDX.Direct2D1;

namespace Zaldaren.Text.Platform.DirectWrite;

internal interface IRenderTargetManager
{
	DeviceContextRenderTarget RenderTarget
	{
		get;
	}

	void RecreateRenderTarget();
}
