/*
 * Adds image drawing to the Direct2D DC render target. It queries the target for a Direct2D device
 * context, draws the image through that context with linear interpolation, and disposes the
 * context after each call.
 */
using System;

namespace Zaldaren.Text.Platform.DirectWrite
{
    internal sealed class DeviceContextRenderTarget : SharpDX.Direct2D1.DeviceContextRenderTarget
    {
        public DeviceContextRenderTarget(IntPtr nativePtr) : base(nativePtr) { }

        public DeviceContextRenderTarget(
            SharpDX.Direct2D1.Factory factory,
            SharpDX.Direct2D1.RenderTargetProperties properties) : base(factory, properties) { }

        public void DrawImage(
            SharpDX.Direct2D1.Image image,
            SharpDX.Mathematics.Interop.RawVector2? targetOffset,
            SharpDX.Mathematics.Interop.RawRectangleF? imageRectangle,
            SharpDX.Direct2D1.CompositeMode compositeMode)
        {
            using (var deviceContext = TryQueryDeviceContext())
            {
                deviceContext.DrawImage(image, targetOffset, imageRectangle, SharpDX.Direct2D1.InterpolationMode.Linear, compositeMode);
            }
        }

        public SharpDX.Direct2D1.DeviceContext TryQueryDeviceContext()
        {
            try
            {
                return this.QueryInterface<SharpDX.Direct2D1.DeviceContext>();
            }
            catch (SharpDX.SharpDXException e)
            {
                // E_NOINTERFACE means the device-context interface is unavailable, and it is
                // reported as Win7PlatformUpdateMissingException with the original as inner
                // exception. Any other failure is rethrown unchanged.
                if (e.HResult == unchecked((int)0x80004002))
                {
                    throw new Win7PlatformUpdateMissingException(
                        "Platform Update for Windows 7 is required to use Modern Text", e);
                }
                throw;
            }
        }
    }
}
