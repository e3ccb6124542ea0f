// Stand-in glue for the FlashBack SDK's drawing calls, which take a device context as an int: on
// Windows that is the HDC itself; under Mono, Graphics.GetHdc gives a native pointer whose upper half
// the int cuts off, so it is taken back from a device context made on the same thread.
using System;
using System.Drawing;

namespace FlashBackStandIn
{
    internal static class DeviceContext
    {
        public static Graphics FromHdc(int hdc)
        {
            long full = (uint)hdc;
            using (var probe = new Bitmap(1, 1))
            using (var graphics = Graphics.FromImage(probe))
            {
                var probeHdc = graphics.GetHdc();
                try
                {
                    long high = probeHdc.ToInt64() & ~0xFFFFFFFFL;
                    if (high != 0)
                    {
                        full |= high;
                    }
                    else
                    {
                        full = hdc;
                    }
                }
                finally
                {
                    graphics.ReleaseHdc(probeHdc);
                }
            }
            return Graphics.FromHdc(new IntPtr(full));
        }
    }
}
