using System.Runtime.InteropServices;

namespace ElbeLia.Forms
{
    /// <summary>
    /// Turns Windows' minimize/maximize window animation off and on (SystemParametersInfo
    /// SPI_SETANIMATION), so the main window can hide before a capture without an animated frame.
    /// The change is broadcast but not written to the user profile.
    /// </summary>
    internal static class MinimizeAnimationHelper
    {
        private const int SPI_SETANIMATION = 0x0049;
        private const int SPIF_SENDCHANGE = 0x02;

        [StructLayout(LayoutKind.Sequential)]
        private struct ANIMATIONINFO
        {
            public int cbSize;
            public int iMinAnimate;
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool SystemParametersInfo(int uiAction, int uiParam, ref ANIMATIONINFO pvParam, int fWinIni);

        public static void SetMinimizeMaximizeAnimation(bool enabled)
        {
            var info = new ANIMATIONINFO
            {
                cbSize = Marshal.SizeOf(typeof(ANIMATIONINFO)),
                iMinAnimate = enabled ? 1 : 0
            };
            SystemParametersInfo(SPI_SETANIMATION, info.cbSize, ref info, SPIF_SENDCHANGE);
        }
    }
}
