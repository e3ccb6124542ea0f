/*
 * Holds one static logger shared by the adapter, read by WinMmWrapper.ShowError.
 */
using Microsoft.Extensions.Logging;

namespace Zaldaren.Capture.Adapter
{
    internal static class Loggers
    {
        public static ILogger Capture;
    }
}
