/*
 * Turns a screenshot callback into a bitmap of the exact frame size: each attempt awaits the PNG
 * bytes, decodes them, checks the size against the frame and returns a 32bpp premultiplied ARGB
 * copy. All attempts share one deadline, and up to three attempts are made when decoding or the
 * DevTools call fails with ArgumentException or DevToolsClientException.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using CefSharp.DevTools;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;

namespace Zaldaren.PublishToMp4;

internal static class CompositorFrameCapture
{
    private const int MaximumAttempts = 3;

    [SuppressMessage(
        "Reliability",
        "CA2000:Dispose objects before losing scope",
        Justification = "Ownership of the cloned bitmap transfers to the caller.")]
    internal static async Task<Bitmap> CaptureAsync(
        Func<Task<byte[]>> captureScreenshot,
        Size frameSize,
        TimeSpan timeout)
    {
        var elapsed = Stopwatch.StartNew();
        var attempt = 1;

        while (true)
        {
            // Each attempt gets only the time left on the shared stopwatch, and none starts once
            // that time is spent.
            var remainingTimeout = timeout - elapsed.Elapsed;
            if (remainingTimeout <= TimeSpan.Zero)
            {
                throw new TimeoutException(
                    "The compositor screenshot deadline expired.");
            }

            try
            {
                var imageBytes = await captureScreenshot()
                    .WaitAsync(remainingTimeout)
                    .ConfigureAwait(false);

                // The decoded bitmap and its stream are disposed on return, so the method hands
                // back a clone.
                using var imageStream = new MemoryStream(imageBytes, writable: false);
                using var screenshot = new Bitmap(imageStream);

                // A size mismatch is outside the catch filter, so it fails at once without a
                // retry.
                if (screenshot.Size != frameSize)
                {
                    throw new InvalidOperationException(
                        "The compositor screenshot dimensions do not match the video frame.")
                    {
                        Data =
                        {
                            ["ExpectedSize"] = frameSize,
                            ["ActualSize"] = screenshot.Size
                        }
                    };
                }

                if (elapsed.Elapsed >= timeout)
                {
                    throw new TimeoutException(
                        "The compositor screenshot deadline expired.");
                }

                return screenshot.Clone(
                    new Rectangle(Point.Empty, frameSize),
                    PixelFormat.Format32bppPArgb);
            }
            catch (Exception ex) when (
                ex is ArgumentException or DevToolsClientException)
            {
                // The third failure is rethrown with the attempt count in its Data.
                if (attempt >= MaximumAttempts)
                {
                    ex.Data["CaptureAttempts"] = attempt;
                    throw;
                }
            }

            attempt++;
        }
    }
}
